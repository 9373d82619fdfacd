/*
 * Prepares the database file before first use. It creates the file when missing, sets the password
 * on a fresh file, checks that the file can be read and switches it to WAL journaling. A file that
 * fails the read check as not a database is deleted and the exception is rethrown, so the next
 * start creates a new file.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.FileAccess;
    using Dapper;
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    internal class SqliteCreator
    {
        public void Create(IFileManager fileManager)
        {
            var databaseLocation = fileManager.GetFilePath(FileStorage.UserProfile, "andromeda.db");
            var databaseFileExists = fileManager.CheckIfExists(FileStorage.UserProfile, "andromeda.db");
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

                // This first read fails with NotADb when the password does not match or the file
                // is not a database; the catch below turns that into a deletion.
                context.Connection.Execute("select 1 from sqlite_master");
                // WAL mode is stored in the file itself, so setting it once here applies to later
                // connections.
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

            if (OperatingSystem.IsWindows())
            {
                // On Windows the built-in Users group gets full control, so every local account
                // can open the file.
                var fileInfo = new FileInfo(filePath);
                FileSecurity fileSecurity = fileInfo.GetAccessControl();
                fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
                fileInfo.SetAccessControl(fileSecurity);
            }
        }

        private void SetPassword(SqliteContext context, string password)
        {
            ((SQLiteConnection)context.Connection).ChangePassword(password);
        }

        private void DeleteDatabaseFileIfInvalid(SQLiteException exception, IFileManager fileManager)
        {
            if (exception.ResultCode == SQLiteErrorCode.NotADb)
            {
                fileManager.DeleteFile(FileStorage.UserProfile, "andromeda.db");
            }
        }
    }
}
