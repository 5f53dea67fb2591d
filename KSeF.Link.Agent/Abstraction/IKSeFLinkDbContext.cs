using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Abstraction;

/// <summary>
/// Provides methods for storing and retrieving session and results.
/// </summary>
public interface IKSeFLinkDbContext
{
    #region Session

    /// <summary>
    /// Stores the session in the database for the specified environment.
    /// </summary>
    /// <param name="environment">The KSeF environment, could be "prod", "demo", "test".</param>
    /// <param name="session">The session envelope.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    Task<SessionResponse> StoreSessionAsync(KSeFEnvironment environment, SessionResponse session);

    /// <summary>
    /// Retrieves the session for the specified environment and role.
    /// </summary>
    /// <param name="environment">The KSeF environment, could be "prod", "demo", "test".</param>
    /// <param name="nip">NIP to use</param>
    /// <param name="role">Selected role used to create <see cref="SubjectIdentifierType"/></param>
    /// <returns>A task that represents the asynchronous operation containing the session envelope.</returns>
    Task<SessionResponse?> GetSessionAsync(KSeFEnvironment environment, string nip, Role role);

    /// <summary>
    /// Delete the session for the specified environment and NIP.
    /// </summary>
    /// <param name="environment">The KSeF environment, could be "prod", "demo", "test".</param>
    /// <param name="nip">The NIP to use for the session.</param>
    /// <returns>A task that represents the asynchronous operation containing the session envelope.</returns>
    /// <remarks>Return's deleted session or null if non existing.</remarks>
    Task<SessionResponse?> DeleteSessionAsync(KSeFEnvironment environment, string nip);

    #endregion Session

    #region Result 
    /// <summary>
    /// Stores the result for the specified task identifier, KSeF identifier, status, and details.
    /// </summary>
    /// <param name="id">The task identifier.</param>
    /// <param name="identifier">The KSeF identifier the result belongs to.</param>
    /// <param name="status">The status of the result callback, could be Success or Faiulure.</param>
    /// <param name="details">The details of the result callback.</param>
    /// <returns>A task that represents the asynchronous operation containing whether the result was stored.</returns>
    Task<bool> StoreResultAsync(string id, string identifier, CallbackStatus status, Details details);

    /// <summary>
    /// Retrieves the result for the specified identifier, with or without its details.
    /// </summary>
    /// <param name="id">The identifier of the result.</param>
    /// <param name="includeDetails">Whether the details are read too.</param>
    /// <returns>A task that represents the asynchronous operation containing the result values.</returns>
    Task<(string? ResultId, string? Identifier, CallbackStatus Status, Details? details)> GetResultAsync(string id, bool includeDetails);

    /// <summary>
    /// Delete the results older than the specified number of days.
    /// </summary>
    /// <param name="days">The number of days considered old results.</param>
    /// <returns>A task that represents the asynchronous operation containing the number of deleted results.</returns>
    Task<int> DeleteResultsAsync(int days = 31);

    #endregion Result

    #region Files
    /// <summary>
    /// Stores the file in the database.
    /// </summary>
    /// <param name="resultId">The result the file belongs to.</param>
    /// <param name="fileName">The file name.</param>
    /// <param name="content">The file content.</param>
    /// <returns>A task that represents the asynchronous operation containing identifier in the database.</returns>
    Task<string> StoreFileAsync(string resultId, string fileName, string content);

    /// <summary>
    /// Retrieves the file from the database by the specified identifiers.
    /// </summary>
    /// <param name="ids">The collection of db identifiers.</param>
    /// <returns>A task that represents the asynchronous operation containing the decoded files content.</returns>
    Task<(string? fileId, string fileName, byte[] content)[]> GetFilesAsync(string[] ids);
    #endregion
}
