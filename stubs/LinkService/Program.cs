// Stands in for the Link service for local runs and tests: the start of `dotnet run --project stubs/LinkService`.
namespace KSeF.Link.Stubs.LinkService;

public static class Program
{
    /// <summary>
    /// Settings (command line or environment): LinkService:Url, LinkService:Local, ..., AppsettingsJsonPath,
    /// KSEFLINK_DATA (see LinkServiceOptions). Starts the stand-in and the daemon, runs until either stops.
    /// </summary>
    public static async Task Main(string[] args)
    {
        var configuration = new ConfigurationBuilder().AddEnvironmentVariables().AddCommandLine(args).Build();
        await using var stub = await LinkServiceStub.StartAsync(LinkServiceOptions.FromConfiguration(configuration));
        Console.WriteLine($"LinkService={stub.BaseAddress}");
        Console.WriteLine($"LinkIdentifier={stub.LinkIdentifier}");
        await stub.WaitForShutdownAsync();
    }
}
