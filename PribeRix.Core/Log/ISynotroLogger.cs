/*
 * Logging contract with error, warning and info levels, whose caller overloads let an
 * implementation record where an entry came from.
 */
using System;

namespace PribeRix.Core.Log
{
    public interface ISynotroLogger
    {
        void Error(string message, Exception exception);

        void Error(string message, Exception exception, string caller);

        void Warning(string message);

        void Warning(string message, string caller);

        void Info(string message);
    }
}
