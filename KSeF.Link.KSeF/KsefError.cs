namespace KSeF.Link.KSeF;

/// <summary>
/// Each member's numeric value is the code the service reports, so lookups and casts from a
/// received code depend on the values, never on the member names or their order. Changing or
/// reusing a value breaks that mapping for every code path that parses a response.
/// </summary>
public enum KsefError
{

    /// <summary>
    /// Zero is the default of the enum, so an error field that was never assigned, or a code that
    /// could not be read, ends up here rather than at a real service code.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Negative members are local failure codes with no service equivalent. The member name repeats
    /// the value with "M" standing in for the minus sign, for example EM666 is -666.
    /// </summary>
    EM1 = -1,
    EM666 = -666,
    /// <summary>
    /// This value is -0x80131500 in hexadecimal, the HRESULT carried by a base .NET exception, so
    /// it can hold a raw exception result taken as a code.
    /// </summary>
    EM2146232800 = -2146232800,

    /// <summary>
    /// The 9xxx codes cover the whole service rather than one operation: missing resources,
    /// permissions, server faults, rate limits and certificate use. E9104 and E9108 describe
    /// conditions that the service text says to retry later.
    /// </summary>
    E9101 = 9101, // Błąd :: Nie znaleziono zasobu
    E9102 = 9102, // Błąd :: Brak wymaganych uprawnień lub brak wsparcia dla realizacji wywołanej funkcji.
    E9103 = 9103, // Błąd :: Krytyczny błąd systemu
    E9104 = 9104, // Błąd :: Tymczasowy problem serwera. Proszę spróbować ponownie później.
    E9105 = 9105, // Błąd :: Zbyt dużo nagłówków X-Forwarded-For w żądaniu.
    E9106 = 9106, // Błąd :: Nieobsługiwane wywołanie. Proszę dokonać autentykacji i spróbować ponownie.
    E9107 = 9107, // Błąd :: Nieobsługiwane wywołanie. To API wymaga używania certyfikatów.
    E9108 = 9108, // Aplikacja przekroczyła dozwoloną liczbę wywołań usługi na przestrzeni jednostki czasu.
    E9109 = 9109, // Błąd :: Brak dostępu.
    E9110 = 9110, // Certyfikat klienta nie zawiera NIP ani PESEL.


    /// <summary>
    /// The 20xxx codes concern the lifetime of a session and its tokens, covering size, maximum
    /// duration, inactivity and refresh.
    /// </summary>
    E20001 = 20001, // Przekroczono rozmiar fizyczny tokena sesji.
    E20002 = 20002, // Przekroczono maksymalny okres działania sesji.
    E20003 = 20003, // Przekroczono czas nieaktywności sesji.
    E20004 = 20004, // Podany token odświeżania nie istnieje.
    E20005 = 20005, // Przekazany podmiot nie istnieje.
    E20006 = 20006, // Brak uprawnień do wykonania operacji na podanym numerze NIP.



    /// <summary>
    /// The 21xxx codes belong to authentication, permission, document and batch operations. The
    /// numbers have gaps, so an unlisted code in this range has no member, and casting it still
    /// gives an unnamed value.
    /// </summary>
    E21001 = 21001, // Nieprawidłowy kod uwierzytelnienia w formacie GUID.
    E21111 = 21111, // Nieprawidłowa postać id żądania.
    E21112 = 21112, // Nie znaleziono żądania dla podanego id.
    E21116 = 21116, // Nieprawidłowy challenge.
    E21121 = 21121, // Przekazana wartość <KeyInfo> znajdująca się w <InitSessionSignedRequest> nie może być użyta jako podpis metadanych XAdES.
    E21133 = 21133, // Przekroczono limit wystawionych tokenów dostępu do sesji na kontekst.
    E21135 = 21135, // Przekazany token nie istnieje lub jest nieprawidłowy.
    E21136 = 21136, // Nieprawidłowy typ aktualnie uwierzytelnionego podmiotu.
    E21137 = 21137, // Przekazany identyfikator do uwierzytelnienia nie znajduje się w tokenie.
    E21139 = 21139, // Podpisany XML załącznik nie może być użyty jako podpis XAdES uwierzytelnienia.
    E21140 = 21140, // Nagłówek ApplicationName uniemożliwia dalsze przetwarzanie.
    E21141 = 21141, // Wskazany kontekst uwierzytelnienia jest nieprawidłowy.
    E21143 = 21143, // Wskazany NIP nie istnieje.
    E21144 = 21144, // Nieprawidłowy certyfikat do szyfrowania próby uwierzytelnienia.
    E21145 = 21145, // Nie znaleziono uwierzytelnionego kontekstu.
    E21146 = 21146, // Odwołanie się do nieistniejącego uwierzytelnienia.
    E21147 = 21147, // Błędny NIP.
    E21148 = 21148, // Błędny NIP Podmiotu.
    E21149 = 21149, // Nazwa Podmiotu nadrzędnego jest wymagana, gdy wskazany jest NIP Podmiotu nadrzędnego.
    E21151 = 21151, // Brak uprawnień dla określonego NIP.
    E21153 = 21153, // Próba nadania uprawnień osobie nieistniejącej w systemie.
    E21154 = 21154, // Próba nadania uprawnień osobie nieposiadającej aktywnego certyfikatu.
    /// <summary>
    /// E21156 and E21157 carry the same text but are distinct service codes, so both have to stay.
    /// </summary>
    E21156 = 21156, // Nieprawidłowa wartość uprawnienia.
    E21157 = 21157, // Nieprawidłowa wartość uprawnienia.
    E21158 = 21158, // Podmiot ma nadane uprawnienie.
    E21159 = 21159, // Brak możliwości nadania uprawnień operacji niedozwolonej.
    E21160 = 21160, // Brak uprawnień do nadawania uprawnień w kontekście uwierzytelnienia.
    E21162 = 21162, // Brak wymaganego uprawnienia do realizacji wywołanej funkcji w kontekście uwierzytelnienia.
    E21164 = 21164, // Podmiot nie ma uprawnień do realizacji wywołanej funkcji
    E21168 = 21168, // Wskazany podmiot nie ma aktywnego certyfikatu KSeF
    E21169 = 21169, // Nieprawidłowa wartość reprezentanta.
    E21170 = 21170, // Przekazany kontekstowy NIP jest niedozwolony dla metody uwierzytelnienia.
    E21171 = 21171, // Nie znaleziono identyfikatora poświadczającego wskazanego w tokenie.
    E21172 = 21172, // Nieprawidłowy challenge w danych żądania, gdy:(1) challenge nie wystąpił lub wystąpił więcej niż raz w danych żądania;
    E21173 = 21173, // Struktura przekazanego tokena nie spełnia ograniczeń schematu.
    E21174 = 21174, // Nie znaleziono poświadczającego dla identyfikatora osoby wskazanej w tokenie.
    E21175 = 21175, // Element SubjectIdentifier dla typu 'certificateSubject' jest nieprawidłowy.
    E21176 = 21176, // Element SubjectIdentifier dla typu 'certificateFingerprint' jest nieprawidłowy.
    E21177 = 21177, // Token do realizacji wywołania nie istnieje.
    E21178 = 21178, // Uwierzytelnienie zarządzane przez KSeF nie istnieje.
    E21179 = 21179, // Na podanym NIP nie zarejestrowano peła KSeF.
    E21180 = 21180, // Nie zalogowano na identyfikator inny niż NIP.

