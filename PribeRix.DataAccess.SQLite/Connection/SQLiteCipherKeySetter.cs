/*
 * Holds one SQLite cipher key, either a passphrase or a byte array, and records its kind in
 * KeyType so a connection knows which property to read. An extension method can register the
 * instance in Synotro.IoC.
 */
using PribeRix.Core;

namespace PribeRix.DataAccess.SQLite.Connection
{
    public static class ISQLCipherKeySetterExtension
    {
        /// <summary>
        /// Registers this instance as the single ISQLiteCipherKeySetter in Synotro.IoC.
        /// </summary>
        public static void RegisterToSynotroIoC(this SQLiteCipherKeySetter sqlCipherKeySetter)
        {
            Synotro.IoC.RegisterSingleton<ISQLiteCipherKeySetter>(sqlCipherKeySetter);
        }
    }

    public class SQLiteCipherKeySetter : ISQLiteCipherKeySetter
    {
        public SQLiteCipherKeySetter(string passphraseKey)
        {
            // Only the passphrase is set here and ByteKey stays null, so readers must check
            // KeyType before using either key.
            PassPhraseKey = passphraseKey;
            KeyType = SQLiteCipherKeyType.PassphraseKey;
        }

        public SQLiteCipherKeySetter(byte[] byteKey)
        {
            // PassPhraseKey likewise stays null when a byte key is given.
            ByteKey = byteKey;
            KeyType = SQLiteCipherKeyType.ByteKey;
        }

        #region Implementation of ISQLiteCipherKeySetter

        public string PassPhraseKey { get; }
        public byte[] ByteKey { get; }
        public SQLiteCipherKeyType KeyType { get; }

        #endregion
    }
}
