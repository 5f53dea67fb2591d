/*
 * Checks identifiers, query parameters and invoice XML, throwing a ValidationException on the
 * first rule that fails and returning normally otherwise. NIP and PESEL numbers go through private
 * helpers that test length, digits and a weighted check digit. Tokens, session reference numbers
 * and KSeF numbers are matched against the static regex patterns. ValidateInvoiceQuery reuses
 * ValidateNip and ValidateKsefReferenceNumber for the optional fields of detail queries. The two
 * invoice XML methods stream the document through a reader built from their own lazily created
 * settings, and both require a KSeF number and a value read under the schema version element.
 */
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using KSeF.Link.Abstraction;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.Link;

namespace KSeF.Link.Common.Implementation;

/// <inheritdoc />
public class Validators : IValidators
{
    /// <summary>
    /// Namespace URI for the FA1 descendant lookups; elements in any other namespace are not found,
    /// which ends in the missing-value errors rather than an exception.
    /// </summary>
    private static string FA1_VERSION = "http://crd.gov.pl/wzor/2023/06/29/12648/";
    /// <summary>
    /// Namespace URI for FA2 lookups, used both by the reader and by the XName searches in
    /// ValidateFa2Xml.
    /// </summary>
    private static string FA2_VERSION = "http://crd.gov.pl/wzor/2025/06/25/13775/";
    /// <summary>
    /// Weights for the ten NIP digits; the last weight is 0, so the check digit never feeds its own
    /// sum.
    /// </summary>
    private static int[] nip_weight = [6, 5, 7, 2, 3, 4, 5, 6, 7, 0];
    /// <summary>
    /// Weights for the first ten PESEL digits; the eleventh digit is the check digit and is not
    /// weighted.
    /// </summary>
    private static int[] pesel_weight = [9, 7, 3, 1, 9, 7, 3, 1, 9, 7];
    /// <summary>
    /// The coincidencePart group wraps all three alternatives, so on a match it equals the whole
    /// input. The first alternative is eleven digits, and its second and third digits may not both
    /// be 0. The second is nine digits followed by an eight-digit MMddHHmm timePart, seventeen
    /// digits in all. The third is ten digits, whose first two may not both be 0, followed by four
    /// dash-separated parts, the middle two in uppercase hex.
    /// </summary>
    private static string ksefNumberPattern =
        @"^(?<coincidencePart>[1-9]((\d[1-9])|([1-9]\d))\d{8}|[1-9]\d{8}(?<timePart>(0[1-9]|1[0-2])(0[1-9]|[12]\d|3[01])(0[0-9]{3}|1[0-2][0-5]\d|1300))|((\d[1-9])|([1-9]\d))\d{8}\-\w{2}\-[0-9A-F]{10}\-[0-9A-F]{6}\-\w{2})$";

    /// <summary>
    /// Up to 36 letters or digits, then optionally a dash and 1 to 6 letters or digits, then
    /// optionally a dash and 1 to 20 hex digits; ABC-12-ff0 matches, ABC- does not.
    /// </summary>
    private static string elementReferenceNumberPattern = @"^[A-Za-z0-9]{1,36}(-[A-Za-z0-9]{1,6})?(-[A-Fa-f0-9]{1,20})?$";
    /// <summary>
    /// At least two letters or digits, with single dashes allowed only between them: a-b passes,
    /// while a, -ab, ab- and a--b fail.
    /// </summary>
    private static string tokenPattern = @"^[A-Za-z0-9](-?[A-Za-z0-9])+$";

    /// <summary>
    /// Created once per Validators instance on the first FA1 call; comments and processing
    /// instructions are skipped while reading.
    /// </summary>
    private readonly Lazy<XmlReaderSettings> _settingsFa1 = new(() =>
    {
        var settings = new XmlReaderSettings
        {
            IgnoreComments = true,
            IgnoreProcessingInstructions = true
        };

        // Turns any reader validation event into a ValidationException, which surfaces from
        // reader.Read and is rewrapped by the catch in ValidateFa1Xml.
        settings.ValidationEventHandler += static (_, e) =>
            throw new ValidationException($"FA XML: validation failed against schema XSD: {e.Message}");

        return settings;
    });

