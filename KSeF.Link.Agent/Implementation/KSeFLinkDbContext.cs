using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction;
using KSeF.Link.Agent.Abstraction;
using Microsoft.Extensions.Logging;
using KSeF.Link.Agent.Models.Db;
using KSeF.Link.Agent.Exceptions;
using LiteDB;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Options;
using KSeF.Link.Agent.Models.Options;
using Exceptionless;

namespace KSeF.Link.Agent.Implementation
{
    /// <summary>
    /// Represents a database context for managing KSeF session and result data. Provides methods for storing, retrieving,
    /// and deleting session and result information asynchronously using a LiteDB database.
    /// </summary>
    /// <remarks>KSeFLinkDbContext encapsulates access to a LiteDB database to facilitate operations on
    /// session and result records. All public methods return Task objects. Most methods report database errors
    /// instead of throwing them. Typical usage involves managing session credentials and storing or retrieving
    /// results related to KSeF operations.</remarks>
    public class KSeFLinkDbContext : IKSeFLinkDbContext
    {
        private readonly ILogger<KSeFLinkDbContext> logger;
        private readonly IOptions<LiteDBOptions> options;

        public KSeFLinkDbContext(ILogger<KSeFLinkDbContext> logger, IOptions<LiteDBOptions> options)
        {
            this.logger = logger;
            this.options = options;
        }

        public LiteDatabase Database => options.Value.Database;

        /// <summary>
        /// Stores the specified session response in the database for the given environment.
        /// </summary>
        /// <param name="environment">The environment in which the session is being stored. Identifies the context or scope for the session data.</param>
        /// <param name="session">The session response to be stored. Contains the session details to persist.</param>
        /// <returns>A task that represents the asynchronous operation. The task result is the stored session response.</returns>

        public Task<SessionResponse> StoreSessionAsync(KSeFEnvironment environment, SessionResponse session)
        {
            logger.LogInformation($"Storing session information for  env {environment} identifier {session}");
            try
            {
                // Sessions are keyed by environment and identifier together, so the same
                // identifier in two environments gives two separate records; a repeated store
                // overwrites the earlier one.
                Database.GetCollection<SessionResponse>("sessions").Upsert(Key(environment, session.Identifier), session);
            }
            catch (Exception ex)
            {
                // A failed write is reported but not rethrown, so the caller gets back the session
                // it passed in whether or not it was saved.
                ex.ToExceptionless().AddObject(environment).Submit();
            }
            return Task.FromResult(session);
        }

        /// <summary>
        /// Asynchronously retrieves a session response for the specified environment and session ID.
        /// </summary>
        /// <remarks>If the session does not exist, the method returns null. A session that lacks the requested
        /// role, like any storage error, is reported and also yields null; callers should handle a null return value
        /// appropriately.</remarks>
        /// <param name="environment">The environment that identifies the session context, such as development or production.</param>
        /// <param name="session">The unique identifier of the session to retrieve. Cannot be null or empty.</param>
        /// <param name="role">The role the session must hold; no check is made when no role is given.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the session response if found;
        /// otherwise, null.</returns>
        public Task<SessionResponse?> GetSessionAsync(KSeFEnvironment environment, string session, Role role)
        {
            logger.LogDebug($"Retrieving session {session}");
            try
            {
                var storedSession = Database.GetCollection<SessionResponse>("sessions").FindById(Key(environment, session));
                if (storedSession != null)
                {
                    logger.LogDebug($"Session found for session {storedSession} last used {storedSession.LastUsed}");

                    // Role.Unknown skips the privilege check. Otherwise the stored role mask must
                    // contain the requested role.
                    if (role != Role.Unknown && (storedSession.RolesMask.HasRole(role) == false))
                    {
                        // This exception is caught by the handler below, so the caller gets null
                        // rather than the exception, the same as for a missing session.
                        throw new InsufficientPrivilegesException(session, role);
                    }
                    return Task.FromResult<SessionResponse?>(storedSession);
                }

            }
            catch (Exception ex)
            {
                ex.ToExceptionless().AddObject(environment).AddObject(session).Submit();
            }
            return Task.FromResult<SessionResponse?>(null);
        }

