/*
 * Builds the daemon host through HostingConfiguration and runs it until shutdown.
 */
using Microsoft.Extensions.Hosting;

var builder = Host.CreateApplicationBuilder(args);
HostingConfiguration.Configure(builder);
await builder.Build().RunAsync();