    /// <summary>
    /// Same setup as the FA1 settings, but a separate instance used only by ValidateFa2Xml.
    /// </summary>
    private readonly Lazy<XmlReaderSettings> _settingsFa2 = new(() =>
    {
        var settings = new XmlReaderSettings
        {
            IgnoreComments = true,
            IgnoreProcessingInstructions = true
        };

        settings.ValidationEventHandler += static (_, e) =>
            throw new ValidationException($"FA XML: validation failed against schema XSD: {e.Message}");

        return settings;
    });

    /// <inheritdoc />
    public void ValidateNip(string nip, string memberName)
    {
        // Null and empty values get the required message; whitespace-only values fall through to
        // IsNipValid and get the invalid message.
        if (string.IsNullOrEmpty(nip))
        {
            throw new ValidationException($"The {memberName} field is required.");
        }
        if (!IsNipValid(nip))
        {
            throw new ValidationException($"The {memberName} field is not a valid NIP number.");
        }
    }

    /// <inheritdoc />
    public void ValidatePesel(string pesel, string memberName)
    {
        if (string.IsNullOrEmpty(pesel))
        {
            throw new ValidationException($"The {memberName} field is required.");
        }
        if (!IsPeselValid(pesel))
        {
            throw new ValidationException($"The {memberName} field is not a valid PESEL number.");
        }
    }

    /// <inheritdoc />
    public void ValidateToken(string token, string memberName)
    {
        if (string.IsNullOrEmpty(token))
        {
            throw new ValidationException($"The {memberName} field is required.");
        }
        if (!Regex.IsMatch(token, tokenPattern))
        {
            throw new ValidationException($"The {memberName} field is not a valid token.");
        }
    }

    /// <inheritdoc />
    public void ValidateRoles(int authorizationRoles, bool isNipMandatory)
    {
        // Each role in the list is checked. An empty list, or roles other than the three below,
        // pass without error.
        var roles = authorizationRoles.ToRoleList();

        foreach (var role in roles)
        {
            switch (role)
            {
                // Owner, TaxRepresentative and LocalGovernmentUnit each throw when isNipMandatory
                // is false, each with its own message.
                case Role.Owner:
                    if (!isNipMandatory)
                    {
                        throw new ValidationException("Możliwe jest podanie wyłącznie jednego typu podmiotu.");
                    }
                    break;
                case Role.TaxRepresentative:
                    if (!isNipMandatory)
                    {
                        throw new ValidationException("Zaimplementowano ograniczenie, że jeżeli jako jeden z podmiotów uprawnionych podany jest przedstawiciel podatkowy, to mogą równolegle istnieć wyłącznie podmioty uprawnione będące podatnikiem.");
                    }
                    break;
                case Role.LocalGovernmentUnit:
                    if (!isNipMandatory)
                    {
                        throw new ValidationException("Role jednostek samorządu terytorialnego wymagają numeru NIP.");
                    }
                    break;
            }
        }
    }

