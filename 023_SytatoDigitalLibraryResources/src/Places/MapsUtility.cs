using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// Internal maps utility functions.
    /// </summary>
    internal sealed class MapsUtility
    {
        /// <summary>
        /// Null in, null out, so absent text stays null rather than becoming an empty collection.
        /// </summary>
        public static ReadOnlyCollection<RichTextElement> LoadMapRichText(string strRichText)
        {
            if (strRichText == null)
                return null;

            return DigitalLibraryRichText.Serializer.ReadRichTextFromXml(strRichText);
        }
        
        /// <summary>
        /// Returns the title in the user's language if the resource supports it and has one,
        /// otherwise in the fallback language.
        /// </summary>
        public static string GetMapTitleRichText(IConnector conn, string strMapId, MapsResourceMetadata metadata)
        {
            using (var cmd = conn.CreateCommand(c_strSqlGetMapTitle))
            {
                var key = cmd.AddNamedParameter("Key");
                key.Value = strMapId;
                return MapsUtility.GetBestMatchingForCurrentLanguage<string>(cmd, "UserLanguage", metadata);
            }
        }

        /// <summary>
        /// Reads at most one text per map and language.
        /// </summary>
        private const String c_strSqlGetMapTitle = @"
			select LanguageRichText.RichText from LanguageRichText
				inner join Maps
				on LanguageRichText.TitledMapId = Maps.Id and Maps.Key = @Key
				where Language = @UserLanguage limit 1;";

        /// <summary>
        /// This performs a query (cmd) that takes one query parameter (strLanguageParameter) which
        /// expects a user language as the value.
        /// The primary language is choosen, and if a single result is not returned and there is more
        /// than one possible language to try, it will do a fallback.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cmd"></param>
        /// <param name="strLanguageParameter"></param>
        /// <returns></returns>
        private static T GetBestMatchingForCurrentLanguage<T>(IDbCommand cmd, String strLanguageParameter, MapsResourceMetadata metadata)
            where T : class
        {
            if (cmd == null) throw new ArgumentNullException("cmd");
            // A null parameter name is let through. Only an empty one is rejected.
            if (strLanguageParameter != null && strLanguageParameter.Length == 0)
                throw new ArgumentException("strLanguageParameter must not be empty.", strLanguageParameter);

            if (metadata == null) throw new ArgumentNullException("metadata");

            T value;
            // Only the language part of the current culture is compared with the supported set.
            var strLanguage = Culture.Current.LanguageName.Language;
            if (metadata.SupportedUserLanguages.Contains(strLanguage))
            {
                var language = cmd.AddNamedParameter(strLanguageParameter);
                language.Value = strLanguage;

                // A null result triggers exactly one retry with the fallback language. The same
                // parameter object is reused, so only its value changes between the two
                // executions.
                value = cmd.ExecuteScalar().CastValue<T>();
                // If is null.
                if (value == null)
                {
                    language.Value = metadata.FallbackLanguage;
                    value = cmd.ExecuteScalar().CastValue<T>();
                }
            }
            // No point in trying the current language if the resource doesn't support it.
            else
            {
                var fallbackLanguage = cmd.AddNamedParameter(strLanguageParameter);
                fallbackLanguage.Value = metadata.FallbackLanguage;
                value = cmd.ExecuteScalar().CastValue<T>();
            }
            // May still be null if the fallback language has no row either.
            return value;
        }

    }
}