        /// <summary>
        /// Asynchronously deletes the session with the specified identifier for the given environment.
        /// </summary>
        /// <param name="environment">The environment from which the session should be deleted. Specifies the execution context, such as development or
        /// production.</param>
        /// <param name="session">The unique identifier of the session to delete. Cannot be null or empty.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the deleted session information if
        /// the session was found and deleted; otherwise, null if the session does not exist.</returns>
        public Task<SessionResponse?> DeleteSessionAsync(KSeFEnvironment environment, string session)
        {
            logger.LogDebug($"Deleting session {session}");
            try
            {
                var storedSession = Database.GetCollection<SessionResponse>("sessions").FindById(Key(environment, session));
                if (storedSession != null)
                {
                    // The record is read before it is deleted so that it can be returned; a
                    // missing key never reaches Delete and yields null.
                    Database.GetCollection<SessionResponse>("sessions").Delete(Key(environment, session));
                    return Task.FromResult<SessionResponse?>(storedSession);
                }
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().AddObject(environment).AddObject(session).Submit();
            }
            return Task.FromResult<SessionResponse?>(null);
        }

        /// <summary>
        /// Stores the result of an operation, including its identifier, status, and callback details, in the database.
        /// </summary>
        /// <remarks>If any error occurs during storage, the exception is reported. The method does not throw
        /// exceptions to the caller; instead, any exceptions are handled internally before returning.</remarks>
        /// <param name="resultId">The unique identifier for the result to be stored. Cannot be null or empty.</param>
        /// <param name="identifier">An identifier associated with the result. May be null if no additional identification is required.</param>
        /// <param name="status">The status to associate with the result. Specifies the operational state of the result being stored.</param>
        /// <param name="details">The callback details containing additional metadata or information to be stored with the result. May be null
        /// if no details are provided.</param>
        /// <returns>A task that represents the asynchronous operation. The task result is true if the result was stored successfully;
        /// otherwise, false.</returns>
        public Task<bool> StoreResultAsync(string resultId, string? identifier, CallbackStatus status, Details? details)
        {
            logger.LogInformation($"Storing result {resultId} for identifier {identifier} with status {status} on {details}");
            try
            {
                // The three collections share resultId as their key, and a repeated store replaces
                // all three records.
                Database.GetCollection<ResultStatus>("results_status").Upsert(resultId, new ResultStatus(resultId, identifier, status));
                // A new ResultUpdate is written on every store, so each store resets the record's
                // age for DeleteResultsAsync.
                Database.GetCollection<ResultUpdate>("results_update").Upsert(resultId, new ResultUpdate(resultId));
                // Null details leave no details record; a repeated store still replaces the old one.
                if (details is null) Database.GetCollection<Details>("results_details").Delete(resultId);
                else Database.GetCollection<Details>("results_details").Upsert(resultId, details);

                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().AddObject(resultId).AddObject(status).Submit();
            }
            return Task.FromResult(false);
        }

        public Task<(string? ResultId, string? Identifier, CallbackStatus Status, Details? details)> GetResultAsync(string resultId, bool includeDetails)
        {
            logger.LogDebug($"Getting result information about {resultId}");
            try
            {
                var resultStatus = Database.GetCollection<ResultStatus>("results_status").FindById(resultId);
                // When includeDetails is false, details are not read and the tuple carries null.
                var details = includeDetails ? Database.GetCollection<Details>("results_details").FindById(resultId) : null;
                // This lookup's result is never used in the returned tuple.
                var update = Database.GetCollection<ResultUpdate>("results_update").FindById(resultId);
                // An unknown resultId gives null identifiers with status Unknown, which is the
                // same value the error path returns.
                return Task.FromResult((resultStatus?.ResultId, resultStatus?.Identifier, resultStatus?.Status ?? CallbackStatus.Unknown, details));
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().AddObject(resultId).Submit();
            }
            return Task.FromResult<(string? ResultId, string? Identifier, CallbackStatus Status, Details? details)>((null, null, CallbackStatus.Unknown, null));
        }