    /// <inheritdoc />
    public void ValidateInvoiceQuery(InvoiceQuery type, InvoiceQueryParamsBase @params)
    {
        // Paging is checked before the query type. PageSkip has only an upper bound of 100.
        // PageSize must lie in 10..100 inclusive, so 9 and 101 fail. PageLimit may be 0 or more.
        if (@params.PageSkip > 100)
        {
            throw new ValidationException($"Maksymalna wartość dla pola {nameof(@params.PageSkip)} wynosi 100. Otrzymano: {@params.PageSkip}.");
        }
        if (@params.PageSize < 10 || @params.PageSize > 100)
        {
            throw new ValidationException($"Dopuszczalne wartości dla pola {nameof(@params.PageSize)} wynoszą od 10 do 100. Otrzymano: {@params.PageSize}.");
        }

        if (@params.PageLimit < 0)
        {
            throw new ValidationException($"Wartość dla pola {nameof(@params.PageLimit)} nie może być mniejsza niż 0. Otrzymano: {@params.PageLimit}.");
        }

        // The declared query type must agree with the runtime type of params; an enum value
        // outside the three cases is rejected by default.
        switch (type)
        {
            case InvoiceQuery.Detail:
                if (@params is not InvoiceQueryParamsDetail)
                {
                    throw new ValidationException($"Dla podanego typu zapytania należy podac odpowiedni typ parametrów. Otrzymano: {@params.GetType().Name}.");
                }
                break;
            case InvoiceQuery.Incremental:
                if (@params is not InvoiceQueryParamsIncremental)
                {
                    throw new ValidationException($"Dla podanego typu zapytania należy podac odpowiedni typ parametrów. Otrzymano: {@params.GetType().Name}.");
                }
                break;
            case InvoiceQuery.Range:
                if (@params is not InvoiceQueryParamsRange)
                {
                    throw new ValidationException($"Dla podanego typu zapytania należy podac odpowiedni typ parametrów. Otrzymano: {@params.GetType().Name}.");
                }
                break;
            default:
                throw new ValidationException($"Nieznany typ {nameof(type)}. Otrzymano: {type}.");
        }

        // The type-specific checks choose by runtime type again. For detail queries each optional
        // field is checked only when non-empty, and the tuple parsed from the KSeF number is
        // discarded.
        if (@params is InvoiceQueryParamsDetail detail)
        {
            if (!string.IsNullOrEmpty(detail.InvoiceNumber))
            {
                if (detail.InvoiceNumber.Length < 1 || detail.InvoiceNumber.Length > 256)
                {
                    throw new ValidationException("Minimalna długość pola InvoiceNumber wynosi 1 znak, a maksymalna 256. ");
                }
            }
            if (!string.IsNullOrEmpty(detail.KsefReferenceNumber))
            {
                ValidateKsefReferenceNumber(detail.KsefReferenceNumber, nameof(detail.KsefReferenceNumber));
            }
            if (!string.IsNullOrEmpty(detail.SubjectBy))
            {
                ValidateNip(detail.SubjectBy, nameof(detail.SubjectBy));
            }
            if (!string.IsNullOrEmpty(detail.SubjectTo))
            {
                ValidateNip(detail.SubjectTo, nameof(detail.SubjectTo));
            }
        }
        if (@params is InvoiceQueryParamsIncremental incremental)
        {
            // The lower bound is the fixed DateTime built here, with unspecified kind; an earlier
            // From value fails.
            if (incremental.AcquisitionTimestampThresholdFrom < new DateTime(2022, 1, 1, 0, 0, 0))
            {
                throw new ValidationException($"Wczesniejsza data niż 01.01.2022 nie jest dopuszczalna dla AcquisitionTimestampThresholdFrom. " +
                $"To pole charakteryzuje się dobową precyzją.");
            }
            // The upper bound is local time from DateTime.Now plus six hours, so the outcome
            // depends on the machine's clock and time zone.
            if (incremental.AcquisitionTimestampThresholdTo > DateTime.Now.AddHours(6))
            {
                throw new ValidationException($"Data AcquisitionTimestampThresholdTo jest wieksza niż otrzymana data powiększona o 6h. " +
                $"To pole charakteryzuje się dobową precyzją.");
            }
            if (incremental.AcquisitionTimestampThresholdTo < incremental.AcquisitionTimestampThresholdFrom)
            {
                throw new ValidationException("Data zakończenia AcquisitionTimestampThresholdTo nie może być wcześniejsza niż data rozpoczęcia AcquisitionTimestampThresholdFrom");
            }
            // The span uses fractional TotalDays: exactly 720 days passes, while 720.5 fails.
            if ((incremental.AcquisitionTimestampThresholdTo - incremental.AcquisitionTimestampThresholdFrom).TotalDays > 720)
            {
                throw new ValidationException("Podany przedział czasu przekracza dozwolony okres (720 dni).");
            }
        }
        // Range queries repeat the incremental rules on InvoicingDateFrom and InvoicingDateTo.
        if (@params is InvoiceQueryParamsRange range)
        {
            if (range.InvoicingDateFrom < new DateTime(2022, 1, 1, 0, 0, 0))
            {
                throw new ValidationException($"Wczesniejsza data niż 01.01.2022 nie jest dopuszczalna dla InvoicingDateFrom. " +
                $"To pole charakteryzuje się dobową precyzją.");
            }
            if (range.InvoicingDateTo > DateTime.Now.AddHours(6))
            {
                throw new ValidationException($"Data InvoicingDateTo jest wieksza niż otrzymana data powiększona o 6h. " +
                $"To pole charakteryzuje się dobową precyzją.");
            }
            if (range.InvoicingDateTo < range.InvoicingDateFrom)
            {
                throw new ValidationException("Data InvoicingDateTo nie może być wcześniejsza niż data InvoicingDateFrom");
            }
            if ((range.InvoicingDateTo - range.InvoicingDateFrom).TotalDays > 720)
            {
                throw new ValidationException("Podany przedział czasu przekracza dozwolony okres (720 dni).");
            }
        }
    }

