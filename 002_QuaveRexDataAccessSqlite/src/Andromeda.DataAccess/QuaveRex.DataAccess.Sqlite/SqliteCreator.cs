namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.FileAccess;
    using Dapper;
    using System.Data.SQLite;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    internal class SqliteCreator
    {
        public void Create(IFileManager fileManager)
        {
            var databaseLocation = fileManager.GetFilePath(FileStorage.User, "andromeda.db");
            var databaseFileExists = fileManager.CheckIfExists(FileStorage.User, "andromeda.db");
            var password = new PasswordProvider().Provide();

            if (!databaseFileExists)
            {
                CreateDatabase(databaseLocation);
            }

            var context = new SqliteContext(fileManager, false);

            try
            {
                if (!databaseFileExists) // we can only set password as the first action on database
                {
                    SetPassword(context, password);
                }

                context.Connection.Execute("select 1 from sqlite_master");
                context.Connection.Execute("PRAGMA journal_mode=WAL");
                context.Dispose();
            }
            catch (SQLiteException exception)
            {
                context.Dispose();
                DeleteDatabaseFileIfInvalid(exception, fileManager);
                throw;
            }
        }

        private void CreateDatabase(string filePath)
        {
            SQLiteConnection.CreateFile(filePath);

            FileSecurity fileSecurity = File.GetAccessControl(filePath);
            fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(filePath, fileSecurity);
        }

        private void SetPassword(SqliteContext context, string password)
        {
            ((SQLiteConnection)context.Connection).ChangePassword(password);
        }

        private void DeleteDatabaseFileIfInvalid(SQLiteException exception, IFileManager fileManager)
        {
            if (exception.ErrorCode == 26) // file is not a database
            {
                fileManager.DeleteFile(FileStorage.User, "andromeda.db");
            }
        }
    }
}
