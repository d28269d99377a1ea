using SQLite;

namespace PribeRix.DataAccess.SQLite.Connection
{
    public class SynotroSQLiteConnection : ISynotroSQLiteCon
    {
        private readonly string _dbPath;
        private readonly ISQLiteCipherKeySetter _sqLiteCipherKeySetter;

        /// <summary>
        /// Static, so every instance shares one connection, opened at the path of the first
        /// instance to ask for it.
        /// </summary>
        private static volatile SQLiteAsyncConnection
            _sqliteAsyncConnection;
        private static readonly object ConnectionLock = new object();

        public SynotroSQLiteConnection(ISQLiteDbFileLocator sqLiteDbFileLocator = null,
            ISQLiteCipherKeySetter sqLiteCipherKeySetter = null)
        {
            // A null locator falls back to the default file name "db.db3".
            if (sqLiteDbFileLocator == null)
                sqLiteDbFileLocator = new SQLiteDbFileLocator();

            if (sqLiteCipherKeySetter != null)
                _sqLiteCipherKeySetter = sqLiteCipherKeySetter;

            _dbPath = sqLiteDbFileLocator.FullPath;
        }

        #region ISynotroSQLiteCon

        /// <summary>
        /// Create opens or makes the file. FullMutex lets threads share the connection. false keeps
        /// DateTime as text rather than ticks. The key, when a setter is given, is the one its
        /// KeyType names. The lock makes concurrent first callers share one connection.
        /// </summary>
        public SQLiteAsyncConnection GetAsyncConnection()
        {
            lock (ConnectionLock)
                return _sqliteAsyncConnection ??
                    (_sqliteAsyncConnection = new SQLiteAsyncConnection(new SQLiteConnectionString(
                        _dbPath,
                        SQLiteOpenFlags.Create |
                        SQLiteOpenFlags.ReadWrite |
                        SQLiteOpenFlags.FullMutex,
                        false,
                        _sqLiteCipherKeySetter?.KeyType == SQLiteCipherKeyType.ByteKey ? (object)_sqLiteCipherKeySetter.ByteKey : _sqLiteCipherKeySetter?.PassPhraseKey)));
        }

        #endregion
    }
}