    E21204 = 21204, // Podmiot nie ma aktywnego certyfikatu KSeF
    E21205 = 21205, // Nie znaleziono wymaganego uprawnienia barPodWindykacja do wystawienia faktury sprzedaży prostej.
    E21206 = 21206, // Przekazany NIP jest niedozwolony dla kontroli autoryzacji.
    E21207 = 21207, // Przekazany identyfikator nie należy do uwierzytelnionego pośrednika.
    E21208 = 21208, // Ograniczenia uprawnień uniemożliwiają przekazanie tej operacji.
    E21211 = 21211, // Uwierzytelniony pośrednik nie może wystawiać faktur w imieniu tego generalnego wykonawcy.
    E21212 = 21212, // Uprawnienie o wskazanych parametrach nie istnieje.
    E21216 = 21216, // Nie znaleziono wymaganego uprawnienia
    E21217 = 21217, // Wskazany przedstawiciel nie posiada aktywnego certyfikatu KSeF.
    E21218 = 21218, // Format identyfikatora podatnika jest nieprawidłowy dla wskazanego działania.
    E21301 = 21301, // Strona żądania jest nieprawidłowa.
    E21302 = 21302, // Wstrzymane przetwarzanie z powodu wadliwych plików.
    E21303 = 21303, // Przekroczony maksymalny rozmiar pliku dla dokumentu.
    E21304 = 21304, // Przekroczony maksymalny rozmiar niezaszyfrowanej zawartości dokumentu.
    E21305 = 21305, // Przekroczony maksymalny rozmiar zaszyfrowanej zawartości dokumentu.
    E21306 = 21306, // Brak wymaganego WYSYŁKOWEGO uprawnienia.
    /// <summary>
    /// The 214xx codes validate batch packages and their encryption layer, covering hashes, sizes,
    /// part counts, keys and the initialization vector.
    /// </summary>
    E21401 = 21401, // Nieprawidłowy format identyfikatora paczki.
    E21402 = 21402, // Nieprawidłowy hash paczki.
    E21403 = 21403, // Nieprawidłowy rozmiar całkowity paczki.
    E21404 = 21404, // Nieprawidłowa liczba części.
    E21405 = 21405, // Nieprawidłowy identyfikator części.
    E21406 = 21406, // Nieprawidłowy rozmiar części.
    E21407 = 21407, // Brak wymaganego uprawnienia imiennego w poświadczeniu.
    E21409 = 21409, // W pakiecie nie wskazano warstwy szyfrowania
    E21410 = 21410, // Wskazana warstwa szyfrowania jest nieprawidlowa
    E21411 = 21411, // We wskazanej warstwie szyfrowania nie dostarczono paczki symetrycznego klucza szyfrującego lub inicjalnego wektora
    E21412 = 21412, // W wskazanej warstwie szyfrowania nie dostarczono wymaganych elementów szyfrujących.
    E21413 = 21413, // Przekroczony maksymalny dopuszczalny łączny rozmiar paczek szyfrujących.
    E21414 = 21414, // Wskazany schemat części nie jest obsługiwany.
    E21415 = 21415, // Przekroczony maksymalny dopuszczalny rozmiar niezaszyfrowanej zawartości.
    E21416 = 21416, // Przekroczony maksymalny dopuszczalny rozmiar zaszyfrowanej zawartości.
    E21417 = 21417, // Nieprawidłowy format identyfikatora sesji.
    /// <summary>
    /// This member has no description, so only its number identifies it.
    /// </summary>
    E23001 = 23001,
    E24001 = 24001, // Nieprawidłowy status techniczny.

    /// <summary>
    /// The service reports this code when it detects that KSeF is blocked.
    /// </summary>
    E24002 = 24002, // Wykryto zablokowanie KSeF.
}
