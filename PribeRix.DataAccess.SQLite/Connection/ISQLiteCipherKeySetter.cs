/*
 * Describes one SQLite encryption key, either a passphrase or a byte array, with KeyType saying
 * which.
 */
namespace PribeRix.DataAccess.SQLite.Connection
{
    public interface ISQLiteCipherKeySetter
    {
        string PassPhraseKey { get; }
        byte[] ByteKey { get; }
        SQLiteCipherKeyType KeyType { get; }
    }

    public enum SQLiteCipherKeyType
    {
        PassphraseKey,
        ByteKey
    }
}
