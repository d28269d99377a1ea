/*
 * Adds a DateTime extension that formats dates as two-digit day, two-digit month and four-digit
 * year joined by dashes, e.g. day 5 of month 3 gives 05-03 followed by the year.
 */
using System;

namespace BrisaTec.Core.Common
{
    public static class ExtensionMethods
    {
        public static string ToBrisaTecDateString(this DateTime date)
        {
            return date.ToString("dd-MM-yyyy");
        }
    }
}
