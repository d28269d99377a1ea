using SQLite;

namespace PribeRix.DataAccess.SQLite.Connection
{
    /// <summary>
    /// SynotroSQLiteConnection returns one shared connection on every call.
    /// </summary>
    public interface ISynotroSQLiteCon
    {
        SQLiteAsyncConnection GetAsyncConnection();
    }
}
