/*
 * Brings the schema up to the newest embedded SQL script. Scripts are embedded resources under the
 * Database prefix whose names start with a version number. The version stored in the Version table
 * decides which scripts still run. They all run in one serializable transaction that ends by
 * storing the new version.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.FileAccess;
    using Dapper;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;

    internal class SqliteMigrator
    {
        private const string ScriptPath = "QuaveRex.DataAccess.Sqlite.Database.";
        private const string ScriptExtension = ".sql";

        public void Migrate(IFileManager fileManager)
        {
            using (var context = new SqliteContext(fileManager, false))
            {
                var scripts = GetScripts();
                var currentVersion = GetCurrentVersion(context);
                // Sorting is by resource name text, so Last is the highest version only when
                // version prefixes have equal width, such as 002 before 010. With no scripts, Last
                // throws.
                var targetVersion = scripts.Last().Version;
                if (currentVersion < targetVersion)
                {
                    ExecuteScripts(context, scripts, currentVersion, targetVersion);
                }
            }
        }

        private IList<Script> GetScripts()
        {
            var result = Assembly.GetExecutingAssembly().GetManifestResourceNames()
                .Where(s => s.StartsWith(ScriptPath))
                .Where(s => s.EndsWith(ScriptExtension))
                .OrderBy(s => s)
                .Select(s => new Script { Path = s })
                .ToList();

            foreach (var script in result)
            {
                var startPosition = ScriptPath.Length;
                // Example: for the prefix plus 003_AddUser.sql, the name 003_AddUser remains. Its
                // first underscore part is 003, so the version is 3.
                var scriptLength = script.Path.Length - ScriptPath.Length - ScriptExtension.Length;
                var fileName = script.Path.Substring(startPosition, scriptLength);
                var fileNameParts = fileName.Split('_');
                script.Version = long.Parse(fileNameParts[0]);
            }

            return result;
        }

        private long GetCurrentVersion(SqliteContext context)
        {
            var versionTableExists = context.Connection.ExecuteScalar<int>(@"
                select 1
                from sqlite_master
                where type='table' AND name='Version';") != 0;

            if (!versionTableExists)
            {
                // Minus one makes every script, version 0 included, count as newer on a database
                // without a Version table.
                return -1;
            }

            return context.Connection.ExecuteScalar<long>(@"
                select [Version]
                from [Version]");
        }

        private void ExecuteScripts(SqliteContext context, IList<Script> scripts, long currentVersion, long targetVersion)
        {
            using (var transaction = context.Connection.BeginTransaction(IsolationLevel.Serializable))
            {
                // Scripts above the stored version, up to the target, run in resource name order.
                // For example, with stored version 2 and scripts 1 to 4, scripts 3 and 4 run.
                scripts = scripts
                    .Where(s => s.Version > currentVersion)
                    .Where(s => s.Version <= targetVersion)
                    .ToList();

                var migrationAssembly = Assembly.GetExecutingAssembly();
                foreach (var script in scripts)
                {
                    using (var stream = migrationAssembly.GetManifestResourceStream(script.Path))
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        var scriptContent = reader.ReadToEnd();
                        context.Connection.Execute(scriptContent);
                    }
                }

                // An update changes existing rows only, so the Version table needs its row;
                // otherwise the stored version stays as it was.
                context.Connection.Execute(@"
                    update [Version]
                    set [Version] = @Version", new { Version = targetVersion }, transaction);

                transaction.Commit();
            }
        }

        private class Script
        {
            public long Version { get; set; }
            public string Path { get; set; }
        }
    }
}
