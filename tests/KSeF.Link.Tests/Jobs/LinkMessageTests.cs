/*
 * In each test, whatever a message refers to is first put into KSeF through the tests' own session
 * (LinkAgent.SessionAsync). One Link message is then sent to the agent, and the test waits for its
 * stored result. The checks cover the details and files the job stored, and often KSeF's own view
 * read through the tests' client. The send and get tests also compare the ordered statuses the
 * daemon published for the message. Credential tests rely on GrantAsync and RolesAsync, and
 * NewPesel gives each of them an identifier unused by other tests.
 */
using System.Collections;
using System.Text;
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Tests.Agent;
using KSeF.Link.Tests.KSeF;

namespace KSeF.Link.Tests.Jobs;

/// <summary>
/// One test per Link message: sent to the agent's queue, run by its jobs against the KSeF API
/// stand-in, its result read back from LiteDB under the message Id (the Link is local). Keys such as
/// "-548208562" are the jobs' hidden strings (c.fg gives the key's digits).
/// </summary>
[Collection(AgentCollection.Name)]
public class LinkMessageTests(LinkAgent agent) : IClassFixture<LinkAgent>
{
    /// <summary>
    /// Case-insensitive parsing lets the lower-case lookups below match however the job cased the
    /// stored JSON names.
    /// </summary>
    private static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    [Fact]
    public async Task Invoice_send_reports_the_KSeF_number_the_invoice_got()
    {
        var xml = KSeFKit.Invoice(agent.Nip, KSeFKit.NewNip(), "FV/S/1");

        var id = await agent.SendAsync(new InvoiceSendMessage { InvoiceNumber = "FV/S/1", InvoiceBody = agent.Wrap(xml) });

        // Waits for the status-check stage, the last one; the fixture sets DelayCheckStatus to 0,
        // so the check follows the send without delay.
        var details = await agent.ResultAsync(id, CallbackStatus.InvoiceCheckStatus_Success);
        Assert.Equal(["InvoiceSend_Queued", "InvoiceSend_Processing", "InvoiceSend_Success", "InvoiceCheckStatus_Processing", "InvoiceCheckStatus_Success"],
            await agent.PublishedAsync(id, CallbackStatus.InvoiceCheckStatus_Success));
        var ksef = Assert.IsType<string>(details.Info!["-548208562"]);
        // The shape is the NIP, 8 digits, 12 hex digits and 2 hex digits, as in
        // NIP-20240101-0123456789AB-3F.
        Assert.Matches($"^{agent.Nip}-\\d{{8}}-[0-9A-F]{{12}}-[0-9A-F]{{2}}$", ksef);
        Assert.Equal("FV/S/1", details.Info["-548208606"]);
        // Reading the invoice back from KSeF shows that KSeF holds the plain XML, not the body as
        // wrapped for the agent.
        var stored = await agent.Kit.Client.InvoiceGetAsync(await agent.SessionAsync(), ksef);
        Assert.Equal(xml, Encoding.UTF8.GetString(stored.OctetStream!));
    }

    [Fact]
    public async Task Invoice_get_stores_the_invoice_file()
    {
        var xml = KSeFKit.Invoice(agent.Nip, KSeFKit.NewNip(), "FV/G/1");
        // The invoice is sent in the tests' own session, so the agent only has to fetch it.
        var ksef = await agent.Kit.SendAsync(await agent.SessionAsync(), xml);

        var id = await agent.SendAsync(new InvoiceGetMessage { KsefReferenceNumber = ksef });

        var details = await agent.ResultAsync(id, CallbackStatus.InvoiceGet_Success);
        Assert.Equal(["InvoiceGet_Queued", "InvoiceGet_Processing", "InvoiceGet_Success"], await agent.PublishedAsync(id, CallbackStatus.InvoiceGet_Success));
        Assert.Equal(ksef, details.Info!["-548208562"]);
        // The file stored under that key must hold exactly the XML that was sent.
        Assert.Equal(xml, await agent.FileAsync(details, "-548208202"));
    }

