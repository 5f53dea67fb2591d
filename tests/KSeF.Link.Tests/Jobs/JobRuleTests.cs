/*
 * Sends Link messages through the LinkAgent fixture, then reads the stored results and the
 * identifier's Quartz triggers to see what a job does with each KSeF error. A 21170 refusal drops
 * the stored session and reschedules the job with RetryCount 1, after which it succeeds on a new
 * session. The same refusal with RetryCount already at 10 fails the job, and a code outside the
 * retry set fails it without leaving a trigger. The remaining tests need no KSeF call, apart from
 * waiting on one handled message.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Agent.Jobs.Other;
using KSeF.Link.Agent.Jobs.Payment;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Tests.Agent;
using KSeF.Link.Tests.KSeF;

namespace KSeF.Link.Tests.Jobs;

/// <summary>
/// The rules the KSeF jobs rest on: how a KSeF error is met (a new session, a retry or a failure),
/// a message for an identifier without a scheduler, and job parameters checked by type.
/// </summary>
[Collection(AgentCollection.Name)]
public class JobRuleTests(LinkAgent agent) : IClassFixture<LinkAgent>
{
    [Fact]
    public async Task A_session_error_drops_the_stored_session_and_reschedules_the_job_which_then_runs_on_a_new_session()
    {
        // The first message makes the agent open and store a session, so there is one for the test
        // to end.
        await agent.ResultAsync(await agent.SendAsync(new OtherInternalIdMessage { Digits = 1 }), CallbackStatus.OtherInternalId_Success);
        var old = (await agent.Db.GetSessionAsync(KSeFEnvironment.Test, agent.Nip, Role.Unknown))!;
        // KSeF ends the session the agent keeps: its next call is refused with 21170.
        await agent.Kit.Client.SessionTerminateAsync(old);
        var scheduler = await agent.SchedulerAsync();

        var id = await agent.SendAsync(new OtherInternalIdMessage { Digits = 2 });

        // Waits for the Processing stage whose details hold 21170, which is the first, refused
        // attempt, not the final status.
        var refused = await agent.ResultAsync(id, CallbackStatus.OtherInternalId_Processing, d => d.KsefErrors?.ContainsKey(21170) == true);
        Assert.Equal("Scheduled", refused.Info!["RescheduleStatus"]);
        Assert.Equal(true, refused.Info["Reschedule"]);
        // The trigger check below only asks for a start more than 5 s ahead, leaving slack against
        // the reported interval of 10.
        Assert.Equal(10, refused.Info["RetryInterval"]);
        Assert.Null(await agent.Db.GetSessionAsync(KSeFEnvironment.Test, agent.Nip, Role.Unknown));
        // Polls, because the new trigger may appear after the result is stored.
        await AgentHost.Eventually(async () => (await scheduler.GetTriggersOfJob(InternalIdJob.Key)).Any(t =>
            t.JobDataMap.GetInt(KSeFLinkContextKeys.RetryCount) == 1 && t.StartTimeUtc > DateTimeOffset.UtcNow.AddSeconds(5)));

        // The longer timeout covers the reschedule delay plus the second run.
        var details = await agent.ResultAsync(id, CallbackStatus.OtherInternalId_Success, 40);
        // Digits 2 appear as 0002 after the NIP, followed by one check digit.
        Assert.Matches($"^{agent.Nip}-0002\\d$", Assert.IsType<string>(details.Info!["Identifier"]));
        var renewed = (await agent.Db.GetSessionAsync(KSeFEnvironment.Test, agent.Nip, Role.Unknown))!;
        Assert.NotEqual(old.ReferenceNumber, renewed.ReferenceNumber);
        Assert.Equal(renewed.ReferenceNumber, details.Info["for Session Reference"]);
    }

    [Fact]
    public async Task A_retry_code_past_the_retry_table_fails_the_job()
    {
        await agent.ResultAsync(await agent.SendAsync(new OtherInternalIdMessage { Digits = 4 }), CallbackStatus.OtherInternalId_Success);
        await agent.Kit.Client.SessionTerminateAsync((await agent.Db.GetSessionAsync(KSeFEnvironment.Test, agent.Nip, Role.Unknown))!);
        // Builds the job's data map directly with RetryCount set to 10, so the very first run
        // meets 21170 with no retry left. The session was ended just before, which is why the
        // refusal comes back.
        var map = InternalIdJob.Params(AgentHost.Context(agent.Nip, AgentHost.LocalLink, "past-the-table"), 5);
        map[KSeFLinkContextKeys.RetryCount] = 10;

        await (await agent.SchedulerAsync()).TriggerJob(InternalIdJob.Key, map);

        // The result is stored under the context Id passed to Params, since no message was sent.
        var details = await agent.ResultAsync("past-the-table", CallbackStatus.OtherInternalId_Failed);
        Assert.Contains(21170, details.KsefErrors!.Keys);
        Assert.Equal(false, details.Info!["Reschedule"]);
    }

    [Fact]
    public async Task A_KSeF_error_outside_the_retry_codes_fails_the_job_with_that_error()
    {
        // A KSeF number the tests never issued. The job gets 21164, which is not a retry code.
        var id = await agent.SendAsync(new InvoiceGetMessage { KsefReferenceNumber = $"{agent.Nip}-20240101-000000000000-00" });

        var details = await agent.ResultAsync(id, CallbackStatus.InvoiceGet_Failed);
        Assert.Contains(21164, details.KsefErrors!.Keys);
        Assert.Equal("NotScheduled", details.Info!["RescheduleStatus"]);
        // No trigger is left for GetJob, which shows the job was not rescheduled.
        Assert.Empty(await (await agent.SchedulerAsync()).GetTriggersOfJob(GetJob.Key));
    }

    [Fact]
    public async Task A_message_for_an_identifier_without_a_scheduler_is_skipped()
    {
        // A fresh NIP has no credential in the agent, so no scheduler exists for it.
        var skipped = await agent.SendAsync(new OtherInternalIdMessage { Identifier = KSeFKit.NewNip(), Digits = 3 });
        var handled = await agent.SendAsync(new OtherInternalIdMessage { Digits = 3 });

        // The handled message serves as the wait. Once its result is in, the skipped message must
        // have no stored result (Unknown) and must have put nothing on the error queue.
        await agent.ResultAsync(handled, CallbackStatus.OtherInternalId_Success);
        Assert.Equal(CallbackStatus.Unknown, (await agent.Db.GetResultAsync(skipped, false)).Status);
        // The error queue may not exist at all if nothing was ever sent to it.
        Assert.True(!agent.Network.HasQueue("error") || agent.Network.Count("error") == 0);
    }

    [Fact]
    public void Job_parameters_of_another_type_or_count_are_refused()
    {
        var context = new KSeFLinkContext { Id = "params" };
        string[] numbers = ["a", "b"];

        // Each call passes values whose type or count differs from what the job declares, so
        // Params throws ArgumentException.
        Assert.Throws<ArgumentException>(() => SendJob.Params(context, 1, "body"));
        Assert.Throws<ArgumentException>(() => VisibilityJob.Params(context, "ksef", true, "reason"));
        // A string[] binds as the params array itself: two values for one declared type.
        Assert.Throws<ArgumentException>(() => IdentifierRequestJob.Params(context, numbers));

        // Wrapping the array in object[] passes it as a single value. It is stored by reference
        // under KsefReferenceNumberList, and the context goes under its own key.
        var map = IdentifierRequestJob.Params(context, new object[] { numbers });
        Assert.Same(numbers, map["KsefReferenceNumberList"]);
        Assert.Same(context, map[AgentConstants.JobParams.KSeFLinkContext]);
    }

    [Fact]
    public void The_text_of_a_message_or_its_context_leaves_the_secret_out()
    {
        // A secret set on a message, or on a context built by AgentHost, must not show in its
        // ToString text.
        Assert.DoesNotContain("s3cr3t", new OtherInternalIdMessage { Secret = "s3cr3t", Digits = 1 }.ToString());
        Assert.DoesNotContain("secret", AgentHost.Context(agent.Nip, AgentHost.LocalLink).ToString());
    }
}
