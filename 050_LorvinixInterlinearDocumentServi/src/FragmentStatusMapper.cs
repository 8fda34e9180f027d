/*
 * Translates in both directions between FragmentStatus values and the strings "notStarted",
 * "inProgress", "complete" and "approved". One string-keyed table drives the lookups, and a
 * reverse table is built from it during type initialization. Lookups are case-sensitive, so
 * "Complete" is rejected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public static class FragmentStatusMapper
    {
        /// <summary>
        /// Null and empty input each get their own exception, and any other unmapped string, such
        /// as "done", throws ArgumentException.
        /// </summary>
        public static FragmentStatus Map(string status)
        {
            if (status == null)
                throw new ArgumentNullException("status");
            if (status.Length == 0)
                throw new ArgumentException("status must not be empty", "status");

            FragmentStatus result;
            if (!s_mappings.TryGetValue(status, out result))
                throw new ArgumentException("status is not a valid value", "status");

            return result;
        }

        public static string Map(FragmentStatus status)
        {
            string result;
            // A FragmentStatus value outside the four mapped ones, for example an integer cast to
            // the enum, throws.
            if (!s_reverseMappings.TryGetValue(status, out result))
                throw new ArgumentException("status is not a valid value", "status");

            return result;
        }

        /// <summary>
        /// Accepts the same strings as Map(string) but returns false where that method would throw.
        /// </summary>
        public static bool IsValidFragmentStatus(string status)
        {
            return status != null && s_mappings.ContainsKey(status);
        }

        private static readonly ReadOnlyDictionary<string, FragmentStatus> s_mappings =
            new Dictionary<string, FragmentStatus> {
                { "notStarted", FragmentStatus.NotStarted },
                { "inProgress", FragmentStatus.InProgress },
                { "complete", FragmentStatus.Complete },
                { "approved", FragmentStatus.Approved }
            }.AsReadOnly();

        /// <summary>
        /// Built from s_mappings, so it must stay declared after it, because static field
        /// initializers run in textual order. ToDictionary would throw if two strings ever mapped
        /// to the same status.
        /// </summary>
        private static readonly ReadOnlyDictionary<FragmentStatus, string> s_reverseMappings =
            s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
    }
}