        /// <summary>
        /// Deletes all results and related information that are older than the specified number of days.
        /// </summary>
        /// <remarks>This method removes results and their associated data based on their last update
        /// time. The operation includes deletion of related result records, details, file references, and the stored
        /// files. If no results are older than the specified date, the method completes without deleting
        /// anything.</remarks>
        /// <param name="days">The maximum age, in days, of results to retain. Results with a last update date earlier than this number of
        /// days from the current UTC time are deleted.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of result records
        /// deleted.</returns>
        public Task<int> DeleteResultsAsync(int days = 31)
        {
            logger.LogInformation($"Deleting results earlier {days} days");
            try
            {
                // The cutoff is measured in UTC. For example, with days = 31, a result last
                // updated 32 days ago matches and one updated 30 days ago does not.
                var due = Query.LTE(nameof(ResultUpdate.Updated), DateTime.UtcNow.AddDays(-days));
                var removeIds = Database.GetCollection<ResultUpdate>("results_update")
                    .Find(due, 0, int.MaxValue).Select(s => (BsonValue)s.ResultId!).ToArray();
                // One id-list query is used for the status, details and update collections,
                // because all three are keyed by the same resultId.
                var query = Query.In("_id", removeIds);
                if (removeIds.Any())
                {
                    logger.LogInformation($"Removing ids {string.Join(", ", removeIds.Select(s => s))}");
                    var removedStatuses = Database.GetCollection<ResultStatus>("results_status").DeleteMany(query);
                    logger.LogInformation($"Removed {removedStatuses} results");
                    var removedDetails = Database.GetCollection<Details>("results_details").DeleteMany(query);
                    logger.LogInformation($"Removed {removedDetails} results details");
                    // File records are keyed by FileId, not by resultId, so they are matched
                    // through their ResultId field instead.
                    var fileQuery = Query.In("ResultId", removeIds);
                    var removeFileIds = Database.GetCollection<ResultFile>("results_files").Find(fileQuery, 0, int.MaxValue).Select(s => (BsonValue)s.FileId!).ToArray();
                    if (removeFileIds.Any())
                    {
                        logger.LogInformation($"Removing files with ids {string.Join(", ", removeFileIds.Select(s => s))}");
                        foreach (var item in removeFileIds)
                        {
                            // The stored file content is deleted before its ResultFile record. If
                            // the record went first, the file ids could no longer be found.
                            Database.FileStorage.Delete(item.AsString);
                        }
                    }
                    var removedFiles = Database.GetCollection<ResultFile>("results_files").DeleteMany(fileQuery);
                    logger.LogInformation($"Removed {removedFiles} results files");
                    // Update records are removed last. If an earlier delete throws, the update
                    // record remains, so the next run picks up the same ids again.
                    var removedUpdates = Database.GetCollection<ResultUpdate>("results_update").DeleteMany(query);
                    logger.LogInformation($"Removed {removedUpdates} results updates");
                }
                // The returned count is the number of expired result ids, not the total of rows
                // deleted across the collections.
                return Task.FromResult(removeIds.Count());
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().AddObject(days).Submit();
            }
            return Task.FromResult(0);
        }
        /// <summary>
        /// There is no try/catch in this method, so unlike the other methods its storage errors
        /// reach the caller. A null content is stored as an empty file.
        /// </summary>
        public Task<string> StoreFileAsync(string resultId, string fileName, string content)
        {
            logger.LogInformation($"Storing file for resultId {resultId}, {fileName}, content length {content?.Length ?? 0}");
            var resultFile = new ResultFile(resultId);
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content ?? string.Empty)))
            {
                // The file is stored under the FileId created by ResultFile, and the same id keys
                // its ResultFile record.
                Database.FileStorage.Upload(resultFile.FileId, fileName, stream);
            };

            Database.GetCollection<ResultFile>("results_files").Upsert(resultFile.FileId, resultFile);
            return Task.FromResult(resultFile.FileId);
        }

        public Task<(string? fileId, string fileName, byte[] content)[]> GetFilesAsync(string[] fileIds)
        {
            List<(string? fileId, string fileName, byte[] content)> result = [];
            // Each id is handled on its own, so an id that is missing or fails is left out of the
            // result instead of stopping the rest.
            foreach (var item in fileIds)
            {
                try
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        var metadata = Database.FileStorage.Download(item, stream);
                        if (metadata != null)
                        {
                            result.Add((item, metadata.Filename, stream.ToArray()));
                        }
                    }
                }
                catch
                {
                }
            }
            return Task.FromResult(result.ToArray());
        }

        private string Key(KSeFEnvironment environment, string session) => $"{environment}.{session}";
    }
}
