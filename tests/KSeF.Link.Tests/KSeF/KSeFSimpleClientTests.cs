/*
 * Builds IKSeFSimpleClient through AddKSeFSimpleClient and runs its whole flow against the API
 * stub in one test: opening a signed session and a token session, generating a token, checking its
 * credential status, logging in with it and terminating. The simple client takes the environment
 * on every call and returns tuples or plain strings. NewSimpleClient is also used by the error
 * tests.
 */
using System.Xml.Linq;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.KSeF;
using KSeF.Link.Stubs.KSeFApi;
using Microsoft.Extensions.DependencyInjection;

namespace KSeF.Link.Tests.KSeF;

/// <summary>IKSeFSimpleClient as AddKSeFSimpleClient registers it: its own provider per environment, against the stand-in.</summary>
public class KSeFSimpleClientTests
{
    private const KSeFEnvironment Test = KSeFEnvironment.Test;

    internal static IKSeFSimpleClient NewSimpleClient()
    {
        // Starts the stub before the provider is built, as every Test-environment client needs.
        _ = KSeFApiFixture.Api;
        var services = new ServiceCollection().AddLogging();
        services.AddKSeFSimpleClient();
        // Each call builds a separate provider, so clients share no state.
        return services.BuildServiceProvider().GetRequiredService<IKSeFSimpleClient>();
    }

    [Fact]
    public async Task Simple_client_opens_sessions_generates_a_token_checks_its_status_and_terminates()
    {
        var simple = NewSimpleClient();
        var nip = KSeFKit.NewNip();

        var signedXml = await simple.AuthorisationChallengeAsync(Test, nip);
        // The challenge XML goes back as it came, and the test expects all roles in reply.
        var (signedSession, signedMask) = await simple.InitSignedAsync(Test, nip, signedXml);
        var initXml = await simple.KSeFInitTokenGetDataAsync(Test, nip, KSeFApiFixture.Api.IssueToken(nip));
        var (sessionToken, rolesMask) = await simple.KSeFInitTokenAsync(Test, nip, initXml);
        // Asks for CredentialsManage with a description padded by spaces; the reply gives the new
        // token, its roles mask and the reference used for the status check.
        var (generated, generatedMask, reference) = await simple.KSeFGenerateTokenAsync(Test, sessionToken, " prosty ", (int)Role.CredentialsManage);
        var (code, description) = await simple.CredentialsStatusAsync(Test, sessionToken, reference);
        // Logging in with the generated token shows which roles it actually grants.
        var (_, mask) = await simple.KSeFInitTokenAsync(Test, nip, await simple.KSeFInitTokenGetDataAsync(Test, nip, generated));
        var farewell = await simple.KSeFSessionTerminateAsync(Test, sessionToken);

        var signed = XDocument.Parse(signedXml).Root!;
        Assert.Equal("InitSessionSignedRequest", signed.Name.LocalName);
        Assert.Equal(nip, signed.Descendants().Last(e => e.Name.LocalName == "Identifier").Value);
        Assert.False(string.IsNullOrEmpty(signedSession));
        Assert.Equal(KSeFApiStub.AllRoles, signedMask);
        Assert.Equal(KSeFApiStub.AllRoles, rolesMask);
        // CredentialsManage asks for the five detailed roles, not for itself.
        var detailed = (int)(Role.CredentialRead | Role.InvoiceWrite | Role.InvoiceRead | Role.PaymentConfirmationWrite | Role.Introspection);
        Assert.Equal(detailed, generatedMask);
        Assert.Equal((200, "Token wygenerowany."), (code, description));
        Assert.Equal(detailed, mask);
        Assert.False(string.IsNullOrEmpty(farewell));
        // A terminated session cannot be terminated again; the failure carries 21170, the code
        // KSeFErrorTests expects for an unknown session.
        var ended = await Assert.ThrowsAsync<Exception>(() => simple.KSeFSessionTerminateAsync(Test, sessionToken));
        Assert.EndsWith("kod 21170", ended.Message);
    }
}
