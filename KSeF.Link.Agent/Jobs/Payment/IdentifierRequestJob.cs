using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Linq;
using System.Security.Authentication;
using System.Threading.Tasks;
using KSeF.Link.Agent.Models.Contexts;

namespace KSeF.Link.Agent.Jobs.Payment;

/// <summary>
/// Úloha pro žádost o identifikátor plateb
/// </summary>
public class IdentifierRequestJob : BaseAgentJob, IAgentJob, IAgentJobParams, IJob
{
	/// <summary>
	/// Klíč parametru a klíče výsledku úlohy
	/// </summary>
	private const string PARAM_REFERENCE_NUMBERS = "KsefReferenceNumberList";
	private const string CALLBACK_PROPERTY_PAYMENT_IDENTIFIER = "PaymentIdentifier";

	public IdentifierRequestJob(ILogger<IdentifierRequestJob> logger, IKSeFSessionManager sessionManager) : base(logger, sessionManager)
	{
	}

	/// <summary>
	/// Název úlohy
	/// </summary>
	public static string Name => nameof(IdentifierRequestJob);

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
	public static Type[] ParamTypes => [typeof(string[])];

	/// <summary>
	/// Seznam názvů parametrů
	/// </summary>
	public static string[] ParamNames => [PARAM_REFERENCE_NUMBERS];

	/// <summary>
	/// Vrací parametry úlohy
	/// </summary>
	public static JobDataMap Params(KSeFLinkContext context, params object[] parameters)
	{
		// ParamTypes declares a single string array, so the reference numbers are passed as one
		// array argument.
		return GetParams(0, context, ParamTypes, ParamNames, parameters);
	}

	public Task Execute(IJobExecutionContext context)
	{
		// Results are added to the details inside SafeTaskExecuteAsync for the callback.
		return SafeTaskExecuteAsync(JobLifecycle.PaymentIdentifierRequest, context, async (details) =>
		{
			string[] referenceNumbers = context.Param<string[]>(PARAM_REFERENCE_NUMBERS);
			var linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);

			// Joining referenceNumbers would throw on null, so the job data must contain the
			// array.
			_logger.LogInformation($"Vyžádání platebního identifikátoru pro '{string.Join(',', referenceNumbers)}'. {linkContext}");

			// Requesting a payment identifier uses a session for the InvoiceRead role, not the
			// PaymentConfirmationWrite role used for reference numbers.
			var session = await _sessionManager.GetSessionTokenAsync(global::KSeF.Link.Abstraction.KSeF.Models.Role.InvoiceRead);

			var paymentRequestResponse = await _sessionManager.KsefClient.PaymentIdentifierRequestAsync(session, referenceNumbers);

			details.AddInfo(CALLBACK_PROPERTY_UTCTIME, DateTime.UtcNow);
			// Only the payment identifier from the response is reported, together with the time
			// and the session reference.
			details.AddInfo(CALLBACK_PROPERTY_PAYMENT_IDENTIFIER, paymentRequestResponse.PaymentIdentifier);
			details.AddInfo(CALLBACK_PROPERTY_SESSION_REF, session.ReferenceNumber);
		});
	}
}
