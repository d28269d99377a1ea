/*
 * Implements ISynotroLogger over App Center. Errors become tracked error reports that carry the
 * message and caller as properties, while warnings and info go to AppCenterLog under a tag.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using PribeRix.Core.Log;

namespace BrisaTec.Core.Logger
{
    /// <summary>
    /// Sends errors to App Center's crash reports and the rest to its log.
    /// </summary>
    public class AppCenterLogger : ISynotroLogger
    {
        public void Error(string message, Exception exception) => Error(message, exception, null);

        /// <summary>
        /// With no exception given, a new Exception carrying the message is tracked, so a report is
        /// still sent.
        /// </summary>
        public void Error(string message, Exception exception, string caller)
            => Crashes.TrackError(exception ?? new Exception(message), new Dictionary<string, string> { { "message", message }, { "caller", caller } });

        public void Warning(string message) => Warning(message, null);

        /// <summary>
        /// The caller becomes the log tag, and without a caller the class name is used.
        /// </summary>
        public void Warning(string message, string caller) => AppCenterLog.Warn(caller ?? nameof(AppCenterLogger), message);

        public void Info(string message) => AppCenterLog.Info(nameof(AppCenterLogger), message);
    }
}
