/*
 * Calls IKSeFClient directly against KSeFApiStub from KSeFApiFixture, with no agent involved.
 * xUnit makes a new instance per test, so each test has its own KSeFKit and NIP. Each test opens a
 * session with a token the stub issues for that NIP, with all roles unless a mask is given. Calls
 * are chained in the order KSeF needs: send, then status, then get; grant or revoke, then
 * credentials status; generate a token, then open with it; terminate, then ask for the UPO. Each
 * test reads back through the same client what its earlier calls created.
 */
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.KSeF.Exceptions;
using KSeF.Link.Stubs.KSeFApi;

namespace KSeF.Link.Tests.KSeF;

/// <summary>Every IKSeFClient job against the KSeF API stand-in, through sessions opened with tokens it issued.</summary>
public class KSeFClientTests
{
    private readonly KSeFKit _kit = new();
    private readonly string _nip = KSeFKit.NewNip();

    /// <summary>
    /// The mask goes into the issued token, and the session opened with it reports that mask.
    /// </summary>
    private Task<SessionResponse> OpenAsync(int rolesMask = KSeFApiStub.AllRoles)
        => _kit.OpenAsync(_nip, KSeFApiFixture.Api.IssueToken(_nip, rolesMask));

    [Fact]
    public async Task Session_sends_an_encrypted_invoice_whose_status_and_get_give_it_back()
    {
        var session = await OpenAsync();
        Assert.Equal(_nip, session.Identifier);
        Assert.Equal(KSeFApiStub.AllRoles, session.RolesMask);
        var xml = KSeFKit.Invoice(_nip, KSeFKit.NewNip(), "FV/1/2024");

        var sent = await _kit.Client.InvoiceSendAsync(session, xml);
        // Status is asked for with the send's element reference number, and only the status gives
        // the KSeF number that get needs.
        var status = await _kit.Client.InvoiceStatusAsync(session, sent.ElementReferenceNumber!);
        var got = await _kit.Client.InvoiceGetAsync(session, status.InvoiceStatus.KsefReferenceNumber!);

        Assert.Equal(200, status.ProcessingCode);
        Assert.Equal("FV/1/2024", status.InvoiceStatus.InvoiceNumber);
        Assert.StartsWith(_nip + "-", status.InvoiceStatus.KsefReferenceNumber);
        Assert.Equal(200, got.ProcessingCode);
        Assert.Equal(xml, Encoding.UTF8.GetString(got.OctetStream!));
    }

