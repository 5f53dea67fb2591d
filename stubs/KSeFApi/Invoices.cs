// Stands in for the KSeF API v1 for local runs and tests: invoice send, status, get, query, hide/show, payment
// identifiers and the session's UPO.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace KSeF.Link.Stubs.KSeFApi;

public sealed partial class KSeFApiStub
{
    /// <summary>
    /// Takes the body in plain or AES-256-CBC (session key and IV), checks both hashes and sizes, then processes it:
    /// a FA invoice naming the session's NIP as a party gets a KSeF number (code 200), anything else code 430.
    /// </summary>
    object Send(HttpContext c, string body)
    {
        var session = Live(c, "invoice_write");
        var request = J(body);
        var payload = request["invoicePayload"];
        byte[] xml;
        switch (S(payload, "type")?.ToLowerInvariant())
        {
            case "plain":
                xml = Base64(S(payload, "invoiceBody"));
                break;
            case "encrypted":
                var encrypted = Base64(S(payload, "encryptedInvoiceBody"));
                CheckHash(payload?["encryptedInvoiceHash"], encrypted, "zaszyfrowanej faktury");
                if (session.Key is null)
                {
                    throw Fail(400, 21405, "Sesja otwarta bez klucza szyfrującego nie przyjmuje faktur zaszyfrowanych.");
                }
                try
                {
                    using var aes = Aes.Create();
                    aes.Key = session.Key;
                    xml = aes.DecryptCbc(encrypted, session.IV!, PaddingMode.PKCS7);
                }
                catch (CryptographicException)
                {
                    throw Fail(400, 21405, "Nie da się odszyfrować faktury kluczem sesji.");
                }
                break;
            default:
                throw Fail(400, 21405, "Nieznany typ treści faktury: oczekiwano plain albo encrypted.");
        }
        CheckHash(request["invoiceHash"], xml, "faktury");
        // Process runs synchronously here, so the invoice's final code (200 or 430) is already set
        // when this reply still reports processing code 100; the real KSeF processes invoices
        // asynchronously, so its status route can go on returning 100-series codes for a while
        // before the final one.
        var invoice = Process(session, xml);
        _invoices[invoice.Element] = invoice;
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            elementReferenceNumber = invoice.Element,
            processingCode = 100,
            processingDescription = "Proces przetwarzania faktury rozpoczęty."
        };
    }

    static byte[] Base64(string? text)
    {
        try
        {
            return Convert.FromBase64String(text ?? "");
        }
        catch (FormatException)
        {
            throw Fail(400, 21405, "Treść faktury nie jest poprawnym Base64.");
        }
    }

    static void CheckHash(JsonNode? hash, byte[] data, string what)
    {
        if (S(hash?["hashSHA"], "value") != Convert.ToBase64String(SHA256.HashData(data)) || S(hash, "fileSize") != data.Length.ToString())
        {
            throw Fail(400, 21405, $"Skrót SHA-256 lub rozmiar {what} nie zgadza się z jej treścią.");
        }
    }

    Invoice Process(Session session, byte[] xml)
    {
        var invoice = new Invoice { SessionRef = session.Reference, SenderNip = session.Nip, Xml = xml, Hash = Convert.ToBase64String(SHA256.HashData(xml)) };
        try
        {
            var doc = XDocument.Load(new MemoryStream(xml));
            // Only the root element's local name is checked, and then whether the session's NIP is
            // a party; the real KSeF also validates the invoice against the published FA schema
            // and rejects one that does not conform.
            if (doc.Root?.Name.LocalName != "Faktura")
            {
                throw new FormatException($"element główny {doc.Root?.Name.LocalName} zamiast Faktura");
            }
            invoice.SellerNip = Leaf(doc, "Podmiot1", "NIP");
            invoice.SellerName = Leaf(doc, "Podmiot1", "Nazwa");
            invoice.BuyerNip = Leaf(doc, "Podmiot2", "NIP");
            invoice.BuyerName = Leaf(doc, "Podmiot2", "Nazwa");
            invoice.ThirdNips = doc.Descendants().Where(e => e.Name.LocalName == "Podmiot3").Select(p => Leaf(p, "NIP")).OfType<string>().ToArray();
            invoice.AuthorizedNip = Leaf(doc, "PodmiotUpowazniony", "NIP");
            invoice.Number = Leaf(doc, "Fa", "P_2");
            invoice.Kind = Leaf(doc, "Fa", "RodzajFaktury");
            invoice.Currency = Leaf(doc, "Fa", "KodWaluty");
            invoice.IssueDate = Leaf(doc, "Fa", "P_1") is { } issued ? Date(issued) : invoice.Acquired.Date;
            invoice.P17 = Leaf(doc, "Adnotacje", "P_17") == "1";
            invoice.Net = Sum(doc, @"^P_13_\d+(_\d+)?$");
            invoice.Vat = Sum(doc, @"^P_14_\d+(_\d+)?$");
            invoice.Gross = decimal.Parse(Leaf(doc, "Fa", "P_15") ?? "0", CultureInfo.InvariantCulture);
            if (!invoice.IsParty(session.Nip))
            {
                throw new FormatException($"NIP kontekstu {session.Nip} nie jest stroną faktury");
            }
            invoice.Ksef = KsefNumber(invoice.SellerNip ?? session.Nip, invoice.Acquired);
            _log.LogInformation("Invoice {Ksef} (number {Number}, {Gross} {Currency}) stored from {Nip}, element {Element}",
                invoice.Ksef, invoice.Number, invoice.Gross, invoice.Currency, session.Nip, invoice.Element);
        }
        catch (Exception e) when (e is XmlException or FormatException or OverflowException)
        {
            (invoice.Code, invoice.Description) = (430, "Błąd weryfikacji pliku faktury: " + e.Message);
            _log.LogWarning("Invoice element {Element} from {Nip} rejected: {Reason}", invoice.Element, session.Nip, e.Message);
        }
        return invoice;
    }

    static decimal Sum(XDocument doc, string pattern) =>
        doc.Descendants().Where(e => Regex.IsMatch(e.Name.LocalName, pattern)).Sum(e => decimal.Parse(e.Value, CultureInfo.InvariantCulture));

    /// <summary>NIP-YYYYMMDD-12 hex digits-CRC-8 of the rest, as KSeF v1 numbers look.</summary>
    static string KsefNumber(string nip, DateTime at)
    {
        var number = $"{nip}-{at:yyyyMMdd}-{RandomNumberGenerator.GetHexString(12)}";
        byte crc = 0;
        foreach (var b in Encoding.ASCII.GetBytes(number))
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
            {
                crc = (byte)((crc & 0x80) != 0 ? (crc << 1) ^ 0x07 : crc << 1);
            }
        }
        return $"{number}-{crc:X2}";
    }

    object InvoiceStatus(HttpContext c, string _)
    {
        var session = Live(c, "invoice_write", "invoice_read");
        if (!_invoices.TryGetValue(Route(c, "ref"), out var invoice) || invoice.SenderNip != session.Nip)
        {
            throw Fail(404, 21164, "Faktura o podanym identyfikatorze nie istnieje.");
        }
        return new
        {
            timestamp = Now(),
            referenceNumber = invoice.SessionRef,
            elementReferenceNumber = invoice.Element,
            processingCode = invoice.Code,
            processingDescription = invoice.Description,
            invoiceStatus = invoice.Ksef is null ? null : new { invoiceNumber = invoice.Number, ksefReferenceNumber = invoice.Ksef, acquisitionTimestamp = invoice.Acquired }
        };
    }

    Invoice Find(Session session, string? ksef) =>
        _invoices.Values.FirstOrDefault(i => i.Ksef is not null && i.Ksef == ksef && i.IsParty(session.Nip))
        ?? throw Fail(404, 21164, $"Faktura o numerze KSeF {ksef} nie istnieje.");

    object GetInvoice(HttpContext c, string _)
    {
        var session = Live(c, "invoice_read");
        var invoice = Find(session, Route(c, "ksef"));
        return new { timestamp = Now(), referenceNumber = session.Reference, processingCode = 200, processingDescription = "Faktura pobrana.", octetStream = invoice.Xml };
    }

    object Visibility(HttpContext c, string body, bool hide)
    {
        var session = Live(c, "invoice_write", "invoice_read");
        var request = J(body)[hide ? "invoiceHideRequest" : "invoiceHideCancelationRequest"];
        var invoice = Find(session, S(request, "ksefReferenceNumber"));
        var reason = S(request, hide ? "hidingReason" : "hidingCancelationReason");
        if (string.IsNullOrEmpty(reason) || invoice.Hidden == hide)
        {
            throw Fail(400, 21405, string.IsNullOrEmpty(reason) ? "Powód operacji jest wymagany." : hide ? "Faktura jest już ukryta." : "Faktura nie jest ukryta.");
        }
        if (hide)
        {
            (invoice.HidingReason, invoice.HidingTimestamp) = (reason, Now());
        }
        else
        {
            (invoice.CancelationReason, invoice.CancelationTimestamp) = (reason, Now());
        }
        invoice.Hidden = hide;
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            ksefReferenceNumber = invoice.Ksef,
            canceled = !hide,
            hidingReason = invoice.HidingReason,
            hidingTimestamp = invoice.HidingTimestamp,
            cancelationReason = invoice.CancelationReason,
            cancelationTimestamp = invoice.CancelationTimestamp
        };
    }

    /// <summary>
    /// Invoices with a KSeF number where the session's NIP is the subject type's party (hidden ones only for subject1),
    /// filtered by the criteria, oldest acquisition first; PageSize clamped to 10..100, PageOffset counts pages.
    /// </summary>
    object Query(HttpContext c, string body)
    {
        var session = Live(c, "invoice_read");
        var criteria = J(body)["queryCriteria"] ?? throw Fail(400, 21405, "Brak kryteriów zapytania (queryCriteria).");
        var subject = S(criteria, "subjectType");
        Func<Invoice, bool> party = subject?.ToLowerInvariant() switch
        {
            "subject1" => i => i.SellerNip == session.Nip,
            "subject2" => i => i.BuyerNip == session.Nip && !i.Hidden,
            "subject3" => i => i.ThirdNips.Contains(session.Nip) && !i.Hidden,
            "subjectauthorized" => i => i.AuthorizedNip == session.Nip && !i.Hidden,
            _ => throw Fail(400, 21405, $"Nieprawidłowy typ podmiotu (subjectType): '{subject}'.")
        };
        var type = S(criteria, "type")?.ToLowerInvariant();
        Func<Invoice, bool> wanted = type switch
        {
            "incremental" => Within(criteria, "acquisitionTimestampThreshold", i => i.Acquired, dateOnly: false),
            "range" or "detail" => Within(criteria, "invoicingDate", i => i.IssueDate, dateOnly: true),
            _ => throw Fail(400, 21405, $"Nieprawidłowy typ kryteriów zapytania: '{type}'.")
        };
        var size = Math.Clamp(int.TryParse(c.Request.Query["PageSize"], out var n) ? n : 10, 10, 100);
        var offset = Math.Max(0, int.TryParse(c.Request.Query["PageOffset"], out var o) ? o : 0);
        var found = _invoices.Values.Where(i => i.Ksef is not null && party(i) && wanted(i) && (type != "detail" || Matches(i, criteria))).OrderBy(i => i.Acquired).ToList();
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            pageSize = size,
            pageOffset = offset,
            numberOfElements = found.Count,
            invoiceHeaderList = found.Skip(offset * size).Take(size).Select(Header)
        };
    }

    static Func<Invoice, bool> Within(JsonNode criteria, string prefix, Func<Invoice, DateTime> of, bool dateOnly)
    {
        var (from, to) = (Date(S(criteria, prefix + "From")), Date(S(criteria, prefix + "To")));
        return dateOnly ? i => from.Date <= of(i).Date && of(i).Date <= to.Date : i => from <= of(i) && of(i) <= to;
    }

    static bool Matches(Invoice i, JsonNode c)
    {
        decimal? amount = S(c, "amountType")?.ToLowerInvariant() switch { "brutto" => i.Gross, "netto" => i.Net, "vat" => i.Vat, _ => null };
        return (amount is null || (Amount(S(c, "amountFrom")) is not { } low || amount >= low) && (Amount(S(c, "amountTo")) is not { } high || amount <= high))
            && In(c["currencyCodes"], i.Currency) && In(c["invoiceTypes"], i.Kind)
            && (S(c, "faP17Annotation") is not { } p17 || bool.Parse(p17) == i.P17)
            && Equal(S(c, "invoiceNumber"), i.Number) && Equal(S(c, "ksefReferenceNumber"), i.Ksef)
            && Equal(S(c["subjectBy"]?["issuedByIdentifier"], "identifier"), i.SellerNip)
            && Equal(S(c["subjectTo"]?["issuedToIdentifier"], "identifier"), i.BuyerNip);
    }

    static decimal? Amount(string? text) => text is null ? null : decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

    static bool Equal(string? wanted, string? value) => wanted is null || wanted == value;

    static bool In(JsonNode? list, string? value) => list is not JsonArray items || items.Count == 0 || items.Any(x => Text(x) == value);

    static object Header(Invoice i) => new
    {
        invoiceReferenceNumber = i.Number,
        ksefReferenceNumber = i.Ksef,
        invoiceHash = new { hashSHA = new { algorithm = "SHA-256", encoding = "Base64", value = i.Hash }, fileSize = i.Xml.Length },
        invoicingDate = i.IssueDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        acquisitionTimestamp = i.Acquired,
        subjectBy = new { issuedByIdentifier = new { type = "onip", identifier = i.SellerNip }, issuedByName = new { type = "fn", tradeName = (string?)null, fullName = i.SellerName } },
        subjectTo = new { issuedToIdentifier = new { type = i.BuyerNip is null ? "none" : "onip", identifier = i.BuyerNip }, issuedToName = new { type = "fn", tradeName = (string?)null, fullName = i.BuyerName } },
        net = i.Net.ToString("0.00", CultureInfo.InvariantCulture),
        vat = i.Vat.ToString("0.00", CultureInfo.InvariantCulture),
        gross = i.Gross.ToString("0.00", CultureInfo.InvariantCulture),
        currency = i.Currency
    };

    object RequestPayment(HttpContext c, string body)
    {
        var session = Live(c, "invoice_read", "payment_confirmation_write");
        var numbers = (J(body)["ksefReferenceNumberList"] as JsonArray)?.Select(x => Text(x) ?? "").ToArray();
        if (numbers is not { Length: > 0 })
        {
            throw Fail(400, 21405, "Pusta lista numerów KSeF faktur.");
        }
        foreach (var number in numbers)
        {
            Find(session, number);
        }
        var id = Ref("PI");
        _payments[id] = (session.Nip, numbers);
        return new { timestamp = Now(), referenceNumber = session.Reference, paymentIdentifier = id };
    }

    object PaymentStatus(HttpContext c, string _)
    {
        var session = Live(c, "invoice_read", "payment_confirmation_write");
        if (!_payments.TryGetValue(Route(c, "id"), out var payment) || payment.Nip != session.Nip)
        {
            throw Fail(404, 21175, "Nie znaleziono identyfikatora płatności.");
        }
        return new { timestamp = Now(), referenceNumber = session.Reference, ksefReferenceNumberList = payment.Numbers };
    }

    /// <summary>UPO of a terminated session (no live session needed): the invoices it got KSeF numbers for.</summary>
    object Upo(HttpContext c, string _)
    {
        var session = _sessions.Values.FirstOrDefault(s => s.Reference == Route(c, "ref"))
            ?? throw Fail(404, 21174, "Nie znaleziono sesji o podanym numerze referencyjnym.");
        if (session.Closed is null)
        {
            return new { timestamp = Now(), referenceNumber = session.Reference, processingCode = 310, processingDescription = "Sesja w toku: UPO powstaje po jej zamknięciu.", upo = (string?)null };
        }
        // This UPO is plain unsigned XML with just these elements; the real KSeF issues the UPO as
        // a signed document.
        var upo = new XElement("Potwierdzenie",
            new XElement("NazwaPodmiotuPrzyjmujacego", "KSeF API v1 (stand-in)"),
            new XElement("NumerReferencyjnySesji", session.Reference),
            new XElement("Uwierzytelnienie", new XElement("IdKontekstu", new XElement("Nip", session.Nip))),
            new XElement("DataRozpoczeciaSesji", session.Opened),
            new XElement("DataZakonczeniaSesji", session.Closed),
            _invoices.Values.Where(i => i.SessionRef == session.Reference && i.Ksef is not null).OrderBy(i => i.Acquired).Select(i =>
                new XElement("Dokument",
                    new XElement("NumerKSeFDokumentu", i.Ksef),
                    new XElement("NumerFaktury", i.Number),
                    new XElement("DataNadaniaNumeruKSeF", i.Acquired),
                    new XElement("SkrotDokumentu", i.Hash))));
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            processingCode = 200,
            processingDescription = "Sesja interaktywna przetworzona pomyślnie.",
            upo = Convert.ToBase64String(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + upo))
        };
    }
}
