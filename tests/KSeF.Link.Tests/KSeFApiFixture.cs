using KSeF.Link.KSeF;
using KSeF.Link.Stubs.KSeFApi;

namespace KSeF.Link.Tests;

/// <summary>
/// The one KSeF API stand-in of the test run, started on first use on a free loopback port. KsefConstants reads
/// KSEF_TEST_BASE_ADDRESS and KSEF_TEST_PUBLIC_KEY once per process, so they are set here before any client code
/// runs: touch <see cref="Api"/> before building a client of the Test environment.
/// </summary>
public static class KSeFApiFixture
{
    static readonly Lazy<KSeFApiStub> Stub = new(Start, LazyThreadSafetyMode.ExecutionAndPublication);

    public static KSeFApiStub Api => Stub.Value;

    static KSeFApiStub Start()
    {
        var stub = KSeFApiStub.StartAsync(["--Logging:LogLevel:Default=Warning"], "http://127.0.0.1:0").GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("KSEF_TEST_BASE_ADDRESS", stub.BaseAddress);
        Environment.SetEnvironmentVariable("KSEF_TEST_PUBLIC_KEY", stub.PublicKey);
        // Should KsefConstants have been read before this start, its fields take the same values.
        (KsefConstants.TEST_BASE_ADDRESS, KsefConstants.TEST_PUBLIC_KEY) = (stub.BaseAddress, stub.PublicKey);
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stub.DisposeAsync().AsTask().GetAwaiter().GetResult();
        return stub;
    }
}
