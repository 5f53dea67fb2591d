// Stands in for the KSeF API v1 for local runs and tests: the start of `dotnet run --project stubs/KSeFApi`.
namespace KSeF.Link.Stubs.KSeFApi;

public static class Program
{
    /// <summary>
    /// Settings (command line or environment, section KSeFApi): Url, PrivateKeyPath, PublicKeyFile, Tokens.
    /// Prints the values the client side reads from its environment, then runs until stopped.
    /// </summary>
    public static async Task Main(string[] args)
    {
        await using var stub = await KSeFApiStub.StartAsync(args);
        Console.WriteLine($"KSEF_TEST_BASE_ADDRESS={stub.BaseAddress}");
        Console.WriteLine($"KSEF_TEST_PUBLIC_KEY={stub.PublicKey}");
        await stub.App.WaitForShutdownAsync();
    }
}
