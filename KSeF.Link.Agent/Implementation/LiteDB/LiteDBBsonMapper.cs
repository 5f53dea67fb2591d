/*
 * Maps Quartz scheduling objects to and from LiteDB documents. Each Type value is stored as a
 * string made of its full name and its assembly name, and is turned back into a Type with
 * Type.GetType. Five Quartz types, picked by simple name, are created through the factories below.
 * All other types use the base constructor lookup, which is logged at debug level.
 */
using LiteDB;
using Microsoft.Extensions.Logging;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Triggers;
using System;
using KSeF.Link.Agent.Options;

namespace KSeF.Link.Agent.Implementation.LiteDB;

public class LiteDBBsonMapper : BsonMapper
{
    private readonly ILogger<ConfigureLiteDBOptions> _logger;

    public LiteDBBsonMapper(ILogger<ConfigureLiteDBOptions> logger)
        : base(null, null)
    {
        _logger = logger;

        // For typeof(string) the stored string is "System.String, System.Private.CoreLib".
        RegisterType<Type>(value => new BsonValue
        (
            $"{value!.FullName}, " +
            $"{value.Assembly.GetName().Name}"
        ),
        bson => Type.GetType
        (
            $"{bson.AsString}"
        )!);
    }

    #region Overriden of BsonMapper

    protected override CreateObject GetTypeCtor(EntityMapper mapper)
    {
        // Only the simple name is compared, so a type with one of these names in any namespace
        // gets the Quartz factory.
        return mapper.ForType.Name switch
        {
            "JobDetailImpl" => new CreateObject(CreateJobDetail),
            "JobKey" => new CreateObject(CreateJobKey),
            "JobDataMap" => new CreateObject(CreateJobDataMap),
            "SimpleTriggerImpl" => new CreateObject(CreateSimpleTrigger),
            "TriggerKey" => new CreateObject(CreateTriggerKey),
            _ => this.GetDefaultTypeCtor(mapper),
        };
    }

    #endregion Overriden of BsonMapper

    #region Private

    private object CreateJobDetail(BsonDocument _) => new JobDetailImpl();
    /// <summary>
    /// Each factory ignores the document it is given, and the two key types start with an empty
    /// name.
    /// </summary>
    private object CreateJobKey(BsonDocument _) => new JobKey(string.Empty);
    private object CreateJobDataMap(BsonDocument _) => new JobDataMap();
    private object CreateSimpleTrigger(BsonDocument _) => new SimpleTriggerImpl();
    private object CreateTriggerKey(BsonDocument _) => new TriggerKey(string.Empty);

    private CreateObject GetDefaultTypeCtor(EntityMapper mapper)
    {
        _logger.LogDebug("Default type constructor for " + mapper.ForType.Name);

        return base.GetTypeCtor(mapper);
    }

    #endregion Private
}
