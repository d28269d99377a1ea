using System;
using System.IO;

namespace PribeRix.DataAccess.FileLocator
{
    /// <summary>
    /// Places the database file in the given folder, or in the app's data folder when none is given.
    /// </summary>
    public class DbFileLocator : IDbFileLocator
    {
        public DbFileLocator(string dbFileName, string path)
        {
            DbFileName = dbFileName;
            DirectoryPath = path ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(DirectoryPath);
        }

        public string DbFileName { get; }
        public string DirectoryPath { get; }
        public string FullPath => Path.Combine(DirectoryPath, DbFileName);
    }
}
