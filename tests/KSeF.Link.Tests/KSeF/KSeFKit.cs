/*
 * Provides tests with the KSeF client and document builder as AddKSeFClient registers them for the
 * Test environment, along with helpers. NewNip gives each test unique identifiers, OpenAsync turns
 * a token into a SessionResponse, and SendAsync or Client then uses that session. Invoice builds a
 * fixed FA (2) document dated from Today, the same value tests use to predict KSeF numbers.
 */
using System.Globalization;
using System.Security.Cryptography;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.KSeF;
using Microsoft.Extensions.DependencyInjection;

namespace KSeF.Link.Tests.KSeF;

/// <summary>The KSeF client as AddKSeFClient registers it, pointed at the run's stand-in, and the session opening the agent does.</summary>
internal sealed class KSeFKit
{
    /// <summary>
    /// All instances and threads share this counter, and it only advances through
    /// Interlocked.Increment, so parallel tests never get the same stem.
    /// </summary>
    static int _nips;

    public IKSeFClient Client { get; }
    public IKSeFDocument Document { get; }

    public KSeFKit()
    {
        // Touching the fixture starts the stub and sets the Test address and key before
        // AddKSeFClient and the provider run, as the fixture requires of any client code.
        _ = KSeFApiFixture.Api;
        var services = new ServiceCollection().AddLogging();
        services.AddKSeFClient(KSeFEnvironment.Test);
        var provider = services.BuildServiceProvider();
        (Client, Document) = (provider.GetRequiredService<IKSeFClient>(), provider.GetRequiredService<IKSeFDocument>());
    }

    /// <summary>A NIP with a valid check digit no other test uses, so each test sees only its own invoices.</summary>
    public static string NewNip()
    {
        while (true)
        {
            var stem = "73" + Interlocked.Increment(ref _nips).ToString("D7", CultureInfo.InvariantCulture);
            // The nine digits are weighted and summed modulo 11. For counter 1, the stem 730000001
            // gives 7·6 + 3·5 + 1·7 = 64, and 64 % 11 = 9, so the NIP is 7300000019.
            var check = stem.Select((d, i) => (d - '0') * new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 }[i]).Sum() % 11;
            // A remainder of 10 has no single check digit, so that stem is dropped and the loop
            // takes the next counter value.
            if (check < 10)
            {
                return stem + check;
            }
        }
    }

    /// <summary>Challenge, InitSessionTokenRequest with a fresh AES key and IV, InitToken: as KSeFSessionManager opens sessions.</summary>
    public async Task<SessionResponse> OpenAsync(string nip, string token)
    {
        // A new 32-byte key and 16-byte IV are made on every call; the same object goes into the
        // request XML and into InitTokenAsync.
        var encryption = new Encryption
        {
            Key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
            IV = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16))
        };
        var challenge = await Client.AuthorisationChallengeAsync(nip);
        return await Client.InitTokenAsync(Document.GetInitTokenXml(challenge, token, KSeFEnvironment.Test, encryption), encryption);
    }

    /// <summary>Sends the invoice and returns the KSeF reference number its status gives.</summary>
    public async Task<string> SendAsync(SessionResponse session, string xml)
    {
        var sent = await Client.InvoiceSendAsync(session, xml);
        var status = await Client.InvoiceStatusAsync(session, sent.ElementReferenceNumber!);
        // Fails the test unless KSeF processed the invoice, before the reference number is read.
        Assert.Equal(200, status.ProcessingCode);
        return status.InvoiceStatus.KsefReferenceNumber!;
    }

    /// <summary>
    /// Computed once per process, in UTC, so every invoice and every expected KSeF number prefix
    /// built from it agree on the day.
    /// </summary>
    public static DateTime Today { get; } = DateTime.UtcNow.Date;

    /// <summary>A FA (2) invoice: seller, buyer, 100.00 net + 23.00 VAT = 123.00 PLN, issued today.</summary>
    public static string Invoice(string seller, string buyer, string number) => $"""
        <?xml version="1.0" encoding="UTF-8"?>
        <Faktura xmlns="http://crd.gov.pl/wzor/2023/06/29/12648/">
          <Naglowek>
            <KodFormularza kodSystemowy="FA (2)" wersjaSchemy="1-0E">FA</KodFormularza>
            <WariantFormularza>2</WariantFormularza>
            <DataWytworzeniaFa>{Today:yyyy-MM-dd}T08:00:00Z</DataWytworzeniaFa>
          </Naglowek>
          <Podmiot1>
            <DaneIdentyfikacyjne><NIP>{seller}</NIP><Nazwa>Sprzedawca sp. z o.o.</Nazwa></DaneIdentyfikacyjne>
            <Adres><KodKraju>PL</KodKraju><AdresL1>ul. Prosta 1, 00-001 Warszawa</AdresL1></Adres>
          </Podmiot1>
          <Podmiot2>
            <DaneIdentyfikacyjne><NIP>{buyer}</NIP><Nazwa>Nabywca S.A.</Nazwa></DaneIdentyfikacyjne>
            <Adres><KodKraju>PL</KodKraju><AdresL1>ul. Krzywa 2, 30-001 Kraków</AdresL1></Adres>
          </Podmiot2>
          <Fa>
            <KodWaluty>PLN</KodWaluty>
            <P_1>{Today:yyyy-MM-dd}</P_1>
            <P_2>{number}</P_2>
            <P_13_1>100.00</P_13_1>
            <P_14_1>23.00</P_14_1>
            <P_15>123.00</P_15>
            <Adnotacje><P_16>2</P_16><P_17>2</P_17><P_18>2</P_18><P_18A>2</P_18A></Adnotacje>
            <RodzajFaktury>VAT</RodzajFaktury>
            <FaWiersz><NrWierszaFa>1</NrWierszaFa><P_7>Usługa</P_7><P_8B>1</P_8B><P_9A>100.00</P_9A><P_11>100.00</P_11><P_12>23</P_12></FaWiersz>
          </Fa>
        </Faktura>
        """;
}
