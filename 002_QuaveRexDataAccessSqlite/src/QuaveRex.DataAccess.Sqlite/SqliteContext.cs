using System;
using System.Data.Common;
using System.Data.SQLite;
using QuaveRex.DataAccess.Sqlite.Key;
using QuaveRex.Infrastructure.DataAccess;
using Dapper;

namespace QuaveRex.DataAccess.Sqlite
{
    public interface ISqliteContext : IDisposable
    {
        DbConnection Connection { get; }

        long GetLastInsertedId();
    }

    internal static class SqliteConsts
    {
        public const string DatabaseFileLocation = "andromeda.db";

        public const string ConnectionString = "Data Source={0};Version=3;Pooling=True;UseUTF16Encoding=True;DateTimeKind=Utc;Password={1};foreign keys=true;";

        public const string ReadOnlyConnectionString = "Data Source={0};Version=3;Pooling=True;UseUTF16Encoding=True;DateTimeKind=Utc;Password={1};foreign keys=true;Read Only=True;";

        public const string WalModeCommandString = "PRAGMA journal_mode=WAL";
    }
}
