using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Security.Authentication;
using System.Threading.Tasks;
using KSeF.Link.Agent.Models.Contexts;

namespace KSeF.Link.Agent.Jobs.Payment;

/// <summary>
/// Úloha pro zjištění referenčních čísel plateb
/// </summary>
public class GetReferenceNumbersJob : BaseAgentJob, IAgentJob, IAgentJobParams, IJob
{
	/// <summary>
	/// Klíč parametru a klíče výsledku úlohy
	/// </summary>
	private const string PARAM_IDENTIFIER = "PaymentIdentifier";
	private const string CALLBACK_PROPERTY_REFERENCE_NUMBERS = "KsefReferenceNumberList";

	public GetReferenceNumbersJob(ILogger<GetReferenceNumbersJob> logger, IKSeFSessionManager sessionManager) : base(logger, sessionManager)
	{
	}

	/// <summary>
	/// Název úlohy
	/// </summary>
	public static string Name => nameof(GetReferenceNumbersJob);

	/// <summary>
	/// Skupina úloh
	/// </summary>
	public static string Group => nameof(Jobs.Payment);

	/// <summary>
	/// Klíč úlohy
	/// </summary>
	public static JobKey Key => new(Name, Group);

	/// <summary>
	/// Seznam parametrů
	/// </summary>
	public static Type[] ParamTypes => [typeof(string)];

	/// <summary>
	/// Seznam názvů parametrů
	/// </summary>
	public static string[] ParamNames => [PARAM_IDENTIFIER];

	/// <summary>
	/// Vrací parametry úlohy
	/// </summary>
	public static JobDataMap Params(KSeFLinkContext context, params object[] parameters)
	{
		// The leading 0 is passed through to GetParams, and the order of ParamTypes and ParamNames
		// must match the order of the values in parameters.
		return GetParams(0, context, ParamTypes, ParamNames, parameters);
	}

	public Task Execute(IJobExecutionContext context)
	{
		// Work runs inside SafeTaskExecuteAsync, which hands in the callback details that the
		// results are added to.
		return SafeTaskExecuteAsync(JobLifecycle.PaymentGetReferenceNumbers, context, async (details) =>
		{
			// The identifier is read from the job data under the same name that Params stored it
			// with.
			var identifier = context.Param<string>(PARAM_IDENTIFIER);
			var linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);

			_logger.LogInformation($"Extrakce referenčních čísel pro '{identifier}'. {linkContext}");

			// Reference numbers are fetched under the PaymentConfirmationWrite role, unlike the
			// identifier request, which uses the InvoiceRead role.
			var session = await _sessionManager.GetSessionTokenAsync(global::KSeF.Link.Abstraction.KSeF.Models.Role.PaymentConfirmationWrite);

			var paymentGetReferenceNumbersResponse = await _sessionManager.KsefClient.PaymentGetReferenceNumbersAsync(session, identifier);

			// The callback carries the UTC time, the reference number list as returned by the
			// service, and the session reference used.
			details.AddInfo(CALLBACK_PROPERTY_UTCTIME, DateTime.UtcNow);
			details.AddInfo(CALLBACK_PROPERTY_REFERENCE_NUMBERS, paymentGetReferenceNumbersResponse.KsefReferenceNumberList);
			details.AddInfo(CALLBACK_PROPERTY_SESSION_REF, session.ReferenceNumber);
		});
	}
}