    [Fact]
    public async Task Invoice_query_stores_one_file_per_page()
    {
        // Starting one second back puts invoices sent right after inside the query window, which
        // closes a minute ahead.
        var from = DateTime.UtcNow.AddSeconds(-1);
        var seller = KSeFKit.NewNip();
        // A separate seller NIP sends eleven invoices to the agent's NIP, and the agent then
        // queries with Subject2.
        var session = await agent.Kit.OpenAsync(seller, KSeFApiFixture.Api.IssueToken(seller));
        var sent = new List<string>();
        for (var i = 1; i <= 11; i++)
            sent.Add(await agent.Kit.SendAsync(session, KSeFKit.Invoice(seller, agent.Nip, $"FV/Q/{i}")));

        // With 11 matches, the result is split into a page of 10 and a page of 1, each stored as
        // its own numbered JSON file.
        var id = await agent.SendAsync(new InvoiceQueryMessage
        {
            Query = InvoiceQuery.Incremental,
            Params = new InvoiceQueryParamsIncremental(InvoiceSubject.Subject2, 0, 10, 0, from, DateTime.UtcNow.AddMinutes(1))
        });

        var details = await agent.ResultAsync(id, CallbackStatus.InvoiceQuery_Success);
        Assert.Equal(["1.json", "2.json"], details.Files!.Keys.Order());
        var pages = new[] { await agent.FileAsync(details, "1.json"), await agent.FileAsync(details, "2.json") }
            .Select(text => JsonNode.Parse(text, CaseInsensitive)!.AsArray().Select(h => (string)h!["ksefReferenceNumber"]!).ToList()).ToList();
        Assert.Equal([10, 1], pages.Select(p => p.Count));
        // Sorting both sides compares the sets of numbers whatever order the pages listed them in.
        Assert.Equal(sent.Order(), pages.SelectMany(p => p).Order());
        // The total number of invoices found, 11, is stored in the details as a number.
        Assert.Equal(11, details.Info!["-548208362"]);
    }

    [Fact]
    public async Task Invoice_visibility_hides_the_invoice_with_the_reason()
    {
        var ksef = await agent.IssueInvoiceAsync("FV/V/1");

        // Hide is true, and the details then report InvoiceCanceled false.
        var id = await agent.SendAsync(new InvoiceVisibilityMessage { Hide = true, Reason = "duplikat", KsefReferenceNumber = ksef });

        var details = await agent.ResultAsync(id, CallbackStatus.InvoiceVisibility_Success);
        Assert.Equal(ksef, details.Info!["Reason"]);
        Assert.Equal("duplikat", details.Info["InvoiceHided"]);
        Assert.Equal(false, details.Info["InvoiceCanceled"]);
    }

    [Fact]
    public async Task Payment_identifier_is_given_for_the_invoices()
    {
        // Two invoices are issued in the tests' session, and the agent asks about them through its
        // own session.
        string[] invoices = [await agent.IssueInvoiceAsync("FV/P/1"), await agent.IssueInvoiceAsync("FV/P/2")];

        var id = await agent.SendAsync(new PaymentIdentifierRequestMessage { KsefReferenceNumberList = invoices });

        var details = await agent.ResultAsync(id, CallbackStatus.PaymentIdentifierRequest_Success);
        var payment = Assert.IsType<string>(details.Info!["PaymentIdentifier"]);
        // KSeF itself confirms that the identifier covers exactly those two numbers, in that
        // order.
        var numbers = await agent.Kit.Client.PaymentGetReferenceNumbersAsync(await agent.SessionAsync(), payment);
        Assert.Equal(invoices, numbers.KsefReferenceNumberList);
    }

    [Fact]
    public async Task Payment_reference_numbers_are_those_of_the_identifier()
    {
        var invoice = await agent.IssueInvoiceAsync("FV/P/3");
        // The payment identifier is created in the tests' session; the agent only reads its
        // numbers back.
        var payment = await agent.Kit.Client.PaymentIdentifierRequestAsync(await agent.SessionAsync(), [invoice]);

        var id = await agent.SendAsync(new PaymentGetReferenceNumbersMessage { PaymentIdentifier = payment.PaymentIdentifier });

        var details = await agent.ResultAsync(id, CallbackStatus.PaymentGetReferenceNumbers_Success);
        Assert.Equal([invoice], Strings(details.Info!["KsefReferenceNumberList"]));
    }

    [Fact]
    public async Task Credential_grant_gives_the_roles_and_its_status_follows()
    {
        // A fresh PESEL keeps roles from earlier tests out of the result.
        var pesel = NewPesel();

        var id = await agent.SendAsync(new CredentialGrantMessage
        {
            Permission = CredentialPermission.ByIdentifier,
            Params = new CredentialPermissionParams { Identifier = pesel, RolesMask = (int)(Role.InvoiceRead | Role.InvoiceWrite) }
        });

        // The test waits for CredentialsStatus_Success rather than a grant status, because the
        // status check runs after the grant job.
        var details = await agent.ResultAsync(id, CallbackStatus.CredentialsStatus_Success);
        Assert.Equal("Uprawnienia nadane.", details.Info!["-548201160"]);
        Assert.Equal(["invoice_read", "invoice_write"], await RolesAsync(pesel));
    }

    [Fact]
    public async Task Credential_revoke_takes_the_roles_found_and_its_status_follows()
    {
        var pesel = await GrantAsync(Role.InvoiceRead | Role.PaymentConfirmationWrite);

        var id = await agent.SendAsync(new CredentialRevokeMessage
        {
            Permission = CredentialPermission.ByIdentifier,
            Params = new CredentialPermissionParams { Identifier = pesel }
        });

        // The revoke names no roles, and every role granted before is taken, so none are left.
        var details = await agent.ResultAsync(id, CallbackStatus.CredentialsStatus_Success);
        Assert.Equal("Uprawnienia odebrane.", details.Info!["-548201160"]);
        Assert.Empty(await RolesAsync(pesel));
    }

