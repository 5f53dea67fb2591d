/*
 * Calls each Validators check with values on both sides of its rule: accepted inputs return
 * without throwing, and rejected ones throw ValidationException. The checks cover NIP and PESEL
 * check digits, token shape, roles that need a NIP, invoice query parameters, paging and date
 * bounds, session and KSeF reference numbers, the visibility reason, and the FA XML readers that
 * return the document number and schema version.
 */
using System.ComponentModel.DataAnnotations;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Common.Implementation;

namespace KSeF.Link.Tests;

public class ValidatorsTests
{
    private readonly Validators _validators = new();

    [Fact]
    public void Nip_checksum_decides()
    {
        // With the weights NewNip uses, 5·6 + 2·5 + 6·7 + 0·2 + 2·3 + 5·4 + 0·5 + 2·6 + 7·7 = 169,
        // and 169 % 11 = 4, the last digit. Ending in 5 must fail, as must an empty string.
        _validators.ValidateNip("5260250274", "nip");
        Assert.Throws<ValidationException>(() => _validators.ValidateNip("5260250275", "nip"));
        Assert.Throws<ValidationException>(() => _validators.ValidateNip("", "nip"));
    }

    [Fact]
    public void Pesel_checksum_decides()
    {
        // Weights 1, 3, 7 and 9, repeated over the first ten digits, give 101, and 10 − 1 = 9
        // matches the last digit, so ending in 8 fails. Null must also give ValidationException.
        _validators.ValidatePesel("44051401359", "pesel");
        Assert.Throws<ValidationException>(() => _validators.ValidatePesel("44051401358", "pesel"));
        Assert.Throws<ValidationException>(() => _validators.ValidatePesel(null!, "pesel"));
    }

    [Fact]
    public void Token_is_alphanumeric_with_single_dashes()
    {
        _validators.ValidateToken("AB12-CD34", "token");
        // Two dashes in a row and a single character are both refused.
        Assert.Throws<ValidationException>(() => _validators.ValidateToken("AB--CD", "token"));
        Assert.Throws<ValidationException>(() => _validators.ValidateToken("A", "token"));
    }

    [Fact]
    public void Roles_that_need_a_nip_are_refused_without_it()
    {
        // Owner passes when the flag is true and fails alone when it is false; InvoiceRead passes
        // with false.
        _validators.ValidateRoles((int)(Role.Owner | Role.InvoiceRead), true);
        _validators.ValidateRoles((int)Role.InvoiceRead, false);
        Assert.Throws<ValidationException>(() => _validators.ValidateRoles((int)Role.Owner, false));
        Assert.Throws<ValidationException>(() => _validators.ValidateRoles((int)Role.LocalGovernmentUnit, false));
    }