    /// <inheritdoc />
    public void ValidateSessionReferenceNumber(string sessionReferenceNumber, string memberName)
    {
        if (string.IsNullOrEmpty(sessionReferenceNumber))
        {
            throw new ValidationException($"The {memberName} field is required.");
        }
        if (!Regex.Match(sessionReferenceNumber, elementReferenceNumberPattern).Success)
        {
            throw new ValidationException($"The {memberName} field is not a valid reference number.");
        }
    }

    /// <inheritdoc />
    public void ValidateVisibilityReason(bool visible, string reason)
    {
        // visible only chooses the wording. A null or empty reason fails, and lengths 1 to 256
        // pass.
        if (string.IsNullOrEmpty(reason))
        {
            throw new ValidationException($"Dla oznaczania Faktury jako {(visible ? "widocznej" : "niewidocznej")} " +
                $"parametr {nameof(reason)} jest wymagany.");
        }
        if (reason.Length > 256)
        {
            throw new ValidationException($"Dla oznaczania Faktury jako {(visible ? "widocznej" : "niewidocznej")} " +
                $"parametr {nameof(reason)} może mieć maksymalnie 256 znaków. Otrzymano {reason.Length}.");
        }
    }

    /// <inheritdoc />
    public (string ksefReferenceNumber, DateTime issueDate) ValidateKsefReferenceNumber(string? ksefReferenceNumber, string memberName)
    {
        if (string.IsNullOrEmpty(ksefReferenceNumber))
        {
            throw new ValidationException($"The {memberName} field is required.");
        }
        // Example: 12345678903151230 matches the timed alternative. Its timePart is 03151230,
        // which parses as month 03, day 15, 12:30. An eleven-digit value matches the first
        // alternative and returns default for the date.
        var match = Regex.Match(ksefReferenceNumber, ksefNumberPattern);
        if (match.Success)
        {
            // On a match, coincidencePart and timePart are the only groups read; the bare and the
            // dashed alternatives leave timePart empty, and then no date is given.
            var timePart = match.Groups["timePart"];
            return (match.Groups["coincidencePart"].Value, timePart.Success ? DateTime.ParseExact(timePart.Value, "MMddHHmm", null) : default);
        }
        else
        {
            throw new ValidationException($"The {memberName} field is not a valid reference number.");
        }
    }