    [Fact]
    public async Task Credential_query_stores_the_credentials_found()
    {
        var pesel = await GrantAsync(Role.InvoiceRead);

        var id = await agent.SendAsync(new CredentialQueryMessage
        {
            Permission = CredentialPermission.ByIdentifier,
            Params = new CredentialPermissionParams { Identifier = pesel }
        });

        var details = await agent.ResultAsync(id, CallbackStatus.CredentialQuery_Success);
        // One role granted to a fresh PESEL gives exactly one credential in the stored JSON array.
        var credential = Assert.Single(JsonNode.Parse(await agent.FileAsync(details, "CredentialQuery"), CaseInsensitive)!.AsArray())!;
        Assert.Equal(pesel, (string)credential["identifier"]!["identifier"]!);
        Assert.Equal("invoice_read", (string)Assert.Single(credential["credentialsRoleList"]!.AsArray())!["roleType"]!);
    }

    [Fact]
    public async Task Internal_id_is_made_of_the_NIP_and_the_digits()
    {
        var id = await agent.SendAsync(new OtherInternalIdMessage { Digits = 12 });

        var details = await agent.ResultAsync(id, CallbackStatus.OtherInternalId_Success);
        // Digits 12 are padded to four places (0012) after the NIP, followed by one check digit.
        Assert.Matches($"^{agent.Nip}-0012\\d$", Assert.IsType<string>(details.Info!["Identifier"]));
    }

    [Fact]
    public async Task UPO_of_a_closed_session_is_stored_as_a_file()
    {
        // The session is opened and ended by the tests, and only then is the agent asked for its
        // UPO.
        var session = await agent.Kit.OpenAsync(agent.Nip, KSeFApiFixture.Api.IssueToken(agent.Nip));
        var ksef = await agent.Kit.SendAsync(session, KSeFKit.Invoice(agent.Nip, KSeFKit.NewNip(), "FV/U/1"));
        await agent.Kit.Client.SessionTerminateAsync(session);

        var id = await agent.SendAsync(new OtherUPOMessage { SessionReferenceNumber = session.ReferenceNumber });

        var details = await agent.ResultAsync(id, CallbackStatus.OtherUPO_Success);
        Assert.Equal(true, details.Info!["UPOJob"]);
        var upo = await agent.FileAsync(details, "UPO");
        // The UPO XML names the session and lists the invoice sent in it.
        Assert.Contains($"<NumerReferencyjnySesji>{session.ReferenceNumber}</NumerReferencyjnySesji>", upo);
        Assert.Contains($"<NumerKSeFDokumentu>{ksef}</NumerKSeFDokumentu>", upo);
    }

    /// <summary>
    /// The counter is shared by all tests of the class, and Interlocked keeps the values distinct
    /// under parallel runs: 1 gives 90010100001, 2 gives 90010100002.
    /// </summary>
    private static int _pesels;

    /// <summary>An identifier no other test grants to.</summary>
    private static string NewPesel() => $"900101{Interlocked.Increment(ref _pesels):D5}";

    /// <summary>Grants the roles to a new PESEL in the tests' own session.</summary>
    private async Task<string> GrantAsync(Role roles)
    {
        var pesel = NewPesel();
        // The grant goes through the tests' client, not the agent, so the agent's revoke or query
        // starts from a known state.
        await agent.Kit.Client.CredentialGrantAsync(await agent.SessionAsync(), new CredentialPermissionRequests
        {
            Permission = CredentialPermission.ByIdentifier,
            PermissionParams = new CredentialPermissionParams { Identifier = pesel, RolesMask = (int)roles }
        });
        return pesel;
    }

    /// <summary>The roles KSeF holds for the identifier, in order.</summary>
    private async Task<string[]> RolesAsync(string identifier)
    {
        var found = await agent.Kit.Client.CredentialQueryAsync(await agent.SessionAsync(), new CredentialPermissionRequests
        {
            Permission = CredentialPermission.ByIdentifier,
            PermissionParams = new CredentialPermissionParams { Identifier = identifier }
        });
        // Null lists count as empty, so an identifier with no credential gives an empty array.
        // Sorting makes the comparison independent of order.
        return (found.CredentialsList ?? []).SelectMany(c => c.CredentialsRoleList ?? []).Select(r => r.RoleType!).Order().ToArray();
    }

    /// <summary>A list kept in the details, as LiteDB gives it back.</summary>
    private static string[] Strings(object value) => ((IEnumerable)value).Cast<object>().Select(x => x.ToString()!).ToArray();
}
