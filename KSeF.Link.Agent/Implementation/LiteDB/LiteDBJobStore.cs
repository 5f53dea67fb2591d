/*
 * Keeps the Quartz scheduler's working state in memory through RAMJobStore and mirrors jobs,
 * triggers and calendars into LiteDB collections. Most overridden operations run inside
 * CallLockAction, which takes a ThreadSafeLocker lock for the given LockType and turns any failure
 * into a JobPersistenceException. Store methods write the LiteDB document first and then call the
 * base method. State-changing methods such as pause, resume, release and complete call the base
 * first, then re-read the object from memory so the saved document carries its new state.
 * Documents are keyed by "group_|_name" built from the Quartz key, and calendars are keyed by
 * their name.
 */
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Options;
using LiteDB;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl.Triggers;
using Quartz.Simpl;
using Quartz.Spi;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace KSeF.Link.Agent.Implementation.LiteDB
{
    /// <summary>
    /// Because the class lists IJobStore again, interface calls to the public non-override members
    /// (StoreJobsAndTriggers, ResetTriggerFromErrorState) reach these methods rather than the
    /// RAMJobStore ones.
    /// </summary>
    public class LiteDBJobStore : RAMJobStore, IJobStore
    {
        private readonly ILogger<LiteDBJobStore> _logger;

        /// <summary>
        /// Taken from the configured LiteDBOptions and used for every collection read and write in
        /// this class.
        /// </summary>
        private readonly LiteDatabase _liteDatabase;
        private readonly IJobStoreContext _context;

        public LiteDBJobStore(ILogger<LiteDBJobStore> logger, IOptions<LiteDBOptions> options, IJobStoreContext context)
        {
            _logger = logger;
            _liteDatabase = options.Value.Database;
            _context = context;
        }

        public override bool SupportsPersistence => true;
        /// <summary>
        /// The name is prefixed before it reaches the base, so an InstanceId of "1" is stored as
        /// "LiteDB1"; InstanceName follows the same rule.
        /// </summary>
        public override string InstanceId { set => base.InstanceId = $"LiteDB{value}"; }
        public override string InstanceName { set => base.InstanceName = $"LiteDB{value}"; }


        /// <summary>
        /// Instead of calling base.Initialize, this writes the scheduler signaler into
        /// RAMJobStore's private "signaler" field by reflection. If the field cannot be found, the
        /// method returns without setting it. Nothing is read back from LiteDB here.
        /// </summary>
        public override Task Initialize(ITypeLoadHelper loadHelper, ISchedulerSignaler signaler, CancellationToken cancellationToken = default)
        {
            var schedulerSignalerField = typeof(RAMJobStore).GetField("signaler",
                BindingFlags.Instance
                | BindingFlags.NonPublic
            );

            if (schedulerSignalerField != null)
            {
                schedulerSignalerField.SetValue(this, signaler);
            }

            return Task.CompletedTask;
        }
        public override Task StoreJobAndTrigger(IJobDetail jobDetail, IOperableTrigger trigger, CancellationToken cancellationToken = default)
        {
            // The Database lock covers the job and the trigger together. Both documents are
            // written with replace set, so any existing records with the same keys are overwritten
            // before the in-memory store is updated.
            return CallLockAction(LockType.Database, async (lockType) =>
            {
                StoreDocument<IJobDetail>(LockType.Job, jobDetail, true);
                StoreDocument<IOperableTrigger>(LockType.Trigger, trigger, true);

                await base.StoreJobAndTrigger(jobDetail, trigger, cancellationToken);
            });
        }

        public override Task StoreJob(IJobDetail newJob, bool replaceExisting, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Job, async (lockType) =>
            {
                StoreDocument<IJobDetail>(lockType, newJob, replaceExisting);

                await base.StoreJob(newJob, replaceExisting, cancellationToken);

            });
        }

        /// <summary>
        /// Each job and every one of its triggers are written with the caller's replace flag before
        /// the base stores them all in memory, all under one Database lock.
        /// </summary>
        public Task StoreJobsAndTriggers(IReadOnlyDictionary<IJobDetail, IReadOnlyCollection<ITrigger>> triggersAndJobs, bool replace, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Database, async (lockType) =>
            {
                foreach (var kvp in triggersAndJobs)
                {
                    StoreDocument(LockType.Job, kvp.Key, replace);
                    foreach (var trigger in kvp.Value)
                    {
                        StoreDocument(LockType.Trigger, trigger, replace);
                    }
                }
                await base.StoreJobsAndTriggers(triggersAndJobs, replace, cancellationToken);
            });
        }
        public override Task StoreTrigger(IOperableTrigger newTrigger, bool replaceExisting, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                StoreDocument<IOperableTrigger>(lockType, newTrigger, replaceExisting);

                await base.StoreTrigger(newTrigger, replaceExisting, cancellationToken);
            });
        }

        public override Task StoreCalendar(string name, ICalendar calendar, bool replaceExisting, bool updateTriggers, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Calendar, async (lockType) =>
            {
                // ICalendar has no key of its own, so the caller's name is passed as the document
                // id. Without it, getKey would fall back to the object's hash code.
                StoreDocument<ICalendar>(
                    lockType,
                    calendar,
                    replaceExisting,
                    name
                    );

                await base.StoreCalendar(name, calendar, replaceExisting, updateTriggers, cancellationToken);
            });
        }
        public Task ResetTriggerFromErrorState(TriggerKey triggerKey, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                // The base changes the trigger's in-memory state first, and the trigger is then
                // fetched again by key so the document records the reset state.
                await base.ResetTriggerFromErrorState(triggerKey, cancellationToken);

                StoreDocument<IOperableTrigger?>(
                    lockType,
                    await base.RetrieveTrigger(triggerKey, cancellationToken),
                    true
                    );
            });

        }
        public override Task PauseTrigger(TriggerKey triggerKey, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                // Same pattern as the other pause and resume methods: the base updates memory,
                // then the current object is retrieved and upserted under the matching lock.
                await base.PauseTrigger(triggerKey, cancellationToken);
                StoreDocument<IOperableTrigger?>(
                    lockType,
                    await base.RetrieveTrigger(triggerKey, cancellationToken),
                    true
                    );
            });

        }

        public override Task PauseJob(JobKey jobKey, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Job, async (lockType) =>
            {
                await base.PauseJob(jobKey, cancellationToken);
                StoreDocument<IJobDetail?>(
                    lockType,
                    await base.RetrieveJob(jobKey, cancellationToken),
                    true
                    );
            });
        }

        public override Task ResumeTrigger(TriggerKey triggerKey, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                await base.ResumeTrigger(triggerKey, cancellationToken);
                StoreDocument<IOperableTrigger?>(
                    lockType,
                    await base.RetrieveTrigger(triggerKey, cancellationToken),
                    true
                    );
            });
        }

        public override Task ResumeJob(JobKey jobKey, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Job, async (lockType) =>
            {
                await base.ResumeJob(jobKey, cancellationToken);
                StoreDocument<IJobDetail?>(
                    lockType,
                    await base.RetrieveJob(jobKey, cancellationToken),
                    true
                    );
            });
        }

        public override Task ReleaseAcquiredTrigger(IOperableTrigger trigger, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                // The trigger is re-read after release so the document holds the state the base
                // store gave it, not the caller's instance.
                await base.ReleaseAcquiredTrigger(trigger, cancellationToken);

                StoreDocument<IOperableTrigger?>(
                    lockType,
                    await base.RetrieveTrigger(trigger.Key, cancellationToken),
                    true
                    );
            });
        }

        public override Task TriggeredJobComplete(IOperableTrigger trigger, IJobDetail jobDetail, SchedulerInstruction triggerInstCode, CancellationToken cancellationToken = default)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                await base.TriggeredJobComplete(trigger, jobDetail, triggerInstCode, cancellationToken);

                // A null result means the base store no longer holds the trigger after completion.
                // In that case its document is deleted under the same "group_|_name" id; otherwise
                // the updated trigger is upserted.
                IOperableTrigger? newTrigger = await base.RetrieveTrigger(trigger.Key);
                if (newTrigger != null)
                {
                    StoreDocument<IOperableTrigger?>(lockType, newTrigger, true);
                }
                else
                {
                    var triggerKey = (string)getBsonValue(trigger.Key);

                    DeleteDocument<IOperableTrigger>(lockType, triggerKey);
                }
            });
        }

        /// <summary>
        /// Every exception raised under the lock is rethrown as JobPersistenceException with the
        /// same message, which keeps the original as the inner exception. The lock is held until
        /// the action's task has finished.
        /// </summary>
        private async Task CallLockAction(LockType lockType, Func<LockType, Task> action)
        {
            try
            {
                using (ThreadSafeLocker.AcquireLock(this, lockType))
                {
                    await action(lockType);
                }
            }
            catch (Exception ex)
            {
                throw new JobPersistenceException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same locking and exception wrapping as the non-generic overload, but returns the
        /// action's result. AcquireNextTriggers uses it to hand back the acquired triggers.
        /// </summary>
        private async Task<T?> CallLockAction<T>(LockType lockType, Func<LockType, Task<T?>> action)
        {
            try
            {
                using (ThreadSafeLocker.AcquireLock(this, lockType))
                {
                    return await action(lockType);
                }
            }
            catch (Exception ex)
            {
                throw new JobPersistenceException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Maps a lock type to its LiteDB collection. LockType.Database has no collection and
        /// throws here, so it is only used as a lock scope and never passed to StoreDocument.
        /// </summary>
        private string getCollectionName(LockType lockType)
        {
            switch (lockType)
            {
                case LockType.Job:
                    return "IJobDetail";
                case LockType.Trigger:
                    return "IOperableTrigger";
                case LockType.Calendar:
                    return "ICalendar";
                default:
                    throw new JobPersistenceException($"Invalid Collection Type {lockType}");
            }
        }

        /// <summary>
        /// Jobs and triggers get an id from their Quartz key. Any other object gets its hash code
        /// as text, and null becomes "0", which is why calendars are stored with an explicit id
        /// instead.
        /// </summary>
        private string getKey(object objectKey)
        {
            if (objectKey is IJobDetail detail)
            {
                return ((string)getBsonValue(detail.Key));
            }
            if (objectKey is ITrigger trigger)
            {
                return ((string)getBsonValue(trigger.Key));
            }

            return (objectKey?.GetHashCode() ?? 0).ToString();
        }

        /// <summary>
        /// The string is converted implicitly to a BsonValue, and callers cast it back to string.
        /// For example, JobKey group "DEFAULT", name "sync" gives "DEFAULT_|_sync". Job and trigger
        /// keys use the same format but are kept in separate collections.
        /// </summary>
        private BsonValue getBsonValue(object key)
        {
            if (key is JobKey jobKey)
            {
                return $"{jobKey.Group}_|_{jobKey.Name}";
            }
            if (key is TriggerKey triggerKey)
            {
                return $"{triggerKey.Group}_|_{triggerKey.Name}";
            }
            throw new JobPersistenceException("Not possible, maybe the type changed. type:" + key.GetType().Name);
        }

        /// <summary>
        /// With replace set, the document is upserted under the explicit id or the derived key.
        /// Without it, the untyped collection is checked by id and the document is inserted only if
        /// absent, and true is returned either way. Any exception is logged and turned into false,
        /// and callers here ignore the return value, so a failed write does not stop the base
        /// operation.
        /// </summary>
        private bool StoreDocument<T>(LockType lockType, T docObject, bool replace, string? documentId = null)
        {
            try
            {
                var col = _liteDatabase.GetCollection<T>(getCollectionName(lockType));
                if (replace)
                {
                    col.Upsert(documentId ?? getKey(docObject), docObject);
                    return true;
                }
                var existingDoc = _liteDatabase.GetCollection(getCollectionName(lockType)).FindById(documentId ?? getKey(docObject));
                if (existingDoc == null)
                {
                    col.Insert(documentId ?? getKey(docObject), docObject);
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError("StoreDocument-->{Exception}", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns whether LiteDB found and removed a document with that id.
        /// </summary>
        private bool DeleteDocument<T>(LockType lockType, string id)
        {
            var col = _liteDatabase.GetCollection<T>(getCollectionName(lockType));

            return col.Delete(id);
        }

        private T? FindDocumentById<T>(LockType lockType, string id)
        {
            var col = _liteDatabase.GetCollection<T>(getCollectionName(lockType));
            return col.FindById(id);
        }

        private IEnumerable<T> FindDocumentByExpression<T>(LockType lockType, System.Linq.Expressions.Expression<Func<T, bool>> expression)
        {
            var col = _liteDatabase.GetCollection<T>(getCollectionName(lockType));
            return col.Find(expression);
        }

        public override Task<IReadOnlyCollection<IOperableTrigger>> AcquireNextTriggers(DateTimeOffset noLaterThan, int maxCount, TimeSpan timeWindow, CancellationToken cancellationToken)
        {
            return CallLockAction(LockType.Trigger, async (lockType) =>
            {
                // The base selects and marks the next triggers due by noLaterThan plus timeWindow,
                // at most maxCount of them, while the Trigger lock is held.
                IReadOnlyCollection<IOperableTrigger> result = await base.AcquireNextTriggers(noLaterThan, maxCount, timeWindow, cancellationToken);
                // The simple triggers among the acquired ones are persisted; other kinds are
                // returned without being mirrored.
                IEnumerable<SimpleTriggerImpl>? triggerImplList = result.OfType<SimpleTriggerImpl>();
                if ((triggerImplList != null) && triggerImplList.Any())
                {
                    foreach (var triggerImpl in triggerImplList)
                    {
                        // Each trigger is fetched again by key so the document matches what the
                        // base store holds after acquisition. Triggers that are no longer present
                        // are skipped.
                        IOperableTrigger? trigger = await base.RetrieveTrigger(triggerImpl.Key);
                        if (trigger != null)
                        {
                            StoreDocument<IOperableTrigger?>(
                                lockType,
                                trigger,
                                true
                                );
                        }
                    }
                }
                return result;
            });
        }

        /// <summary>
        /// This runs without CallLockAction, so no ThreadSafeLocker lock is taken here and
        /// exceptions are not wrapped into JobPersistenceException. The base fires the triggers and
        /// advances their schedules first. Every trigger still held in memory is then upserted so
        /// the stored document reflects its next fire time.
        /// </summary>
        public override async Task<IReadOnlyCollection<TriggerFiredResult>> TriggersFired(IReadOnlyCollection<IOperableTrigger> triggers, CancellationToken cancellationToken = default)
        {
            IReadOnlyCollection<TriggerFiredResult> result = await base.TriggersFired(triggers, cancellationToken);
            if ((triggers != null) && triggers.Any())
            {
                foreach (var trigger in triggers)
                {
                    IOperableTrigger? newtrigger = await base.RetrieveTrigger(trigger.Key);
                    if (newtrigger != null)
                    {
                        StoreDocument<IOperableTrigger>(LockType.Trigger, newtrigger, true);
                    }
                };
            }
            return result;
        }
    }
}
