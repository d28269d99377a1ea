// Stand-in for Microsoft.AppCenter (crash and analytics service): nothing is sent anywhere; what it
// is asked to track is written to standard error, and it holds no stored crash report to confirm.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        None
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        /// <summary>
        /// Empty body: the secret and services are ignored, whereas the real SDK starts the listed
        /// services with that secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }

        internal static void Log(LogLevel level, string message)
        {
            if (level >= LogLevel)
                Console.Error.WriteLine($"AppCenter {level}: {message}");
        }
    }

    public static class AppCenterLog
    {
        public static void Info(string tag, string message) => AppCenter.Log(LogLevel.Info, $"{tag}: {message}");

        public static void Warn(string tag, string message) => AppCenter.Log(LogLevel.Warn, $"{tag}: {message}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public class ErrorReport
    {
        public string Id { get; set; }
        public override string ToString() => $"ErrorReport {Id}";
    }

    public class SendingErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
    }

    public class SentErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
        public Exception Exception { get; set; }
    }

    public static class Crashes
    {
        /// <summary>
        /// Nothing here reads this callback or raises the events below; the real SDK consults it
        /// before sending crash reports and raises them as it sends.
        /// </summary>
        public static Func<bool> ShouldAwaitUserConfirmation { get; set; }
        public static event EventHandler<SendingErrorReportEventArgs> SendingErrorReport;
        public static event EventHandler<SentErrorReportEventArgs> SentErrorReport;
        public static event EventHandler<FailedToSendErrorReportEventArgs> FailedToSendErrorReport;

        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
            => AppCenter.Log(LogLevel.Error, $"{exception} {string.Join(", ", properties ?? new Dictionary<string, string>())}");
    }
}
