/*
 * Holds app-wide mutable state in static fields: one user object and two flags that any code can
 * read or overwrite at any time.
 */
using Bd = BrisaTec.Model;
using System;

namespace BrisaTec.Core.Common
{
    public static class CustomConstant
    {
        public static Bd.User User;
        public static Boolean MustPopulateData;
        public static Boolean ByLegalDeposit;
    }
}
