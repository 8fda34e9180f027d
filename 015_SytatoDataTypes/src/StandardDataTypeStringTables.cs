/*
 * Loads a culture's string table from a protobuf-serialized data file on first request and caches
 * it in a shared dictionary for later calls. The lookup, the file read and the insert all happen
 * under one lock, so concurrent callers for the same culture share one loaded table.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using ProtoBuf;

using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes
{
    internal static class StandardDataTypeStringTables
    {
        /// <summary>
        /// Keys compare case-insensitively, so "EN-us" and "en-US" share one entry, matching the
        /// lowercased file name.
        /// </summary>
        private static readonly Dictionary<string, StringTable> s_stringTables = new Dictionary<string, StringTable>( StringComparer.OrdinalIgnoreCase );

        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The GetDataTypeInfoStream gets the stream from another source, it's not our resource to dispose" )]
        public static StringTable GetStringTable( string culture )
        {
            // Null is treated like the empty string: both select the default file and share its
            // cache entry.
            culture = culture ?? ""; // Make sure we have a valid value

            StringTable tbl;
            // The lock is held across the file read so two threads cannot both miss and then both
            // Add the same key, which would throw.
            lock( s_stringTables )
            {
                if( !s_stringTables.TryGetValue( culture, out tbl ) )
                {
                    string strStringsFile;
                    if( culture.Length == 0 )
                    {
                        strStringsFile = "strings.pb"; // Use the default culture
                    }
                    else
                    {
                        // For example, "en-US" becomes "strings-en-us.pb".
                        strStringsFile = StringUtility.FormatInvariant( "strings-{0}.pb", culture.ToLowerInvariant() );
                    }

                    using( var s = DataTypeManager.Instance.GetDataTypeInfoStream( strStringsFile ) )
                    {
                        tbl = global::ProtoBuf.Serializer.Deserialize<StringTable>( s );
                    }
                    // This is reached only after deserialization succeeds; if either step throws,
                    // nothing is cached and a later call tries again.
                    s_stringTables.Add( culture, tbl );
                }
            }
            return tbl;
        }
    }
}
