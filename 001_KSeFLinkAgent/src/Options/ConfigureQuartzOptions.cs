using KSeF.Link.Agent.Implementation.LiteDB;
using Microsoft.Extensions.Options;
using Quartz.Util;

namespace KSeF.Link.Agent.Options;

public class ConfigureQuartzOptions : IConfigureOptions<global::Quartz.QuartzOptions>
{
    public void Configure(global::Quartz.QuartzOptions options)
    {
        // Points Quartz's driver delegate at the LiteDB job store assembly, with no version in the
        // name, so the type still resolves after the assembly version changes.
        options.Add("quartz.jobStore.driverDelegateType", typeof(LiteDBJobStore).AssemblyQualifiedNameWithoutVersion());
        options.Add("quartz.serializer.type", "json");
    }
}
