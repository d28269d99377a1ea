/*
 * Finds the SQLite database file by passing its name, db.db3 by default, and an optional path to
 * DbFileLocator.
 */
using PribeRix.DataAccess.FileLocator;

namespace PribeRix.DataAccess.SQLite.Connection
{
    public class SQLiteDbFileLocator : DbFileLocator,ISQLiteDbFileLocator
    {
        public SQLiteDbFileLocator(string dbFileName = "db.db3", string path = null) : base(dbFileName, path)
        {
        }
    }
}
