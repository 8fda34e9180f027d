/*
 * Parses the short morphology code format into a list of fields, writes such a list back as a code
 * string, and loads per-type morphology metadata from an embedded zip resource. ShortFormParse
 * walks the input by calling GetNextField repeatedly. GetNextField reads one field from a given
 * index and returns how many characters it consumed, or 0 at the end of the input and -1 on a
 * syntax error. A field is a single character, '?' (Any), '*' (Star) or a bracketed group.
 * ConvertToCodes reverses this: the fields N, [ab] and ? become "N[ab]?". GetInfo does not depend
 * on the parser and reopens the resource on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Ionic.Zip;
using Sytato.DataTypes;
using Sytato.DataTypes.ProtoBuf;
using Sytato.DataTypes.Utility;
using Sytato.Utility;

using WD = Sytato.DataTypes.ProtoBuf;

using ProtoBuf;

namespace Sytato.DataTypes.Morph
{
    // Provides utility methods related to morphology.
    public static class MorphDataTypeUtility
    {
        #region internal methods


        // A format like the MorphFieldValue/Wildcard/etc format, but for multiple fields.
        internal enum MorphFieldType
        {
            Normal,
            Any,
            Star
        }

        /// <summary>
        /// One parsed position: Type says whether it is a literal or a wildcard, and Chars holds
        /// the literal characters, which are empty for Any and Star.
        /// </summary>
        internal class ParsedMorphField
        {
            public MorphFieldType Type;
            public char[] Chars;
        }

        /// <summary>
        /// Returns null and sets strError on any failure; on success strError is left untouched.
        /// </summary>
        internal static List<ParsedMorphField> ShortFormParse(string strData,
            ref string strError)
        {
            var list = new List<ParsedMorphField>();
            bool bError = false;

            char[] rgChars = strData.ToCharArray();
            int cchMax = rgChars.Length;

            // cchGetLocation is the number of characters the last field consumed, so nChar
            // advances field by field; e.g. "V[ab]?" gives steps of 1, 4 and 1.
            for (int nChar = 0, cchGetLocation;
                nChar < cchMax;
                nChar += cchGetLocation)
            {
                var parsedField = new ParsedMorphField();
                cchGetLocation = GetNextField(rgChars, nChar, cchMax, parsedField);
                if (cchGetLocation == -1)
                {
                    bError = true;
                }
                // -1 was flagged just above and 0 means the input is exhausted; both stop the
                // loop, so no field after an error is kept.
                if (cchGetLocation <= 0)
                {
                    break;
                }
                list.Add(parsedField);
            }

            // Part of speech: first field must be a normal field with a single character.
            bError = bError
                || list.Count == 0
                || list[0].Type != MorphFieldType.Normal
                || list[0].Chars.Length != 1;

            // An empty input also fails here, because list.Count is 0.
            if (bError)
            {
                strError = Messages.InvalidLoadReferenceFormat;
                return null;
            }

            return list;
        }

        /// <summary>
        /// Brackets are written only for normal fields with more than one character, so a
        /// one-character group such as "[a]" comes back as plain "a".
        /// </summary>
        internal static string ConvertToCodes(List<ParsedMorphField> listFields)
        {
            var sb = new StringBuilder();
            foreach (ParsedMorphField field in listFields)
            {
                switch (field.Type)
                {
                    case MorphFieldType.Any:
                        sb.Append('?');
                        break;

                    case MorphFieldType.Star:
                        sb.Append('*');
                        break;

                    default:
                        if (field.Chars.Length > 1)
                        {
                            sb.Append('[');
                        }
                        sb.Append(field.Chars);
                        if (field.Chars.Length > 1)
                        {
                            sb.Append(']');
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Looks up the entry named exactly dataType inside the embedded MorphInfo.dat zip and
        /// deserializes it with protobuf-net; returns null when no such entry exists.
        /// </summary>
        internal static WD.MorphDataTypeInfo GetInfo(string dataType)
        {
            using (Stream stm = DataTypeAssemblies.Misc.GetManifestResourceStream(
                "Sytato.DataTypes.MorphInfo.dat"))
            {

                Verify.IsNotNull(stm);

                using (ZipFile zipInfo = ZipFileUtility.Open(stm))
                {
                    ZipEntry zef = zipInfo[dataType];
                    if (zef == null)
                    {
                        return null;
                    }
                    // The buffered wrapper sits between the zip entry reader and the deserializer;
                    // all the streams are disposed before the result is returned.
                    using (Stream streamInner = zef.OpenReader())
                    {
                        using (Stream streamInner2 = new BufferedStream(streamInner))
                        {
                            return Serializer.Deserialize<WD.MorphDataTypeInfo>(streamInner2);
                        }
                    }
                }
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Maps each generic part of speech to the part-of-speech names it covers; for example,
        /// verbs also cover participles and nouns also cover proper nouns.
        /// </summary>
        private static readonly Dictionary<GenericPartOfSpeech, IEnumerable<string>> s_dictMapping =
            new Dictionary<GenericPartOfSpeech, IEnumerable<string>>()
            {
                    { GenericPartOfSpeech.Verb, new[] { "verb", "participle" }},
                    { GenericPartOfSpeech.Noun, new[] { "noun", "proper-noun" }},
                    { GenericPartOfSpeech.Adjective, new[] { "adjective" }},
                    { GenericPartOfSpeech.Adverb, new[] { "adverb", "adverbial" }},
                    { GenericPartOfSpeech.Pronoun, new[] { "pronoun" }},
                    { GenericPartOfSpeech.Conjunction, new[] { "conjunction", "conjunction2" }},
                    { GenericPartOfSpeech.Preposition, new[] { "preposition" }}
            };

        #endregion

        /// <summary>
        /// A normal field holding the single character '-', the same code that
        /// MorphFieldKind.GeneralNone uses.
        /// </summary>
        internal static ParsedMorphField ParsedMorphFieldNone =
            new ParsedMorphField
            {
                Type = MorphFieldType.Normal,
                Chars = "-".ToCharArray()
            };

        // This method exists because the 2 step process of pre-parsing, then parsing, is inefficient.
        // We want to parse directly without pre-parsing.
        private static int GetNextField(char[] rgChars, int nStart, int nEnd, ParsedMorphField field)
        {
            // Returning 0 here is what ends the ShortFormParse loop at the end of the input.
            if (nStart >= nEnd)
            {
                return 0;
            }
            var sb = new StringBuilder();
            var type = MorphFieldType.Normal;
            int nCurrent = nStart;
            char ch = rgChars[nCurrent];

            switch (ch)
            {
                // Inside a group, '?' or '*' switches the type, and any further character after
                // that switch returns -1; the for loop also steps past the closing ']', so the
                // consumed count includes both brackets.
                case '[':
                    {
                        bool bLoop = true;
                        nCurrent++;
                        for ( ; bLoop && nCurrent < nEnd; nCurrent++)
                        {
                            char chInner = rgChars[nCurrent];
                            switch (chInner)
                            {
                                case '?':
                                    if (type != MorphFieldType.Normal)
                                    {
                                        return -1;
                                    }
                                    type = MorphFieldType.Any;
                                    break;

                                case '*':
                                    if (type != MorphFieldType.Normal)
                                    {
                                        return -1;
                                    }
                                    type = MorphFieldType.Star;
                                    break;

                                case ']':
                                    bLoop = false;
                                    break;

                                default:
                                    if (type != MorphFieldType.Normal)
                                    {
                                        return -1;
                                    }
                                    sb.Append(chInner);
                                    break;
                            }
                        }
                        // Still true only when the input ended before a ']' was seen, e.g. "V[ab".
                        if (bLoop)
                        {
                            return -1;
                        }
                        break;
                    }

                case ']':
                    // Closing bracket outside of group is an error.
                    return -1;


                case '?':
                    type = MorphFieldType.Any;
                    nCurrent++;
                    break;

                case '*':
                    type = MorphFieldType.Star;
                    nCurrent++;
                    break;

                default:
                    sb.Append(ch);
                    nCurrent++;
                    break;

            }
            // Chars is left empty for Any and Star fields; only normal fields keep their
            // characters.
            field.Type = type;
            field.Chars = type == MorphFieldType.Normal
                ? sb.ToString().ToCharArray()
                : new char[0];
            // Consumed length: 1 for a bare character or wildcard, and the group's content length
            // plus 2 for a bracketed group.
            return nCurrent - nStart;
        }
    }
}
