/*
 * Drives the KSeF client against the API stub with calls KSeF must refuse, and checks how each
 * refusal surfaces. The typed client throws the exception of the failing call (SessionException,
 * InvoiceGetException or InvoiceSendException), carrying the HTTP status and exactly one detail
 * with KSeF's code. The simple client throws a plain Exception whose message ends with that code.
 * Each test uses its own KSeFKit and a fresh NIP, so nothing it sends can collide with another
 * test.
 */
using System.Net;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF;
using KSeF.Link.KSeF.Exceptions;

namespace KSeF.Link.Tests.KSeF;

/// <summary>KSeF's error replies: each becomes the exception of the call, with the status and the codes KSeF gave.</summary>
public class KSeFErrorTests
{
    private readonly KSeFKit _kit = new();
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test has its own NIP.
    /// </summary>
    private readonly string _nip = KSeFKit.NewNip();

    [Fact]
    public async Task Token_not_issued_for_the_nip_is_refused_with_21113()
    {
        // This token exists but was issued for a different NIP, so it must not open a session for
        // _nip.
        var otherNipsToken = KSeFApiFixture.Api.IssueToken(KSeFKit.NewNip());
        var simple = KSeFSimpleClientTests.NewSimpleClient();

        var refused = await Assert.ThrowsAsync<SessionException>(() => _kit.OpenAsync(_nip, "no-such-token"));
        var refusedSimple = await Assert.ThrowsAsync<Exception>(async () =>
            await simple.KSeFInitTokenAsync(KSeFEnvironment.Test, _nip, await simple.KSeFInitTokenGetDataAsync(KSeFEnvironment.Test, _nip, otherNipsToken)));

        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Equal(21113, Assert.Single(refused.Details).Code);
        // The simple client does not throw typed exceptions; only the end of its message carries
        // KSeF's code.
        Assert.EndsWith("kod 21113", refusedSimple.Message);
    }

    [Fact]
    public async Task Unknown_session_is_a_SessionException_with_21170()
    {
        var unknown = new SessionResponse { SessionToken = "0123456789ABCDEF", Identifier = _nip };

        var failed = await Assert.ThrowsAsync<SessionException>(() => _kit.Client.SessionStatusAsync(unknown));

        Assert.Equal(HttpStatusCode.Unauthorized, failed.StatusCode);
        Assert.Equal(21170, Assert.Single(failed.Details).Code);
    }

    [Fact]
    public async Task KSeF_error_reply_becomes_the_calls_typed_exception_with_its_details()
    {
        // The token carries only InvoiceRead, so reads still reach KSeF while the send below is
        // refused with 403.
        var readOnly = await _kit.OpenAsync(_nip, KSeFApiFixture.Api.IssueToken(_nip, (int)Role.InvoiceRead));

        // No invoice was ever sent under this number, so KSeF answers 404.
        var notFound = await Assert.ThrowsAsync<InvoiceGetException>(() => _kit.Client.InvoiceGetAsync(readOnly, $"{_nip}-20240101-0123456789AB-00"));
        var forbidden = await Assert.ThrowsAsync<InvoiceSendException>(() => _kit.Client.InvoiceSendAsync(readOnly, KSeFKit.Invoice(_nip, KSeFKit.NewNip(), "FV/7/2024")));

        Assert.Equal((HttpStatusCode.NotFound, 21164), (notFound.StatusCode, Assert.Single(notFound.Details).Code));
        Assert.Equal((HttpStatusCode.Forbidden, 21301), (forbidden.StatusCode, Assert.Single(forbidden.Details).Code));
        Assert.Equal(Error.KSeF_InvoiceSend, forbidden.Error);
        Assert.False(string.IsNullOrEmpty(forbidden.ServiceCode));
        // The detail text is expected to name the role the session lacks.
        Assert.Contains("invoice_write", forbidden.GetExceptionDetails());
    }
}
