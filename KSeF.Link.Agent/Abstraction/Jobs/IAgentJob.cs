using KSeF.Link.Agent.Models.Contexts;
using Quartz;

namespace KSeF.Link.Agent.Abstraction.Jobs;

/// <summary>
/// Base interface for agent jobs, combining both parameter handling and job execution.
/// </summary>
public interface IAgentJob : IAgentJobParams, IJob
{
    /// <summary>
    /// Gets the name of the job.
    /// </summary>
    static abstract string Name { get; }
    /// <summary>
    /// Gets the group of the job.
    /// </summary>
    static abstract string Group { get; }
    /// <summary>
    /// Gets the key of the job.
    /// </summary>
    static abstract JobKey Key { get; }
    /// <summary>
    /// Gets the types of the parameters.
    /// </summary>
    static abstract Type[] ParamTypes { get; }
    /// <summary>
    /// Gets the names of the parameters.
    /// </summary>
    static abstract string[] ParamNames { get; }

    /// <summary>
    /// Gets the job data map with the specified parameters.
    /// </summary>
    /// <param name="context">The context contains KSeF services</param>
    /// <param name="@params">The parameters.</param>
    /// <returns>The job data map.</returns>
    static abstract JobDataMap Params(KSeFLinkContext context, params object[] @params);
}

/// <summary>
/// Companion contract that builds a job data map from the retry count, the context and the
/// parameters. The types and names arrays are matched to the values by position, so all three must
/// have the same length and order. Being static abstract, it is called on the job type, such as
/// from an implementation of Params, and never on an instance.
/// </summary>
public interface IAgentJobParams
{
    /// <summary>
    /// Gets the job data map with the specified parameters.
    /// </summary>
    /// <param name="retryCount">How many tries it should occur.</param>
    /// <param name="context">The context contains KSeF services</param>
    /// <param name="paramTypes">The types of the parameters.</param>
    /// <param name="paramNames">The names of the parameters.</param>
    /// <param name="params">The parameters.</param>
    /// <returns>The job data map.</returns>
    static abstract JobDataMap GetParams(int retryCount, KSeFLinkContext context, Type[] paramTypes, string[] paramNames, params object[] @params);
}
