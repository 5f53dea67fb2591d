/*
 * Optional LiteDB database, connection string and mapper, filled in by options configuration.
 */
namespace KSeF.Link.Agent.Models.Options;

public class LiteDBOptions
{
    public global::LiteDB.LiteDatabase? Database { get; set; }

    public global::LiteDB.ConnectionString? Connection { get; set; }

    public global::LiteDB.BsonMapper? Mapper { get; set; }
}