    /// <inheritdoc />
    public (string ksefReferenceNumber, string invoicingDate) ValidateFa1Xml(string fa1Xml)
    {
        // Null or empty input fails with the same XSD message as a parse failure.
        if (string.IsNullOrEmpty(fa1Xml))
        {
            throw new ValidationException(@"Faktura musi być prawidłowa względem XSD!");
        }

        (string? ksefReferenceNumber, string? invoicingDate) result = default;
        try
        {
            // Parse XML
            using var stream = new MemoryStream(fa1Xml.ToUtf8Bytes());
            // Any exception from creating or reading, including the ValidationException from the
            // settings handler, lands in the catch below and is rewrapped with its message.
            using var reader = XmlReader.Create(stream, _settingsFa1.Value);
            while (reader.Read())
            {
                // On a KodFormularza element, the reader descends to wersjaSchemy and then to
                // wartosc in the FA1 namespace and takes its text as invoicingDate. The emptiness
                // guard keeps the first value found.
                if (string.IsNullOrEmpty(result.invoicingDate) && reader.LocalName == "KodFormularza"
                && reader.ReadToDescendant("wersjaSchemy", FA1_VERSION)
                && reader.ReadToDescendant("wartosc", FA1_VERSION))
                {
                    result.invoicingDate = reader.ReadString();
                }
                // Likewise, the first NumerKSeFDokumentu under a Naglowek element becomes the KSeF
                // number. Both checks run in the same pass, each seeing the reader where the
                // previous one left it.
                if (string.IsNullOrEmpty(result.ksefReferenceNumber) && reader.LocalName == "Naglowek"
                && reader.ReadToDescendant("NumerKSeFDokumentu", FA1_VERSION))
                {
                    result.ksefReferenceNumber = reader.ReadString();
                }
            }
        }
        catch (Exception e)
        {
            throw new ValidationException($"Faktura musi być prawidłowa względem XSD! {e.Message}.");
        }

        // Reading can end without an exception yet without either value, for example when the
        // elements sit in another namespace. Each missing value gets its own message, the KSeF
        // number first.
        if (string.IsNullOrEmpty(result.ksefReferenceNumber))
        {
            throw new ValidationException(@"Faktura musi zawierać numer KSeF!");
        }
        if (string.IsNullOrEmpty(result.invoicingDate))
        {
            throw new ValidationException(@"Faktura musi zawierać datę wystawienia!");
        }
        return result;
    }

    /// <inheritdoc />
    public (string ksefReferenceNumber, string invoicingDate) ValidateFa2Xml(string fa2Xml)
    {
        if (string.IsNullOrEmpty(fa2Xml))
        {
            throw new ValidationException(@"Faktura musi być prawidłowa względem XSD!");
        }

        (string? ksefReferenceNumber, string? invoicingDate) result = default;
        try
        {
            // Parse XML
            using var stream = new MemoryStream(fa2Xml.ToUtf8Bytes());
            using var reader = XmlReader.Create(stream, _settingsFa2.Value);
            while (reader.Read())
            {
                // For FA2 only wersjaSchemy is located here; the child lookup runs on the element
                // loaded below.
                if (string.IsNullOrEmpty(result.invoicingDate) && reader.LocalName == "KodFormularza"
                && reader.ReadToDescendant("wersjaSchemy", FA2_VERSION))
                {
                    // FA2 documents may carry the version under either wartosc or value; wartosc
                    // is tried first, both in the version element read whole.
                    var version = (XElement)XNode.ReadFrom(reader);
                    // Null when neither child exists, which the emptiness check after the loop
                    // reports.
                    result.invoicingDate = (version.Descendants(XName.Get("wartosc", FA2_VERSION)).FirstOrDefault()
                        ?? version.Descendants(XName.Get("value", FA2_VERSION)).FirstOrDefault())?.Value;
                }
                // The same first-match rule for the KSeF number as in FA1; XNode.ReadFrom above
                // has already moved the reader past wersjaSchemy.
                if (string.IsNullOrEmpty(result.ksefReferenceNumber) && reader.LocalName == "Naglowek"
                && reader.ReadToDescendant("NumerKSeFDokumentu", FA2_VERSION))
                {
                    result.ksefReferenceNumber = reader.ReadString();
                }
            }
        }
        catch (Exception e)
        {
            throw new ValidationException($"Faktura musi być prawidłowa względem XSD! {e.Message}.");
        }

        if (string.IsNullOrEmpty(result.ksefReferenceNumber))
        {
            throw new ValidationException(@"Faktura musi zawierać numer KSeF!");
        }
        if (string.IsNullOrEmpty(result.invoicingDate))
        {
            throw new ValidationException(@"Faktura musi zawierać datę wystawienia!");
        }
        return result;
    }

