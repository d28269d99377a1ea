/*
 * Gives a database file's name, its directory and its full path.
 */
namespace PribeRix.DataAccess.FileLocator
{
    public interface IDbFileLocator
    {
        string DbFileName { get; }
        string DirectoryPath { get; }
        string FullPath { get; }
    }
}