    [Fact]
    public void Invoice_query_needs_the_parameters_of_its_type_and_valid_paging()
    {
        var now = DateTime.Now;
        _validators.ValidateInvoiceQuery(InvoiceQuery.Incremental, new InvoiceQueryParamsIncremental { PageSize = 10, AcquisitionTimestampThresholdFrom = now.AddDays(-1), AcquisitionTimestampThresholdTo = now });
        _validators.ValidateInvoiceQuery(InvoiceQuery.Range, new InvoiceQueryParamsRange { PageSize = 10, InvoicingDateFrom = now.AddDays(-1), InvoicingDateTo = now });
        _validators.ValidateInvoiceQuery(InvoiceQuery.Detail, new InvoiceQueryParamsDetail { PageSize = 10, SubjectBy = "5260250274", InvoicingDateFrom = now.AddDays(-1), InvoicingDateTo = now });

        // Parameters of the wrong class for the query type are refused.
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Range, new InvoiceQueryParamsIncremental { PageSize = 10 }));
        // PageSize 5 is refused where 10 passes, and PageSkip 101 is refused even with PageSize
        // 10.
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Detail, new InvoiceQueryParamsDetail { PageSize = 5 }));
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Detail, new InvoiceQueryParamsDetail { PageSize = 10, PageSkip = 101 }));
        // SubjectTo fails the NIP check shown in the first test, so the whole query is refused.
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Detail, new InvoiceQueryParamsDetail { PageSize = 10, SubjectTo = "5260250275", InvoicingDateFrom = now.AddDays(-1), InvoicingDateTo = now }));
        // A query type cast from zero is refused.
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery((InvoiceQuery)0, new InvoiceQueryParamsDetail { PageSize = 10 }));
    }

    [Fact]
    public void Invoice_query_dates_are_bounded()
    {
        var now = DateTime.Now;
        // Each line breaks one bound: a fixed early start, a start after the end, an 800-day span,
        // and an end one day ahead.
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Incremental, new InvoiceQueryParamsIncremental { PageSize = 10, AcquisitionTimestampThresholdFrom = new DateTime(2021, 12, 31), AcquisitionTimestampThresholdTo = now }));
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Incremental, new InvoiceQueryParamsIncremental { PageSize = 10, AcquisitionTimestampThresholdFrom = now, AcquisitionTimestampThresholdTo = now.AddDays(-1) }));
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Range, new InvoiceQueryParamsRange { PageSize = 10, InvoicingDateFrom = now.AddDays(-800), InvoicingDateTo = now }));
        Assert.Throws<ValidationException>(() => _validators.ValidateInvoiceQuery(InvoiceQuery.Range, new InvoiceQueryParamsRange { PageSize = 10, InvoicingDateFrom = now.AddDays(-1), InvoicingDateTo = now.AddDays(1) }));
    }

    [Fact]
    public void Session_reference_number_has_its_pattern()
    {
        _validators.ValidateSessionReferenceNumber("20240101-SE-ABCDEF0123", "ref");
        // Free text containing a space does not match the pattern.
        Assert.Throws<ValidationException>(() => _validators.ValidateSessionReferenceNumber("bad ref", "ref"));
    }

    [Fact]
    public void Visibility_reason_is_required_and_bounded()
    {
        _validators.ValidateVisibilityReason(false, "duplicate");
        // With the flag true, the reason must be non-empty and shorter than 257 characters.
        Assert.Throws<ValidationException>(() => _validators.ValidateVisibilityReason(true, ""));
        Assert.Throws<ValidationException>(() => _validators.ValidateVisibilityReason(true, new string('x', 257)));
    }

    [Fact]
    public void Ksef_reference_number_gives_its_date_when_it_has_one()
    {
        // Only month, day, hour and minute of the returned date are checked, not the year.
        var (number, date) = _validators.ValidateKsefReferenceNumber("12345678901151030", "ref");
        Assert.Equal("12345678901151030", number);
        Assert.Equal((1, 15, 10, 30), (date.Month, date.Day, date.Hour, date.Minute));

        // An 11-character number is accepted but gives default(DateTime); three characters and
        // null throw.
        Assert.Equal(default, _validators.ValidateKsefReferenceNumber("12345678901", "ref").issueDate);
        Assert.Throws<ValidationException>(() => _validators.ValidateKsefReferenceNumber("123", "ref"));
        Assert.Throws<ValidationException>(() => _validators.ValidateKsefReferenceNumber(null, "ref"));
    }

    [Fact]
    public void Fa_xml_gives_the_ksef_number_and_version()
    {
        // Pairs each FA namespace with its reader, so both readers run the same checks.
        foreach (var (ns, validate) in new (string, Func<string, (string, string)>)[]
        {
            ("http://crd.gov.pl/wzor/2023/06/29/12648/", _validators.ValidateFa1Xml),
            ("http://crd.gov.pl/wzor/2025/06/25/13775/", _validators.ValidateFa2Xml),
        })
        {
            // The version sits under KodFormularza/wersjaSchemy/wartosc, and the number under
            // Naglowek/NumerKSeFDokumentu.
            var xml = $"<Faktura xmlns=\"{ns}\"><KodFormularza><wersjaSchemy><wartosc>1-0E</wartosc></wersjaSchemy></KodFormularza><Naglowek><NumerKSeFDokumentu>5260250274-20240101-ABC</NumerKSeFDokumentu></Naglowek></Faktura>";
            Assert.Equal(("5260250274-20240101-ABC", "1-0E"), validate(xml));
            // A renamed number element, truncated XML and an empty string must each give
            // ValidationException rather than a parser error.
            Assert.Throws<ValidationException>(() => validate(xml.Replace("NumerKSeFDokumentu", "Inny")));
            Assert.Throws<ValidationException>(() => validate("<Faktura"));
            Assert.Throws<ValidationException>(() => validate(""));
        }
        // FA2 also takes the version under value.
        Assert.Equal("1-0E", _validators.ValidateFa2Xml("<Faktura xmlns=\"http://crd.gov.pl/wzor/2025/06/25/13775/\"><KodFormularza><wersjaSchemy><value>1-0E</value></wersjaSchemy></KodFormularza><Naglowek><NumerKSeFDokumentu>5260250274-20240101-ABC</NumerKSeFDokumentu></Naglowek></Faktura>").invoicingDate);
    }
}
