using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

internal sealed class HostingConfiguration
{
    /// <summary>
    /// The daemon's composition: settings sources, the agent, the bus and the background services.
    /// </summary>
    public static void Configure(HostApplicationBuilder builder)
    {
        builder.Configuration.Sources.Add(new EnvironmentConfigurationSource());
        var settingsPath = builder.Configuration[AppDataPaths.AppsettingsJsonPath] ??= AppDataPaths.DefaultSettingsPath();
        AppDataPaths.EnsureSettingsFile(settingsPath);
        builder.Configuration.AddJsonFile(settingsPath, optional: false, reloadOnChange: true);
    }
}
