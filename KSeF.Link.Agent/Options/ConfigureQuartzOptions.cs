using KSeF.Link.Agent.Implementation.LiteDB;
using Microsoft.Extensions.Options;
using Quartz.Util;

namespace KSeF.Link.Agent.Options;

public class ConfigureQuartzOptions : IConfigureOptions<global::Quartz.QuartzOptions>
{
    public void Configure(global::Quartz.QuartzOptions options)
    {
        // The job store (LiteDBJobStore) comes from the container; a store other than RAM needs a serializer.
        options.Add("quartz.serializer.type", "json");
    }
}
