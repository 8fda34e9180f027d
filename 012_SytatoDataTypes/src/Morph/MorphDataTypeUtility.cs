/*
 * Provides static helpers for morphology data types. GetPartOfSpeech maps a GenericPartOfSpeech to
 * a type's own part of speech through the lookup table s_dictMapping. ShortFormParse and its
 * helper GetNextField split a short-form pattern into fields: a single character, a bracketed set,
 * '?' or '*'. ConvertToCodes writes such a field list back as a code string using the same four
 * marker characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.DataTypes;

using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    public static class MorphDataTypeUtility
    {
        /// <summary>
        /// The parser and ConvertToCodes both use these four characters, which keeps their output
        /// and input in the same syntax.
        /// </summary>
        const char            c_chSetOpen   = '[';
        const char            c_chSetClose  = ']';
        const char            c_chAny       = '?';
        const char            c_chGreedy    = '*';

        /// <summary>
        /// Tries the equivalent names in list order and returns the first part of speech that
        /// dtMorph defines, or null if it defines none. For Verb, "verb" is tried before
        /// "participle".
        /// </summary>
        public static MorphPartOfSpeech GetPartOfSpeech(this MorphDataType dtMorph, GenericPartOfSpeech genericPartOfSpeech)
        {
            // The Dictionary indexer throws KeyNotFoundException for a generic part of speech that
            // has no entry in s_dictMapping.
            IEnumerable<string>         equivalentNames = s_dictMapping[ genericPartOfSpeech ];

            var partsOfSpeech = from item in equivalentNames
                         select dtMorph.FindPartOfSpeechByName( item );

            var definedPartsOfSpeech = partsOfSpeech.Where((item) => 
            {
                return item != null;
            });

            // LINQ runs lazily, so FirstOrDefault stops at the first name that is found and later
            // names are never looked up.
            return definedPartsOfSpeech.FirstOrDefault();
        }


        internal class ParsedMorphField
        {
            public MorphFieldType   type;
            /// <summary>
            /// Holds the letters only for Normal fields; Any and Star fields get an empty array.
            /// </summary>
            public char[]           chars;
        }

        internal enum MorphFieldType
        {
            Normal = 0,
            Any    = 1,
            Star   = 2,
        }

        /// <summary>
        /// Returns the fields, or null with strError set on failure; strError is left unchanged on
        /// success. For example, "V[ab]?*" parses to four fields: V, the set {a, b}, Any and Star.
        /// </summary>
        internal static List<ParsedMorphField> ShortFormParse(string strData, ref string strError)
        {
            List<ParsedMorphField>  listFields = new List<ParsedMorphField>();
            bool                    bError     = false;

            char[]                  rgChars    = strData.ToCharArray();
            int                     nChars     = rgChars.Length;

            for (int n = 0; n < nChars; )
            {
                ParsedMorphField                currentField = new ParsedMorphField();
                int                             nIncrement  = GetNextField( rgChars, n, nChars, currentField );

                if (nIncrement == -1)
                {
                    bError    = true;
                }
                // GetNextField returns -1 for bad syntax and 0 at the end of input; either value
                // stops the loop.
                if (nIncrement <= 0)
                {
                    break;
                }

                listFields.Add( currentField );

                n            += nIncrement;
            }

            // The first field must be one plain character. An empty string, or a string starting
            // with '?', '*', "[ab]" or "[]", is rejected.
            bError = bError || listFields.Count == 0 || (listFields[0].type != MorphFieldType.Normal || (listFields[0].chars.Length != 1));

            if (bError)
            {
                strError = Messages.InvalidLoadReferenceFormat;
                return null;
            }

            return listFields;
        }

        /// <summary>
        /// For example, fields V, {a, b} and Any become "V[ab]?". A parsed "[a]" is written back as
        /// plain "a".
        /// </summary>
        internal static string ConvertToCodes(List<ParsedMorphField> listFields)
        {
            StringBuilder           sbCodes = new StringBuilder();

            foreach (var field in listFields)
            {
                switch (field.type)
                {
                    case MorphFieldType.Star :  sbCodes.Append(c_chGreedy); break;
                    case MorphFieldType.Any  :  sbCodes.Append(c_chAny   ); break;

                    default:
                        // A Normal field with no characters, which comes from "[]", appends
                        // nothing at all.
                        if (field.chars.Length > 1)
                        {
                            sbCodes.Append(c_chSetOpen);
                        }
                        sbCodes.Append(field.chars);
                        if (field.chars.Length > 1)
                        {
                            sbCodes.Append(c_chSetClose);
                        }
                        break;
                }
            }

            return sbCodes.ToString();
        }

        internal static Dictionary<GenericPartOfSpeech, IEnumerable<string>  > s_dictMapping = new Dictionary<GenericPartOfSpeech, IEnumerable<string>>()
        {
			// Lookup tables
			{ GenericPartOfSpeech.Verb       , new string[]{"verb", "participle"                                                                                                                                                  } },
			{ GenericPartOfSpeech.Noun       , new string[]{"noun", "proper-noun"                                                                                                                                                 } },
			{ GenericPartOfSpeech.Adjective  , new string[]{"adjective"                                                                                                                                                           } },
			{ GenericPartOfSpeech.Adverb     , new string[]{"adverb", "adverbial"                                                                                                                                                 } },
			{ GenericPartOfSpeech.Pronoun    , new string[]{"pronoun"                                                                                                                                                             } },
			{ GenericPartOfSpeech.Conjunction, new string[]{"conjunction", "conjunction2"                                                                                                                                         } },
			{ GenericPartOfSpeech.Preposition, new string[]{"preposition"                                                                                                                                                         } },
        };

        /// <summary>
        /// A shared Normal field whose only character is '-'.
        /// </summary>
        internal static ParsedMorphField  ParsedMorphFieldNone = new ParsedMorphField() { chars = new char[]{ '-' }, type = MorphFieldType.Normal };


        /// <summary>
        /// Fills field and returns the number of characters consumed; it returns 0 when nStart is
        /// at or past nEnd and -1 on a syntax error.
        /// </summary>
        private static int GetNextField(char[] rgChars, int nStart, int nEnd, ParsedMorphField field)
        {
            if (nStart >= nEnd)
            {
                return 0;
            }

            StringBuilder           sbCodes = new StringBuilder();
            MorphFieldType          type    = MorphFieldType.Normal;
            int                     n       = nStart;

            char ch = rgChars[n];

            switch (ch)
            {
                case c_chSetOpen:
                {
                    bool bSet = true;

                    // For "[ab]" starting at index 1, the loop reads a, b and then ']', leaving n
                    // at 5, so the method returns 4.
                    for (n ++; bSet && n < nEnd; n++)
                    {
                        char c = rgChars[n];

                        switch (c)
                        {
                            // A '?' or '*' inside a set turns the whole set into that wildcard,
                            // and any letters read before it are dropped when chars is assigned.
                            // After the wildcard, every character except ']' is an error.
                            case c_chAny   :
                                if (type != MorphFieldType.Normal)
                                {
                                    return -1;
                                }
                                type = MorphFieldType.Any;
                            break;

                            case c_chGreedy:
                                if (type != MorphFieldType.Normal)
                                {
                                    return -1;
                                }
                                type = MorphFieldType.Star;
                            break;

                            case c_chSetClose:
                                bSet = false;
                            break;

                            default:
                                if (type != MorphFieldType.Normal) // don't allow mix in sets
                                {
                                    return -1;
                                }

                                sbCodes.Append(c);
                            break;
                        }
                    }

                    // The input ended before a ']' closed the set.
                    if (bSet)
                    {
                        return -1; // no close set found
                    }
                }
                break;

                // A ']' with no open set before it is an error.
                case c_chSetClose:
                        return -1;

                    case c_chAny:
                    type = MorphFieldType.Any;
                    n    ++;
                break;

                    case c_chGreedy:
                    type = MorphFieldType.Star;
                    n    ++;
                break;

                default:
                    sbCodes.Append(ch);
                    n++;
                break;
            }

            field.type  = type;
            field.chars = (type == MorphFieldType.Normal) ? sbCodes.ToString().ToCharArray() : new char[0];
            
            return n - nStart;
        }
    }
}
