using PribeRix.DataAccess.FileLocator;

namespace PribeRix.DataAccess.SQLite.Connection
{
    /// <summary>
    /// Locates the SQLite database file.
    /// </summary>
    public interface ISQLiteDbFileLocator : IDbFileLocator
    {
    }
}
