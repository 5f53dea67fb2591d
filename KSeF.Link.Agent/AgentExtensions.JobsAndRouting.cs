using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using Microsoft.Extensions.Configuration;
using Quartz;
using Rebus.Routing.TypeBased;
using static Rebus.Routing.TypeBased.TypeBasedRouterConfigurationExtensions;

namespace KSeF.Link.Agent;

public static partial class AgentExtensions
{
    /// <summary>
    /// Runs job T now with its parameters; T must be stored durably in the scheduler.
    /// </summary>
    public static Task TriggerJob<T>(this IScheduler scheduler, KSeFLinkContext? context = null, params object?[] args)
        where T : IAgentJob
        => scheduler.TriggerJob(T.Key, T.Params(context!, args!));

    /// <summary>
    /// Runs job T at startAt with its parameters; T must be stored durably in the scheduler.
    /// </summary>
    public static Task TriggerJob<T>(this IScheduler scheduler, DateTimeOffset startAt, KSeFLinkContext context, params object?[] args)
        where T : IAgentJob
        => scheduler.ScheduleJob(TriggerBuilder.Create()
            .ForJob(T.Key)
            .StartAt(startAt)
            .UsingJobData(T.Params(context, args!))
            .Build());

    /// <summary>
    /// Stores job T under its key, durably, so triggers can be added to it later.
    /// </summary>
    public static void ConfigureJob<T>(IJobConfigurator job) where T : IAgentJob
        => job.WithIdentity(T.Key).StoreDurably();

    /// <summary>
    /// Fires job T at start and then every interval seconds (the setting, else defaultSeconds).
    /// </summary>
    private static void ScheduleEvery<T>(IServiceCollectionQuartzConfigurator q, IConfiguration configuration, string setting, int defaultSeconds)
        where T : IAgentJob
        => q.AddTrigger(t => t
            .ForJob(T.Key)
            .WithIdentity(T.Name, T.Group)
            .StartNow()
            .WithSimpleSchedule(s => s.WithIntervalInSeconds(configuration.GetValue(setting, defaultSeconds)).RepeatForever()));

    /// <summary>
    /// Routes the Link messages to the agent's queue.
    /// </summary>
    public static TypeBasedRouterConfigurationBuilder AddKSeFTypeMappings(this TypeBasedRouterConfigurationBuilder builder, string queue)
        => builder
            .Map<InvoiceSendMessage>(queue)
            .Map<InvoiceGetMessage>(queue)
            .Map<InvoiceQueryMessage>(queue)
            .Map<InvoiceVisibilityMessage>(queue)
            .Map<PaymentIdentifierRequestMessage>(queue)
            .Map<PaymentGetReferenceNumbersMessage>(queue)
            .Map<CredentialGrantMessage>(queue)
            .Map<CredentialRevokeMessage>(queue)
            .Map<CredentialQueryMessage>(queue)
            .Map<OtherInternalIdMessage>(queue)
            .Map<OtherUPOMessage>(queue);
}
