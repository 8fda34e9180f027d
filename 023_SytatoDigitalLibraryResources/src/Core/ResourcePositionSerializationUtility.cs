using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// Contains convenience methods for serializing, and deserializing a position.
    /// </summary>
    [CLSCompliant(false)]
    public static class ResourcePositionSerializationUtility
    {
        /// <summary>
        /// These key names make up the saved text format; renaming one leaves positions that were
        /// already saved unreadable under the new name.
        /// </summary>
        private const string c_resourceIdKey = "Resource";
        private const string c_resourceVersionKey = "Version";
        private const string c_articleKey = "Article";
        private const string c_offsetKey = "Offset";
        private const string c_articleLengthKey = "ArticleLength";
        private const string c_offsetInContextKey = "OffsetInContext";
        private const string c_contextKey = "Context";
        private const string c_persistSaveFailureKey = "PersistSaveFailure";
        private const string c_offsetOffsetKey = "OffsetOffset";
        private const string c_startArticleKey = "Start_Article";
        private const string c_startOffsetKey = "Start_Offset";

        /// <summary>
        /// Attempts to read a serialized position.
        /// </summary>
        /// <param name="savedPosition">The saved position.</param>
        /// <param name="resourceId">On a successful result, this will contain the Resource ID corresponding to the saved position.  On an unsuccessful result, this will be <c>null</c>.</param>
        /// <param name="version">On a successful result, this will contain the version corresponding to the saved position.  On an unsuccessful result, this will be <c>null</c>.</param>
        /// <param name="article">On a successful result, this will contain the position's article.  On an unsuccessful result, this will be <c>null</c>.</param>
        /// <param name="offset">On a successful result, this will contain the position's offset.  On an unsuccessful result, this will be invalid.</param>
        /// <returns><c>true</c> if every component of the saved position was read; <c>false</c> otherwise.</returns>
        public static bool TryReadSerializedPosition([CanBeNull] string savedPosition, [CanBeNull] out string resourceId, [CanBeNull] out string version, [CanBeNull] out string article, out uint offset)
        {
            var positionData = SerializedPositionData.ReadFromString(savedPosition);
            // A non-short-circuit & is used so that every out parameter is assigned and all four
            // reads run, even after one of them fails. The result is true only if all four keys
            // are present and the offset parses.
            return positionData.ReadResourceId(out resourceId) &
                    positionData.ReadVersion(out version) &
                    positionData.ReadArticle(out article) &
                    positionData.ReadOffset(out offset);
        }

        /// <summary>
        /// Reads position data from a serialized position.
        /// </summary>
        /// <param name="savedPosition">The saved position.</param>
        /// <returns>A <see cref="SerializedPositionData"/> object on which further calls may be made to retrieve specific derivatives from the saved position.</returns>
        [NotNull]
        public static SerializedPositionData ReadSerializedPositionData([CanBeNull] string savedPosition)
        {
            return SerializedPositionData.ReadFromString(savedPosition);
        }

        /// <summary>
        /// Serializes a resource position into a string.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="article">The article.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="context">The context data.</param>
        /// <returns>A <see cref="string"/> that uniquely identifies a position in a resource.</returns>
        [NotNull]
        public static string SerializeResourcePosition([NotNull] Resource resource, [NotNull] string article, uint offset, [CanBeNull] DurablePositionContextData context)
        {
            // Resource ID and version are added after the article, offset and context keys;
            // SerializePositionData leaves them out, and ReadResourceId and ReadVersion then
            // return false.
            var builder = DoSerializePositionData(article, offset, context);

            builder.Add(c_resourceIdKey, resource.ResourceId);
            builder.Add(c_resourceVersionKey, resource.Version);

            return builder.ToParametersDictionary().ToString();
        }

        /// <summary>
        /// Serializes an article + offset + optional context into a <see cref="string"/> representation.
        /// </summary>
        /// <param name="article">The article.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="context">The context.</param>
        /// <returns>A <see cref="string"/> containing the serialized data.</returns>
        [NotNull]
        public static string SerializePositionData([NotNull] string article, uint offset, [CanBeNull] DurablePositionContextData context)
        {
            var builder = DoSerializePositionData(article, offset, context);
            return builder.ToParametersDictionary().ToString();
        }

        [NotNull]
        private static ParametersDictionaryBuilder DoSerializePositionData([NotNull] string article, uint offset, [CanBeNull] DurablePositionContextData durableContext)
        {
            // The offset is written with the invariant culture, so for example 1234 is always
            // stored as "1234", with no group separators, whatever the current culture.
            var builder = new ParametersDictionaryBuilder
            {
                { c_articleKey, article },
                { c_offsetKey, ToString(offset) },
            };
            if (durableContext != null)
            {
                builder.Add(c_articleLengthKey, ToString(durableContext.ArticleLength));
                builder.Add(c_offsetInContextKey, ToString(durableContext.OffsetInContext));
                builder.Add(c_contextKey, durableContext.Context);
            }
            else
            {
                // Without context the PersistSaveFailure flag is written in its place;
                // ReadPersistSaveFailure detects this, and ReadDurablePositionContext returns
                // false because the Context key is missing.
                builder.Add(c_persistSaveFailureKey, "true");
            }
            return builder;
        }

        private static string ToString(uint value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static uint ToUInt32(string value)
        {
            // Parses with the invariant culture, mirroring ToString. Malformed or negative text,
            // or a value above uint.MaxValue, such as "4294967296", makes uint.Parse throw;
            // whether that reaches the caller depends on TryGetValueWithConversion.
            return uint.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An object which is derived from a library position that contains the state of the position
        /// and methods to retrieve specific components of that position (e.g. article, offset and context).
        /// </summary>
        public sealed class SerializedPositionData
        {
            private readonly ParametersDictionary m_data;

            [NotNull]
            internal static SerializedPositionData ReadFromString([CanBeNull] string serializedPositionData)
            {
                // A null or empty string still produces an instance; every Read method on it then
                // returns false.
                var dictionary = new ParametersDictionary(serializedPositionData);
                return new SerializedPositionData(dictionary);
            }

            private SerializedPositionData([NotNull] ParametersDictionary data)
            {
                m_data = data;
            }

            /// <summary>
            /// Attempts to get the resource ID.
            /// </summary>
            /// <param name="resourceId">The resource ID of the position, or <c>null</c> if this call returns <c>false</c>.</param>
            /// <returns><c>true</c> if the resource ID was retrieved successfully; <c>false</c> otherwise.  If the method fails, the "out" value will be populated with <c>null</c>.</returns>
            public bool ReadResourceId([CanBeNull] out string resourceId)
            {
                return m_data.TryGetValue(c_resourceIdKey, out resourceId);
            }

            /// <summary>
            /// Attempts to get the version.
            /// </summary>
            /// <param name="version">The version of the resource, or <c>null</c> if this call returns <c>false</c>.</param>
            /// <returns><c>true</c> if the version was read from the serialized data; <c>false</c> otherwise.  If the method fails, the "out" value will be populated with <c>null</c>.</returns>
            public bool ReadVersion([CanBeNull] out string version)
            {
                return m_data.TryGetValue(c_resourceVersionKey, out version);
            }

            /// <summary>
            /// Attempts to get the article.
            /// </summary>
            /// <param name="article">The article the position is currently pointing to.</param>
            /// <returns><c>true</c> if the article was retrieved from the position; <c>false</c> otherwise.  If the method fails, the "out" value will be populated with <c>null</c>.</returns>
            public bool ReadArticle([CanBeNull] out string article)
            {
                return m_data.TryGetValue(c_articleKey, out article);
            }

            /// <summary>
            /// Attempts to get the byte offset in the article referenced by this position.
            /// </summary>
            /// <param name="offset">The byte offset in the article referenced by this position.</param>
            /// <returns><c>true</c> if the offset was read from this position; <c>false</c> otherwise.  If the method fails, the "out" value will be invalid for use.</returns>
            public bool ReadOffset(out uint offset)
            {
                return m_data.TryGetValueWithConversion(c_offsetKey, out offset, ToUInt32);
            }

            /// <summary>
            /// Attempts to get the 'OffsetOffset' value of this position.
            /// </summary>
            /// <param name="offsetOffset">The 'OffsetOffset' value in the position.</param>
            /// <returns><c>true</c> if the offset offset was read from this position; <c>false</c> otherwise.  If the method fails, the "out" value will be invalid for use.</returns>
            public bool ReadOffsetOffset(out uint offsetOffset)
            {
                return m_data.TryGetValueWithConversion(c_offsetOffsetKey, out offsetOffset, ToUInt32);
            }

            /// <summary>
            /// Attempts to get the 'Start_Article' value of this position.
            /// </summary>
            /// <param name="startArticle">The 'Start_Article' value in the position.</param>
            /// <returns><see langword="true"/> if the value was read successfully, <see langword="false"/> otherwise.  If the method fails, the "out" value will be invalid for use.</returns>
            public bool ReadStartArticle(out uint startArticle)
            {
                return m_data.TryGetValueWithConversion(c_startArticleKey, out startArticle, ToUInt32);
            }

            /// <summary>
            /// Attempts to get the 'Start_Offset' value of this position.
            /// </summary>
            /// <param name="startOffset">The 'Start_Offset' value in the position.</param>
            /// <returns><c>true</c> if the Start_Offset was read successfully; <c>false</c> otherwise.  If the method fails, the "out" value will be invalid for use.</returns>
            public bool ReadStartOffset(out uint startOffset)
            {
                return m_data.TryGetValueWithConversion(c_startOffsetKey, out startOffset, ToUInt32);
            }

            /// <summary>
            /// Attempts to determine the if a PersistSaveFailure was detected.
            /// The property is present if the position was unable to obtain context.
            /// </summary>
            /// <param name="persistSaveFailure">On a successful return, will contain the recorded persist save failure value.</param>
            /// <returns><c>true</c> if the presence of a PersistSaveFailure was determined, <c>false</c> otherwise.</returns>
            public bool ReadPersistSaveFailure([CanBeNull] out string persistSaveFailure)
            {
                return m_data.TryGetValue(c_persistSaveFailureKey, out persistSaveFailure);
            }

            /// <summary>
            /// Attempts to read the durable position context.
            /// </summary>
            /// <param name="durableContext">The durable context data contained by the saved position.</param>
            /// <returns><c>true</c> if the context was read successfully; <c>false</c> otherwise.  If the method fails, the "out" value will be populated with <c>null</c>.</returns>
            public bool ReadDurablePositionContext([CanBeNull] out DurablePositionContextData durableContext)
            {
                string contextString;

                // All three keys must be present and both numbers must parse. A partial set, for
                // instance Context without ArticleLength, yields null and false rather than a
                // context only partly filled in.
                if (m_data.TryGetValue(c_contextKey, out contextString)
                    && m_data.TryGetValueWithConversion(c_offsetInContextKey, out uint offsetInContext, ToUInt32)
                    && m_data.TryGetValueWithConversion(c_articleLengthKey, out uint articleLength, ToUInt32))
                {
                    durableContext = new DurablePositionContextData(contextString, offsetInContext, articleLength);
                    return true;
                }

                durableContext = null;
                return false;
            }
        }
    }
}
