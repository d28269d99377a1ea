using System;
using System.IO;
using PribeRix.Core.Log;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrisaTec.Tests
{
    /// <summary>
    /// The one database folder of this test process (the SQLite connection is opened once per process),
    /// also used as the app's data folder.
    /// </summary>
    public static class TestDb
    {
        public static readonly string Folder = Directory.CreateTempSubdirectory("brisatec-tests").FullName;

        static TestDb() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
    }

    public class TestLogger : ISynotroLogger
    {
        public void Error(string message, Exception exception) { }
        public void Error(string message, Exception exception, string caller) { }
        public void Warning(string message) { }
        public void Warning(string message, string caller) { }
        public void Info(string message) { }
    }
}