    /// <summary>
    /// Order matters: the length check runs first so the checksum's indexing stays inside the
    /// string, and the digit check runs before int.Parse.
    /// </summary>
    private bool IsNipValid(string nip)
    {
        if (ValidateNipLength(nip))
        {
            return false;
        }

        if (!ValidateNipCharactersAreDigits(nip))
        {
            return false;
        }

        if (!ValidateNipControlNumber(nip))
        {
            return false;
        }

        // Ten identical digits are rejected even when the checksum holds: 1111111111 sums to 45,
        // and 45 % 11 is 1, matching its last digit.
        if (ValidateNipSameChars(nip))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same order as IsNipValid, reusing the NIP digit helper, plus a day-of-month check.
    /// </summary>
    private bool IsPeselValid(string pesel)
    {
        if (ValidatePeselLength(pesel))
        {
            return false;
        }

        if (!ValidateNipCharactersAreDigits(pesel))
        {
            return false;
        }

        if (!ValidatePeselControlNumber(pesel))
        {
            return false;
        }

        if (!ValidatePeselDay(pesel))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true for a value to reject: blank, or any length other than 10.
    /// </summary>
    private static bool ValidateNipLength(string nip)
    {
        return string.IsNullOrWhiteSpace(nip) || nip.Length != 10;
    }

    /// <summary>
    /// Returns true for a value to reject: blank, or not eleven characters.
    /// </summary>
    private static bool ValidatePeselLength(string pesel)
    {
        return string.IsNullOrWhiteSpace(pesel) || pesel.Length != 11;
    }

    private static bool ValidateNipControlNumber(string nip)
    {
        // A sum % 11 of 10 prints as two characters and never equals one digit, so such numbers
        // always fail. Example: 1234563218 has a weighted sum of 118, and 118 % 11 is 8, equal to
        // its last digit.
        return GetNipControlNumber(nip).ToString() == nip[9].ToString();
    }

    private static bool ValidatePeselControlNumber(string pesel)
    {
        var peselControlNumber = GetPeselControlNumber(pesel);
        // Compared as text against the final character; for example, a weighted sum of 169
        // requires a last digit of 9.
        return pesel.Last().ToString() == peselControlNumber.ToString();
    }

    private static bool ValidateNipCharactersAreDigits(string nip)
    {
        return nip.All(char.IsDigit);
    }

    private static int GetNipControlNumber(string nip)
    {
        var sum = 0;

        for (var i = 0; i < 10; i++)
        {
            sum = sum + nip_weight[i] * int.Parse(nip[i].ToString());
        }

        return (sum % 11);
    }

    private static int GetPeselControlNumber(string pesel)
    {
        var sum = 0;

        for (var i = 0; i < 10; i++)
        {
            sum += pesel_weight[i] * int.Parse(pesel[i].ToString());
        }

        return sum % 10;
    }

    private static bool ValidateNipSameChars(string nip)
    {
        // True when every character is the same, which the caller treats as a reject.
        return nip.Distinct().Count() == 1;
    }

    private static bool ValidatePeselDay(string pesel)
    {
        // The characters at index 4 and 5 hold the day; only 1 to 31 passes, with no check against
        // the month.
        var day = int.Parse(pesel.Substring(4, 2));
        return day is >= 1 and <= 31;
    }
}
