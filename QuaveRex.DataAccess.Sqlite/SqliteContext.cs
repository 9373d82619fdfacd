/*
 * Holds one SQLite connection to the database file in the user profile. The connection is opened
 * in the constructor and closed and disposed by Dispose. Repositories share it through the
 * Connection property.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.FileAccess;
    using System.Data.Common;
    using System.Data.SQLite;

    internal class SqliteContext : ISqliteContext
    {
        public DbConnection Connection { get; private set; }

        internal SqliteContext(IFileManager fileManager, bool isReadOnly)
        {
            var databaseLocation = fileManager.GetFilePath(FileStorage.UserProfile, "andromeda.db");
            // The password is recomputed from machine data on every open and must match the one
            // set when the file was created.
            var password = new PasswordProvider().Provide();
            OpenConnection(databaseLocation, password, isReadOnly);
        }

        public long GetLastInsertedId()
        {
            return ((SQLiteConnection)Connection).LastInsertRowId;
        }

        public void Dispose()
        {
            CloseConnection();
        }

        private void OpenConnection(string databaseLocation, string password, bool isReadOnly)
        {
            // Both strings enable foreign keys, pooling, UTF-16 and UTC dates. The read-only one
            // adds Read Only, so writes fail on this connection.
            Connection = new SQLiteConnection(string.Format(
                isReadOnly
                    ? "Data Source={0};Version=3;Pooling=True;UseUTF16Encoding=True;DateTimeKind=Utc;Password={1};foreign keys=true;Read Only=True;"
                    : "Data Source={0};Version=3;Pooling=True;UseUTF16Encoding=True;DateTimeKind=Utc;Password={1};foreign keys=true;",
                    databaseLocation, password));
            Connection.Open();
        }

        private void CloseConnection()
        {
            Connection.Close();
            Connection.Dispose();
        }
    }
}