    [Fact]
    public async Task Query_finds_the_invoice_by_detail_incremental_and_range()
    {
        var buyer = KSeFKit.NewNip();
        var session = await OpenAsync();
        var xml = KSeFKit.Invoice(_nip, buyer, "FV/2/2024");
        var ksef = await _kit.SendAsync(session, xml);
        // Every filter matches the invoice: issued today, PLN, VAT, a gross amount between 100 and
        // 200 (the invoice's gross is 123.00, as asserted below), and the same number, seller and
        // buyer.
        var detail = new InvoiceQueryParamsDetail
        {
            Subject = InvoiceSubject.Subject1, InvoicingDateFrom = KSeFKit.Today, InvoicingDateTo = KSeFKit.Today,
            AmountType = AmountType.Brutto, AmountFrom = 100m, AmountTo = 200m, CurrencyCodes = [CurrencyCode.PLN],
            InvoiceTypes = [InvoiceType.VAT], InvoiceNumber = "FV/2/2024", SubjectBy = _nip, SubjectTo = buyer
        };

        var byDetail = await _kit.Client.InvoiceQueryAsync(session, new InvoiceQueryRequests { Query = InvoiceQuery.Detail, QueryParams = detail, PageSize = 10 });
        // Raising AmountFrom to 124 puts 123.00 out of range, so nothing is found.
        var tooDear = await _kit.Client.InvoiceQueryAsync(session, new InvoiceQueryRequests { Query = InvoiceQuery.Detail, QueryParams = detail with { AmountFrom = 124m }, PageSize = 10 });
        var incremental = await _kit.Client.InvoiceQueryAsync(session, new InvoiceQueryRequests
        {
            Query = InvoiceQuery.Incremental, PageSize = 10,
            QueryParams = new InvoiceQueryParamsIncremental { Subject = InvoiceSubject.Subject1, AcquisitionTimestampThresholdFrom = DateTime.UtcNow.AddHours(-1), AcquisitionTimestampThresholdTo = DateTime.UtcNow.AddHours(1) }
        });
        // The buyer opens a session of its own and finds the same invoice by range with Subject2,
        // while the seller's queries above use Subject1.
        var buyerSession = await _kit.OpenAsync(buyer, KSeFApiFixture.Api.IssueToken(buyer));
        var range = await _kit.Client.InvoiceQueryAsync(buyerSession, new InvoiceQueryRequests
        {
            Query = InvoiceQuery.Range, PageSize = 10,
            QueryParams = new InvoiceQueryParamsRange { Subject = InvoiceSubject.Subject2, InvoicingDateFrom = KSeFKit.Today, InvoicingDateTo = KSeFKit.Today }
        });

        var header = Assert.Single(byDetail.InvoiceHeaderList);
        Assert.Equal(ksef, header.KsefReferenceNumber);
        Assert.Equal("FV/2/2024", header.InvoiceReferenceNumber);
        Assert.Equal(("123.00", "PLN", buyer), (header.Gross, header.Currency, header.SubjectTo.IssuedToIdentifier!.Identifier));
        // The header's hash is the Base64 SHA-256 of the XML's UTF-8 bytes.
        Assert.Equal(Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(xml))), header.InvoiceHash.HashSHA!.Value);
        Assert.Equal(0, tooDear.NumberOfElements);
        Assert.Equal(ksef, Assert.Single(incremental.InvoiceHeaderList).KsefReferenceNumber);
        Assert.Equal(ksef, Assert.Single(range.InvoiceHeaderList).KsefReferenceNumber);
    }

    [Fact]
    public async Task Invoice_is_hidden_and_shown_again()
    {
        var session = await OpenAsync();
        var ksef = await _kit.SendAsync(session, KSeFKit.Invoice(_nip, KSeFKit.NewNip(), "FV/3/2024"));

        // Hiding leaves Canceled false and keeps the hiding reason. Showing the invoice again sets
        // Canceled true, with the second text as the cancelation reason.
        var hidden = await _kit.Client.InvoiceHideAsync(session, "Faktura wystawiona omyłkowo", ksef);
        var shown = await _kit.Client.InvoiceShowAsync(session, "Faktura jednak potrzebna", ksef);

        Assert.Equal((ksef, false, "Faktura wystawiona omyłkowo"), (hidden.KsefReferenceNumber, hidden.Canceled, hidden.HidingReason));
        Assert.NotNull(hidden.HidingTimestamp);
        Assert.Equal((ksef, true, "Faktura jednak potrzebna"), (shown.KsefReferenceNumber, shown.Canceled, shown.CancelationReason));
        Assert.NotNull(shown.CancelationTimestamp);
    }

    [Fact]
    public async Task Credentials_are_granted_queried_and_revoked_with_their_status()
    {
        var session = await OpenAsync();
        const string pesel = "44051401359";
        // Of builds a request for this PESEL with the given roles; Role.Unknown is used when only
        // querying.
        CredentialPermissionRequests Of(Role roles) => new()
        {
            Permission = CredentialPermission.ByIdentifier,
            PermissionParams = new CredentialPermissionParams { Identifier = pesel, IsIndividual = true, RolesMask = (int)roles }
        };
        // The list is filtered to this PESEL because a query also returns other credentials, such
        // as the token-type entry checked below.
        async Task<string[]> RolesOfPesel() => (await _kit.Client.CredentialQueryAsync(session, Of(Role.Unknown))).CredentialsList
            .Where(c => c.Identifier?.Identifier == pesel).SelectMany(c => c.CredentialsRoleList!).Select(r => r.RoleType!).Order().ToArray();

        var granted = await _kit.Client.CredentialGrantAsync(session, Of(Role.InvoiceRead | Role.InvoiceWrite));
        var grantStatus = await _kit.Client.CredentialsStatusAsync(session, granted.ElementReferenceNumber!);
        var afterGrant = await RolesOfPesel();
        var all = await _kit.Client.CredentialQueryAsync(session, new CredentialPermissionRequests { Permission = CredentialPermission.All });
        // Revoking only InvoiceWrite leaves InvoiceRead, so the roles go from two to one.
        var revoked = await _kit.Client.CredentialRevokeAsync(session, Of(Role.InvoiceWrite));
        var revokeStatus = await _kit.Client.CredentialsStatusAsync(session, revoked.ElementReferenceNumber!);

        Assert.Equal(200, grantStatus.ProcessingCode);
        Assert.Equal(["invoice_read", "invoice_write"], afterGrant);
        Assert.Contains(all.CredentialsList, c => c.Identifier?.Type == "pesel" && c.Identifier.Identifier == pesel);
        Assert.Contains(all.CredentialsList, c => c.Type == "token");
        Assert.Equal(200, revokeStatus.ProcessingCode);
        Assert.Equal(["invoice_read"], await RolesOfPesel());
    }

    [Fact]
    public async Task Generated_token_opens_a_session_with_its_roles_until_revoked()
    {
        var session = await OpenAsync();

        var generated = await _kit.Client.GenerateTokenAsync(session, " integracja ", (int)(Role.InvoiceRead | Role.InvoiceWrite));
        var status = await _kit.Client.CredentialsStatusAsync(session, generated.ElementReferenceNumber!);
        // The new token is looked up by its element reference number under Permission Token.
        var listed = await _kit.Client.CredentialQueryAsync(session, new CredentialPermissionRequests
        {
            Permission = CredentialPermission.Token, PermissionParams = new CredentialPermissionParams { Identifier = generated.ElementReferenceNumber! }
        });
        // The generated token opens a second session, which carries the mask the token was
        // generated with.
        var second = await _kit.OpenAsync(_nip, generated.AuthorisationToken!);
        // The revoke uses Permission Context with the token's element reference number.
        // Afterwards, opening a session with that token throws SessionException with code 21113.
        var revoked = await _kit.Client.CredentialRevokeAsync(session, new CredentialPermissionRequests
        {
            Permission = CredentialPermission.Context, PermissionParams = new CredentialPermissionParams { Identifier = generated.ElementReferenceNumber! }
        });
        var revokeStatus = await _kit.Client.CredentialsStatusAsync(session, revoked.ElementReferenceNumber!);

        Assert.Equal((int)(Role.InvoiceRead | Role.InvoiceWrite), generated.RolesMask);
        Assert.Equal(200, status.ProcessingCode);
        Assert.Equal($"{_nip} integracja 12", Assert.Single(listed.CredentialsList).Description);
        Assert.Equal(generated.RolesMask, second.RolesMask);
        Assert.Equal(200, revokeStatus.ProcessingCode);
        var refused = await Assert.ThrowsAsync<SessionException>(() => _kit.OpenAsync(_nip, generated.AuthorisationToken!));
        Assert.Contains(refused.Details, d => d.Code == 21113);
    }

    [Fact]
    public async Task Payment_identifier_gives_back_its_reference_numbers()
    {
        var session = await OpenAsync();
        var buyer = KSeFKit.NewNip();
        string[] ksef = [await _kit.SendAsync(session, KSeFKit.Invoice(_nip, buyer, "FV/4/2024")), await _kit.SendAsync(session, KSeFKit.Invoice(_nip, buyer, "FV/5/2024"))];

        // The payment identifier is requested for two invoices, and reading it back returns both
        // numbers in the same order.
        var payment = await _kit.Client.PaymentIdentifierRequestAsync(session, ksef);
        var numbers = await _kit.Client.PaymentGetReferenceNumbersAsync(session, payment.PaymentIdentifier);

        Assert.False(string.IsNullOrEmpty(payment.PaymentIdentifier));
        Assert.Equal(ksef, numbers.KsefReferenceNumberList);
    }

    [Fact]
    public async Task Internal_id_is_the_context_nip_with_the_digits_and_a_check_digit()
    {
        var session = await OpenAsync();

        // The digits are passed as the string "12" and come back padded to 0012 after the NIP,
        // followed by one check digit.
        var internalId = await _kit.Client.GenerateInternalIdAsync(session, "12");

        Assert.Matches($"^{_nip}-0012[0-9]$", internalId.InternalIdentifier);
    }

    [Fact]
    public async Task Upo_of_the_terminated_session_lists_its_invoice()
    {
        var session = await OpenAsync();
        var ksef = await _kit.SendAsync(session, KSeFKit.Invoice(_nip, KSeFKit.NewNip(), "FV/6/2024"));

        // The session is terminated first. The UPO is then asked for with the same session object
        // and its reference number.
        var terminated = await _kit.Client.SessionTerminateAsync(session);
        var upo = await _kit.Client.GetUpoAsync(session, session.ReferenceNumber!);

        Assert.Equal(200, terminated.ProcessingCode);
        Assert.Equal(200, upo.ProcessingCode);
        // The UPO arrives as Base64 text, which decodes to UTF-8 XML.
        var document = XDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(upo.Upo!)));
        Assert.Equal(session.ReferenceNumber, document.Descendants("NumerReferencyjnySesji").Single().Value);
        Assert.Equal([ksef], document.Descendants("NumerKSeFDokumentu").Select(e => e.Value));
    }
}
