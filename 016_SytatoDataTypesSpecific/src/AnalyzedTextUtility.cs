/*
 * Holds the shared logic for analyzed-text references, each identified by an analysis name, a
 * language, a text and a homograph. It converts these four values to and from three forms: a
 * dotted string built by GetStringData and read by LoadFromStringData, length-prefixed bytes
 * written by SaveToBytes and read by LoadFromBytes, and a slash-separated rendering produced by
 * Render and read by the Parse overloads. It also builds sort keys and hash codes. The readers
 * check the analysis with IsValidAnalysis and the language with TryGetLanguage, and restore the
 * text through LoadText.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
   public static class AnalyzedTextUtility
   {
      /// <summary>
      /// Hashes each of the four values and combines them with HashCodeUtility.CombineHashCodes.
      /// Every string must be non-null, because GetHashCode is called on each one.
      /// </summary>
      internal static Int32 GetHashCode(String analysis, LanguageName language, String text, String homograph)
      {
         return HashCodeUtility.CombineHashCodes(analysis.GetHashCode(), language.GetHashCode(), text.GetHashCode(), homograph.GetHashCode());
      }

      /// <summary>
      /// Each field is UTF-8 encoded and joined in the order analysis, language, text, homograph.
      /// </summary>
      internal static GetBytesResult GetSortKey(Byte[] aby, Int32 offset, String analysis, LanguageName language, String text, String homograph)
      {
         return GetBytesUtility.JoinBytes(aby, offset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(analysis)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(language.Language)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(text)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(homograph)));
      }

      /// <summary>
      /// Differs from GetSortKey only in the fifth JoinBytes argument, which is OneByte instead of
      /// ZeroByte. The field list and encoding of the two methods match.
      /// </summary>
      internal static GetBytesResult GetPastEndSortKey(Byte[] aby, Int32 offset, String analysis, LanguageName language, String text, String homograph)
      {
         return GetBytesUtility.JoinBytes(aby, offset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(analysis)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(language.Language)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(text)),
            GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(homograph)));
      }

      /// <summary>
      /// Writes each field as a length-prefixed string in the order analysis, language, text,
      /// homograph. LoadFromBytes reads them back in exactly this order, so the two methods must
      /// change together.
      /// </summary>
      internal static GetBytesResult SaveToBytes(Byte[] aby, Int32 offset, String analysis, LanguageName language, String text, String homograph)
      {
         return GetBytesUtility.JoinBytes(aby, offset, null, null, null,
            (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(analysis, a, n),
            (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(language.Language, a, n),
            (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(text, a, n),
            (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(homograph, a, n));
      }

      /// <summary>
      /// In the text, '.' becomes '·' and ' ' becomes '_', so the text adds no separators, and the
      /// homograph is appended only when it is non-empty. Example: "lbs", "en", "a.b c", "" gives
      /// "lbs.en.a·b_c", and with homograph "2" it gives "lbs.en.a·b_c.2".
      /// </summary>
      internal static String GetStringData(String analysis, LanguageName language, String text, String homograph)
      {
         String result = analysis + "." + language.Language + "." + text.Replace('.', '·').Replace(' ', '_');
         if (homograph.Length > 0)
            result += "." + homograph;
         return result;
      }

      internal static void LoadFromStringData(String data, out String analysis, out LanguageName language, out String text, out String homograph)
      {
         LoadFromStringData(data, true, out analysis, out language, out text, out homograph);
      }

      /// <summary>
      /// Because the split stops at four segments, any further '.' stays inside the homograph, so
      /// "lbs.en.word.a.b" yields the homograph "a.b". Tracing "lbs.en.a·b_c" gives the segments
      /// "lbs", "en" and "a·b_c", and LoadText turns the last into "a.b c". Every failure throws
      /// FormatException rather than returning a partial result.
      /// </summary>
      private static void LoadFromStringData(String data, Boolean normalize, out String analysis, out LanguageName language, out String text, out String homograph)
      {
         // Split the string at the '.' characters, but no more than 4 segments
         String[] aSegments = data.Split(new[] { '.' }, 4);

         // We should have at least 3 segments; the analysis, the language, and the text
         if (aSegments.Length < 3)
            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));

         // Segment 0 is the analysis name
         analysis = aSegments[0];
         if (!IsValidAnalysis(analysis))
            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));

         // Segment 1 is the language name
         if (!TryGetLanguage(aSegments[1], out language))
            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));

         // Segment 2 is the text
         text = LoadText(aSegments[2], normalize);
         if (text.Length == 0)
            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));

         // Segment 3, if present, is the homograph
         homograph = (aSegments.Length == 4) ? LoadHomograph(aSegments[3]) : "";
      }

      /// <summary>
      /// The special names in s_languages are matched by exact, case-sensitive comparison before
      /// any parsing and are accepted as they are. Otherwise a null or empty name fails, and a name
      /// is accepted only if LanguageName.TryCreate succeeds and the result has a non-empty
      /// Language and an empty Region.
      /// </summary>
      internal static Boolean TryGetLanguage(String language, out LanguageName languageName)
      {
         // Make a quick check to see if this is one of the special languages that do not follow
         // the standard language naming convention.
         foreach (TupleStruct<String, LanguageName> tuple in s_languages)
         {
            if (language == tuple.First)
            {
               languageName = tuple.Second;
               return true;
            }
         }

         if (String.IsNullOrEmpty(language))
         {
            languageName = default(LanguageName);
            return false;
         }

         // The language cannot contain a ".", any region, or extensions.
         if (LanguageName.TryCreate(language, out languageName) == false  || languageName.Language.Length == 0 || languageName.Region.Length > 0)
            return false;

         return true;
      }

      /// <summary>
      /// Returns the matching entry of s_analyses when the argument equals one of them, so equal
      /// known names share a single string instance. Any other string comes back unchanged, found
      /// by a linear scan over the short array.
      /// </summary>
      internal static String GetCachedAnalysis(String analysis)
      {
         // The analysis is likely to be in a small, known, set
         foreach (String knownAnalysis in s_analyses)
         {
            if (analysis == knownAnalysis)
               return knownAnalysis;
         }

         return analysis;
      }

      /// <summary>
      /// Reads four length-prefixed strings starting at offset, advancing by each read's byte
      /// count, and reports the total consumed in bytesRead. Example: at offset 10, reads consuming
      /// 5, 4, 9 and 2 bytes end at 30, so bytesRead is 20. An invalid analysis, an invalid
      /// language or empty text throws FormatException, while an empty homograph is accepted.
      /// </summary>
      internal static void LoadFromBytes(Byte[] aby, Int32 offset, out Int32 bytesRead, out String analysis, out LanguageName language, out String text, out String homograph)
      {
         var currentOffset = offset;
         Int32 numBytesRead;

         analysis = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, currentOffset, out numBytesRead);
         currentOffset += numBytesRead;
         if (IsValidAnalysis(analysis) == false)
            throw new FormatException();

         String languageString = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, currentOffset, out numBytesRead);
         currentOffset += numBytesRead;
         if (TryGetLanguage(languageString, out language) == false)
            throw new FormatException();

         text = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, currentOffset, out numBytesRead);
         currentOffset += numBytesRead;
         if (text.Length == 0)
            throw new FormatException();

         homograph = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, currentOffset, out numBytesRead);
         currentOffset += numBytesRead;

         bytesRead = currentOffset - offset;
      }

      /// <summary>
      /// Parses the form Render writes in its non-matchedText style. The split uses both '/' and
      /// the separator, so with separator '.' the string "lbs/en/word.2" gives four segments and
      /// homograph "2", while "lbs/en/word" gives three segments and an empty homograph. A text
      /// holding '/' or the separator changes the segment count. Any failed check returns null
      /// instead of throwing.
      /// </summary>
      internal static TReference Parse<TReference>(String rendered, Char homographSeparator, Func<String, LanguageName, String, String, TReference> fnCreateReference)
         where TReference : DataTypeReference
      {
         // Split the string at the '/' and homograph separator characters
         String[] aSegments = rendered.Split(new Char[] { '/', homographSeparator });

         // The allowable structure format for this type is "analysis/language/text" and "analysis/language/text.homograph"
         if (aSegments.Length != 3 && aSegments.Length != 4)
            return null;

         // Verify segment 0 is an analysis name
         String analysis = aSegments[0];
         if (IsValidAnalysis(analysis) == false)
            return null;

         // Verify segment 1 is a language name
         LanguageName language;
         if (TryGetLanguage(aSegments[1], out language) == false)
            return null;

         // Segment 2 is the text
         String text = LoadText(aSegments[2], true);

         // Segment 3, if present, is the homograph
         String homograph = (aSegments.Length == 4) ? LoadHomograph(aSegments[3]) : "";

         return fnCreateReference(analysis, language, text, homograph);
      }

      /// <summary>
      /// Parses bare text with an optional homograph, such as "word" or "word.2" when the separator
      /// is '.'. More than one separator returns null. Only the text and homograph come from the
      /// string, and only those two are passed to fnCreateReference.
      /// </summary>
      internal static TReference Parse<TReference>(String analysis, LanguageName language, String rendered, Char homographSeparator, Func<String, String, TReference> fnCreateReference)
         where TReference : DataTypeReference
      {
         // Split the string at the homograph separator character
         String[] aSegments = rendered.Split(new Char[] { homographSeparator });

         // The allowable structure format for this type is "text" and "text.homograph"
         if (aSegments.Length != 1 && aSegments.Length != 2)
            return null;

         // Segment 0 is the text
         String text = LoadText(aSegments[0], true);

         // Segment 1, if present, is the homograph
         String homograph = (aSegments.Length == 2) ? LoadHomograph(aSegments[1]) : "";

         return fnCreateReference(text, homograph);
      }

      /// <summary>
      /// In the matchedText style only the text is returned, followed by a space and the homograph
      /// when there is one, so "word" with homograph "2" gives "word 2". Any other style gives
      /// "analysis/language/text", plus the separator and homograph if present, which is the form
      /// the first Parse overload reads.
      /// </summary>
      internal static String Render(String analysis, LanguageName language, String text, String homograph, Char homographSeparator, DataTypeRenderStyle style)
      {
         if (style == DataTypeRenderStyle.matchedText)
         {
            if (homograph.Length == 0)
               return text;

            return text + " " + homograph;
         }
         else
         {
            StringBuilder rendered = new StringBuilder();
            rendered.Append(analysis);
            rendered.Append('/');
            // Appends through StringBuilder.Append(Object), so this segment is the LanguageName's
            // ToString output.
            rendered.Append(language);
            rendered.Append('/');
            rendered.Append(text);
            if (homograph.Length > 0)
            {
               rendered.Append(homographSeparator);
               rendered.Append(homograph);
            }
            return rendered.ToString();
         }
      }

      /// <summary>
      /// Accepts only ASCII letters and digits and needs at least one character. For example, "s3"
      /// passes, "s-3" fails at '-', and "" skips the loop and then fails the length check.
      /// </summary>
      internal static Boolean IsValidAnalysis(String analysis)
      {
         foreach (Char ch in analysis)
         {
            if (ch >= 'a' && ch <= 'z')
               continue;
            if (ch >= '0' && ch <= '9')
               continue;
            if (ch >= 'A' && ch <= 'Z')
               continue;
            return false;
         }
         return analysis.Length != 0;
      }

      /// <summary>
      /// This mapping undoes the one in GetStringData. When normalize is set, the result also goes
      /// through StringUtility.NormalizeString.
      /// </summary>
      private static String LoadText(String text, Boolean normalize)
      {
         // Do the base thing that we do when loading any text, and replace the '·'
         // (Latin Middle Dot) with '.' and the '_' with a ' '.
         String loadedText = text.Replace('·', '.').Replace('_', ' ');
         if (normalize == false)
            return loadedText;

         return StringUtility.NormalizeString(loadedText);
      }

      private static String LoadHomograph(String homograph)
      {
         // No special handling necessary for homographs (yet)
         return StringUtility.NormalizeString(homograph);
      }

      /// <summary>
      /// Language names that TryGetLanguage accepts before applying the general LanguageName rules.
      /// Each string is paired with a LanguageName built from that same string.
      /// </summary>
      private static readonly TupleStruct<String, LanguageName>[] s_languages = new[]
      {
         TupleStruct.Create("el", new LanguageName("el")), // Modern Greek
         TupleStruct.Create("he", new LanguageName("he")), // Modern Hebrew
         TupleStruct.Create("arc", new LanguageName("arc")), // Aramaic
         TupleStruct.Create("syr", new LanguageName("syr")), // Syriac
         TupleStruct.Create("la", new LanguageName("la")), // Latin
         TupleStruct.Create("x-tl", new LanguageName("x-tl")),
      };

      /// <summary>
      /// Known analysis names, used by GetCachedAnalysis to share string instances. IsValidAnalysis
      /// does not require a name to be in this list.
      /// </summary>
      private static readonly String[] s_analyses = new[]
      {
         "lbs",
         "lls",
         "af",
         "fr",
         "js",
         "sesb",
         "wivu",
         "cal",
         "s3",
         "bht",
         "lpi",
         "in",
         "mr", 
      };
   }
}
