using System;
using Sytato.Utility.Logging;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Sytato.Utility.SQLite
{
    public static class SQLiteUtility
    {
        private static bool s_profileSlowQueries;

        /// <summary>
        /// This property is write-only, so callers can set it but never read it back.
        /// </summary>
        public static bool UseWriteAheadLogging
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        private static Logger s_log;
        private static readonly Func<object, string> s_retrieveSql;

        /// <summary>
        /// The logger is created on first use. If threads race on first access, the factory may run
        /// more than once, but only one Logger is stored and every caller gets that one.
        /// </summary>
        private static Logger Log
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                LazyInitializer.EnsureInitialized(ref SQLiteUtility.s_log,
                    () =>
                        new Logger(typeof(SQLiteUtility)));
        }

        private static Action<string, Func<object, string>, object, TimeSpan> s_profileCallback;
    }
}
