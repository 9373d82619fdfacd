using System;
using System.Data.Common;

namespace QuaveRex.DataAccess.Sqlite
{
    public interface ISqliteContext : IDisposable
    {
        DbConnection Connection { get; }

        long GetLastInsertedId();
    }
}
