/*
 * Parses, builds and renders morphological references, each a part of speech plus an ordered list
 * of field values with one value per field kind of that part of speech. A subclass supplies its
 * tables through SetPartsOfSpeechAndFieldKinds, which builds shared field kind objects and splits
 * parts of speech into primary and secondary lists that all later lookups read. Code text flows
 * through DoLoadReferenceFromCodes: an optional split at '+' into base and secondary text, the
 * FixCodes hook, GetReferenceDataFromCodes for the primary part of speech, then
 * AddSecondaryFieldValues and NormalizeFieldValues to merge secondary values into kind order.
 * Parsing and loading end in CreateReference, which checks the values against the part of speech
 * and pads missing trailing kinds. Display rendering looks names and formats up in the culture's
 * title tables; every other style gives the code string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Globalization;
using Sytato.RichText;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// The part-of-speech lists are assigned only in SetPartsOfSpeechAndFieldKinds, so they are
    /// null until a subclass calls it, and lookups, parsing and CanHaveSecondary all depend on that
    /// call having happened first.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class MorphDataType : StandardDataType<MorphReference>
    {
        internal const string c_strPartOfSpeech = "part-of-speech";

        #region static classes

        /// <summary>
        /// One value of a field kind as supplied by a subclass; an array of these goes unchanged
        /// into the MorphFieldKind constructor, which decides how Code, case sensitivity and
        /// SimilarValues are used.
        /// </summary>
        protected internal struct FieldValueInfo
        {
            public string Name;
            public string Code;
            public bool IsCodeCaseSensitive;
            public int[] SimilarValues;
        }
        /// <summary>
        /// One field kind as supplied by a subclass. Name is the key that
        /// PartOfSpeechInfo.FieldKinds refers to, so names must be unique; IsSecondary also decides
        /// where a '*' run in a code string stops.
        /// </summary>
        protected struct FieldKindInfo
        {
            public string Name;
            public string AnalysisColumnNameOverride;
            public bool IsSecondary;

            public FieldValueInfo[] Values;
        }
        /// <summary>
        /// One part of speech as supplied by a subclass. FieldKinds lists field kind names in the
        /// order their codes follow Code; each name must match a FieldKindInfo.Name or
        /// SetPartsOfSpeechAndFieldKinds throws KeyNotFoundException.
        /// </summary>
        protected struct PartOfSpeechInfo
        {
            public string Name;
            public string Code;
            public bool IsCodeCaseSensitive;

            public bool IsSecondary;
            public string[] FieldKinds;
            public int[] SimilarValues;
        }
        #endregion


        #region data

        /// <summary>
        /// Set once by the constructor, which rejects null and empty values.
        /// </summary>
        private readonly string m_strAnalysis;
        private readonly LanguageName m_language;

        /// <summary>
        /// All parts of speech in definition order; the two lists below are filtered views of it by
        /// IsSecondary, and lookups by name or code search this whole list.
        /// </summary>
        private ReadOnlyCollection<MorphPartOfSpeech> m_listAllPartsOfSpeech;
        private ReadOnlyCollection<MorphPartOfSpeech> m_listPrimaryPartsOfSpeech;
        private ReadOnlyCollection<MorphPartOfSpeech> m_listSecondaryPartsOfSpeech;

        #endregion


        #region properties

        /// <summary>
        /// Only the primary parts of speech, the ones allowed to start a base code string.
        /// </summary>
        public ReadOnlyCollection<MorphPartOfSpeech> PartsOfSpeech
        {
            get { return m_listPrimaryPartsOfSpeech; }
        }
        public ReadOnlyCollection<MorphPartOfSpeech> AllPartsOfSpeech
        {
            get { return m_listAllPartsOfSpeech; }
        }
        public ReadOnlyCollection<MorphPartOfSpeech> SecondaryPartsOfSpeech
        {
            get { return m_listSecondaryPartsOfSpeech; }
        }

        public override bool SupportsWildcards { get { return true; } }
        
        #endregion
        #region methods

        /// <summary>
        /// Plain string equality on Name, first match across primary and secondary entries; null
        /// when none matches.
        /// </summary>
        public MorphPartOfSpeech FindPartOfSpeechByName(string strName)
        {
            return m_listAllPartsOfSpeech.FirstOrDefault(x => x.Name == strName);
        }
        /// <summary>
        /// Unlike parsing, which uses CompareSimilarCodes, this compares Code by plain equality;
        /// AddSecondaryFieldValues uses it to resolve each secondary set.
        /// </summary>
        public MorphPartOfSpeech FindPartOfSpeechByCode(string strCode)
        {
            return m_listAllPartsOfSpeech.FirstOrDefault(x => x.Code == strCode);
        }

        #endregion

        #region construct

        /// <summary>
        /// Checks that the values form an in-order prefix of the part of speech's FieldKinds, then
        /// pads missing trailing kinds with InsertedNone so the reference holds one value per kind.
        /// Example: kinds A, B, C with values [a] give [a, B.InsertedNone, C.InsertedNone]; an
        /// empty list gives three InsertedNone values; four values throw.
        /// </summary>
        public MorphReference CreateReference(MorphPartOfSpeech partOfSpeech, ReadOnlyCollection<MorphFieldValue> listValues)
        {
            if (partOfSpeech == null)
            {
                throw new ArgumentNullException("partOfSpeech");
            }
            if (listValues == null)
            {
                throw new ArgumentNullException("listValues");
            }
            // The part of speech must come from this instance's tables, because the value checks
            // below compare against its field kind objects.
            if (partOfSpeech.DataType != this)
            {
                throw new WrongDataTypeException(null, "partOfSpeech");
            }

            ReadOnlyCollection<MorphFieldKind> listKinds = partOfSpeech.FieldKinds;

            int nCount = listValues.Count;
            if (nCount > listKinds.Count)
            {
                throw new ArgumentException("Too many values specified.", "listValues");
            }

            for (int i = 0; i < nCount; i++)
            {
                if (listValues[i].FieldKind != listKinds[i])
                {
                    throw new ArgumentException("Field kinds of values must exactly match the FieldKinds of the specified part of speech.");
                }
            }

            // Padding works on a copy, so the caller's collection is left as it was.
            if (listValues.Count < partOfSpeech.FieldKinds.Count)
            {
                var listTemp = listValues.ToList();
                for (int i = listTemp.Count; i < partOfSpeech.FieldKinds.Count; i++)
                {
                    listTemp.Add(partOfSpeech.FieldKinds[i].InsertedNone);
                }
                listValues = listTemp.AsReadOnly();
            }

            return new MorphReference(this, partOfSpeech, listValues);
        }
        #endregion

        #region DataType

        public override int? MaxSortKeyLength { get { return null; } }

        public string AnalysisName { get { return m_strAnalysis; } }// used to set the column name in the Analysis section of the REL file
        public LanguageName Language { get { return m_language; } }

        /// <summary>
        /// Language is stored without checks; the part-of-speech tables are not set here and come
        /// later from SetPartsOfSpeechAndFieldKinds.
        /// </summary>
        protected MorphDataType(string strName, string strAnalysis, LanguageName language)
            : base(strName)
        {
            if (strAnalysis == null)
            {
                throw new ArgumentNullException("strAnalysis");
            }
            if (strAnalysis.Length == 0)
            {
                throw new ArgumentException("Analysis Name cannot be empty", "strAnalysis");
            }

            m_strAnalysis = strAnalysis;
            m_language = language;
        }

        protected override DataTypeFormatInfo CreateFormatInfoCore(Culture culture, StandardDataTypeCultureInfo infoCulture)
        {
            return new MorphDataTypeFormatInfo(this, culture, infoCulture);
        }

        /// <summary>
        /// Hook run by DoLoadReferenceFromCodes after the '+' split and before parsing; an override
        /// may rewrite the base and secondary codes, and setting strError makes the load fail. The
        /// default does nothing.
        /// </summary>
        protected virtual void FixCodes(ref string strBase, ref string strSecondary, ref string strError) {}

        /// <summary>
        /// Hook applied to code text read from bytes before it is parsed; the default does nothing.
        /// </summary>
        protected virtual void FixCodesLoadedFromBytes(ref string strCodes) {}

        /// <summary>
        /// Builds each field kind once and hands that same instance to every part of speech that
        /// names it. CreateReference, NormalizeFieldValues and display rendering match values to
        /// kinds by identity, so a value parsed under a secondary part of speech must land on the
        /// same kind object inside the primary one. Duplicate kind names make ToDictionary throw.
        /// </summary>
        protected void SetPartsOfSpeechAndFieldKinds(IEnumerable<PartOfSpeechInfo> seqPartsOfSpeech, IEnumerable<FieldKindInfo> seqFieldKinds)
        {
            var dictFieldKinds = seqFieldKinds.Select(info =>
                new MorphFieldKind(this, info.Name, info.AnalysisColumnNameOverride, info.Values, info.IsSecondary)).ToDictionary(x => x.Name);

            m_listAllPartsOfSpeech = seqPartsOfSpeech.Select(info =>
                new MorphPartOfSpeech(this, info.Name, info.Code, info.IsCodeCaseSensitive,
                    info.FieldKinds.Select(x => dictFieldKinds[x]), info.IsSecondary, info.SimilarValues))
                    .ToArray()
                    .AsReadOnly();

            // Both filtered lists keep the definition order of the full list.
            m_listPrimaryPartsOfSpeech = m_listAllPartsOfSpeech
                .Where(p => !p.IsSecondary)
                .ToList()
                .AsReadOnly();

            m_listSecondaryPartsOfSpeech = m_listAllPartsOfSpeech
                .Where(p => p.IsSecondary)
                .ToList()
                .AsReadOnly();
        }
        #endregion

        #region (abstract) DataType's Save/Load

        /// <summary>
        /// The default text form is the reference's code string; SaveReferenceToString prefixes it
        /// with the type name.
        /// </summary>
        protected virtual string SaveReferenceToStringData(MorphReference reference)
        {
            return reference.GetCodes();
        }
        /// <summary>
        /// Uses the full loader, so secondary text after '+' and FixCodes both apply. A failed
        /// parse becomes a FormatException carrying strError, which is still null when the input or
        /// its base part was empty.
        /// </summary>
        protected override MorphReference LoadReferenceFromStringData(StringSegment segData)
        {
            string strError = null;
            var ret = DoLoadReferenceFromCodes(segData.ToString(), ref strError);
            if (ret == null)
            {
                throw new FormatException(strError);
            }
            
            return CreateReference(ret.Value.Key, ret.Value.Value.AsReadOnly());
        }
        /// <summary>
        /// Unlike the string path, byte data skips the '+' split, FixCodes and secondary parsing:
        /// after FixCodesLoadedFromBytes the whole string is parsed as one primary part of speech
        /// and its fields.
        /// </summary>
        protected override MorphReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            string strData = aby.GetStringFromLengthPrefixedBytes(nOffset, out nBytesRead);

            FixCodesLoadedFromBytes(ref strData);

            string strError = null;
            var ret = GetReferenceDataFromCodes(strData, true, ref strError);
            if (ret == null)
            {
                throw new FormatException(strError);
            }

            return CreateReference(ret.Value.Key, ret.Value.Value.AsReadOnly());
        }
        
        /// <summary>
        /// Ignores culture, context and settings, so the text must be a code string. Success scores
        /// 100; failure scores 0 and returns null, dropping the parse error.
        /// </summary>
        protected override MorphReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            string strError = null;
            var ret = DoLoadReferenceFromCodes(strText, ref strError);
            nScore = ret != null ? 100 : 0;
            if (ret == null)
            {
                return null;
            }

            return CreateReference(ret.Value.Key, ret.Value.Value.AsReadOnly());
        }

        /// <summary>
        /// For Display, pieces are collected as separate entries: the part-of-speech name, then for
        /// each shown value the field separator, an optional opening text and the value. Secondary
        /// values are wrapped by their secondary part of speech's format. Example: separator ", ",
        /// secondary format "&lt;{0}&gt;", primary P with value x and secondary values y, z give
        /// the entries P, ", ", x, ", ", &lt;, y, ", ", z, &gt;.
        /// </summary>
        protected override string RenderStandardReferenceCore(MorphReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            if (style == DataTypeRenderStyle.Display)
            {
                // Falls back to ", " when the culture has no field-separator entry.
                string strFieldSeparator = infoCulture.TitleTables.RenderValueOrNull("field-separator", "formats", style) ?? ", ";
                
                MorphPartOfSpeech speechCurrent = null;
                string strSecondarySpeechAfter = null;
                
                IList<string> listResult = new List<string>();
                listResult.Add(RenderPartOfSpeech(reference.PartOfSpeech, infoCulture, style));
                foreach (var val in reference.FieldValues)
                {
                    // Plain values show by name; Any, None ("-") and Excludes values are left out of
                    // the display text, and Includes values show as "[multiple]".
                    if (val.WildcardKind == MorphFieldWildcardKind.Normal || val.WildcardKind == MorphFieldWildcardKind.Includes)
                    {
                        string strFieldValue = RenderFieldValue(val, infoCulture, style);
                        if (strFieldValue != null)
                        {
                            string strSecondarySpeechBefore = null;
                            if (val.FieldKind.IsSecondary)
                            {
                                MorphFieldValue valCapture = val;
                                // Takes the first secondary part of speech whose kinds include
                                // this value's kind.
                                MorphPartOfSpeech speech = m_listSecondaryPartsOfSpeech.Where(sp => sp.FieldKinds.Contains(valCapture.FieldKind)).FirstOrDefault();
                                // A group opens only when the owning secondary part of speech
                                // changes. The previous group's closing text is flushed first, and
                                // later values of the same group get no opening text.
                                if (speech != speechCurrent)
                                {
                                    if (!String.IsNullOrEmpty(strSecondarySpeechAfter))
                                    {
                                        listResult.Add(strSecondarySpeechAfter);
                                    }
                                    GetPartOfSpeechRenderContext(speech, infoCulture, style, out strSecondarySpeechBefore, out strSecondarySpeechAfter);
                                    speechCurrent = speech;
                                }
                            }
                            listResult.Add(strFieldSeparator);
                            if (!String.IsNullOrEmpty(strSecondarySpeechBefore))
                            {
                                listResult.Add(strSecondarySpeechBefore);
                            }
                            listResult.Add(strFieldValue);
                        }
                    }
                }
                // Closes the last open secondary group.
                if (!String.IsNullOrEmpty(strSecondarySpeechAfter))
                {
                    listResult.Add(strSecondarySpeechAfter);
                }
                    
                return listResult.Join();
            }

            // Every non-Display style shows the code string.
            return reference.GetCodesForRender();
        }

        internal static string RenderPartOfSpeech(MorphPartOfSpeech speech, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            return infoCulture.TitleTables.RenderValue(MakeRenderTableName(speech), "names", style);
        }
        /// <summary>
        /// Splits the part of speech's "formats" entry at the first "{0}"; with no entry or no
        /// "{0}" both outputs are null. Example: "&lt;{0}&gt;" gives "&lt;" and "&gt;".
        /// </summary>
        internal static void GetPartOfSpeechRenderContext(MorphPartOfSpeech speech, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, out string strBefore, out string strAfter)
        {
            string strRender = infoCulture.TitleTables.RenderValueOrNull(speech.Name, "formats", style);
            int n;
            if (strRender != null && (n = strRender.IndexOf("{0}")) != -1)
            {
                strBefore = strRender.Substring(0, n);
                // Adding 3 skips the three characters of "{0}".
                strAfter = strRender.Substring(n + 3);
            }
            else
            {
                strBefore = strAfter = null;
            }
        }
        internal static string MakeRenderTableName(MorphPartOfSpeech speech)
        {
            return speech.Name;
        }
        internal static string MakeRenderTableName(MorphFieldKind kind)
        {
            return kind.Name;
        }
        /// <summary>
        /// Value keys are qualified by their kind name, so kind "k" and value "v" give "k.v", and
        /// equal value names under different kinds stay distinct.
        /// </summary>
        internal static string MakeRenderTableName(MorphFieldValue val)
        {
            return val.FieldKind.Name + "." + val.Name;
        }

        /// <summary>
        /// A Normal value looks up its qualified name in "names", then, if its kind has a "formats"
        /// entry, passes the name through String.Format as {0}. Includes gives the fixed
        /// "[multiple]"; every other wildcard kind gives null, which the display loop skips.
        /// </summary>
        internal static string RenderFieldValue(MorphFieldValue val, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            if (val.WildcardKind == MorphFieldWildcardKind.Normal)
            {
                string str = infoCulture.TitleTables.RenderValue(MakeRenderTableName(val), "names", style);
                string strRender = infoCulture.TitleTables.RenderValueOrNull(val.FieldKind.Name, "formats", style);
                if (!String.IsNullOrEmpty(strRender))
                {
                    str = String.Format(strRender, str);
                }
                return str;
            }
            else if (val.WildcardKind == MorphFieldWildcardKind.Includes)
            {
                return "[multiple]";
            }
            else
            {
                return null;
            }
        }
        internal static string RenderMorphValue(string strValue, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            return infoCulture.TitleTables.RenderValue(strValue, "names", style);
        }

        /// <summary>
        /// Wraps the plain render result in a single run, so the rich text carries no extra
        /// formatting.
        /// </summary>
        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(MorphReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            string strValue = RenderStandardReferenceCore(reference, infoCulture, style, context);

            return new List<RichTextElement>()
            {
                new RichTextRun() { Text = strValue },
            };
        }

        /// <summary>
        /// This hook and the two below throw InvalidOperationException if called; this type parses
        /// and renders through its own Core overrides above.
        /// </summary>
        protected override object[] GetRenderValuesForReference(MorphReference reference)
        {
            throw new InvalidOperationException();
        }
        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new InvalidOperationException();
        }

        protected override MorphReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new InvalidOperationException();
        }

        #endregion

        /// <summary>
        /// True when the tables define any secondary part of speech; only then does loading split
        /// at '+' and parse secondary codes.
        /// </summary>
        internal bool CanHaveSecondary
        {
            get { return m_listSecondaryPartsOfSpeech.Count > 0; }
        }

        /// <summary>
        /// Steps run in a fixed order: split base and secondary, FixCodes, parse the base, then add
        /// and normalize secondaries, because FixCodes sees the split strings and normalization
        /// needs the primary part of speech. Returns null on failure with strError explaining,
        /// except for empty input or an empty base, which fail with strError still null.
        /// </summary>
        internal KeyValuePair<MorphPartOfSpeech, List<MorphFieldValue>>? DoLoadReferenceFromCodes(string strCodes, ref string strError)
        {

            if (String.IsNullOrEmpty(strCodes))
            {
                return null;
            }

            //NOTE: Get the base codes and the secondary codes (if any)
            string strBase = strCodes;
            string strSecondary = null;
            // Without secondary parts of speech no split happens, so a '+' stays in the base and
            // is read as an ordinary code character.
            if (CanHaveSecondary)
            {
				SeparateBaseAndSecondaryData(ref strBase, ref strSecondary);
            }
            if (strBase.Length == 0)
            {
                return null;
            }


            // strError must arrive null, because a non-null value after FixCodes is treated as
            // that hook's failure.
            Verify.IsNull(strError);


            //NOTE: Fix up codes if necessary from different versions.  (Not localization/culture fixing, this is old code transition.)
            FixCodes(ref strBase, ref strSecondary, ref strError);
            if (strError != null)
            {
                return null;
            }
            

            //NOTE: Parse the base codes (this will read the PartOfSpeech and its field values up to the end of the codes)
            var ret = GetReferenceDataFromCodes(strBase, true, ref strError);
            // The base was parsed with bPrimarySpeechPartOnly set, so a base starting with a
            // secondary part-of-speech code fails here.
            if (ret == null)
            {
                return null;
            }


            //NOTE: If we are supporting secondaries, then go ahead and parse them and add them into the other collected field values
            MorphPartOfSpeech speech = ret.Value.Key;
            List<MorphFieldValue> listValues = ret.Value.Value;

            if (CanHaveSecondary)
            {
                // Normalization runs only when secondary values were added; a zero return means
                // either no secondary text or a failure, and the strError check below tells them
                // apart. listValues is the list inside ret, so normalizing it in place changes
                // what is returned.
                if (AddSecondaryFieldValues(speech, strSecondary, listValues, ref strError) != 0)
                {
                    MorphDataType.NormalizeFieldValues(speech, listValues, ref strError);
                }

                if (!String.IsNullOrEmpty(strError))
                {
                    return null;
                }
            }


            return ret;
        }

        /// <summary>
        /// Reads one part-of-speech code, then one entry per field kind in the kind's order.
        /// Running out of text stops early and returns fewer values than kinds; text left over is
        /// an error.
        /// </summary>
        internal KeyValuePair<MorphPartOfSpeech, List<MorphFieldValue>>? GetReferenceDataFromCodes(string strCodes, bool bPrimarySpeechPartOnly, ref string strError)
        {
            int nCount = strCodes.Length;
            if (nCount == 0)
            {
                return null;
            }

            int nCodeIndex = 0;

            // part-of-speech
            MorphPartOfSpeech speech = m_listAllPartsOfSpeech.FirstOrDefault(x => x.CompareSimilarCodes(strCodes, nCodeIndex));
            // With bPrimarySpeechPartOnly set, a secondary part of speech is reported as unknown,
            // just like a code that matched nothing.
            if (speech == null || (bPrimarySpeechPartOnly && speech.IsSecondary ))
            {
                strError = StringUtility.FormatInvariant("Unknown part of speech code '{0}' (in \"{1}\")", strCodes[0], strCodes);
                return null;
            }
            // CompareSimilarCodes decides the match at index 0, but the index advances by
            // speech.Code.Length, so the matched text is taken to be exactly that long.
            nCodeIndex += speech.Code.Length;


            // field values
            bool bWildcard = false;
            bool bSecondary = false;
            List<MorphFieldValue> listValues = new List<MorphFieldValue>();
            foreach (var kind in speech.FieldKinds)
            {
                if (bWildcard)
                {
                    // A '*' run covers every following kind with the same IsSecondary flag as the
                    // kind where it appeared, and reads no codes for them. The first kind on the
                    // other side of the primary/secondary boundary goes back to reading explicit
                    // codes.
                    if (bSecondary ^ kind.IsSecondary)
                    {
                        bWildcard = false;
                    }
                    else
                    {
                        listValues.Add(kind.WildcardAny);
                        continue;
                    }
                }

                // Kinds left without text get no value here; CreateReference pads them later with
                // InsertedNone.
                if (nCodeIndex >= nCount)
                {
                    break;
                }

                char cur = strCodes[nCodeIndex];
                switch (cur)
                {
                    case '?':
                        listValues.Add(kind.WildcardAny);
                        nCodeIndex++;
                        break;
                    case '-':
                        listValues.Add(kind.GeneralNone);
                        nCodeIndex++;
                        break;
                    // Example: part of speech "V" with primary kinds A, B and secondary kind C,
                    // text "V*": A reads '*' and gets Any, the run gives B Any without reading, C
                    // is secondary so the run ends, the text is used up and the loop stops with
                    // two values.
                    case '*':
                        listValues.Add(kind.WildcardAny);
                        nCodeIndex++;
                        bWildcard = true;
                        bSecondary = kind.IsSecondary;
                        break;
                    case '[':
                        try
                        {
                            nCodeIndex++;
                            // A '[' at the end of the text, like '[^' below, returns null without
                            // setting strError.
                            if (nCodeIndex >= nCount)
                            {
                                return null;
                            }
                            cur = strCodes[nCodeIndex];

                            if (cur == '^')
                            {
                                nCodeIndex++;
                                if (nCodeIndex >= nCount)
                                {
                                    return null;
                                }
                                // GetWildcardValues reads the value codes and moves nCodeIndex
                                // past them; an ArgumentException from it or from the Create calls
                                // becomes strError.
                                listValues.Add(kind.CreateWildcardExcludes(
                                    MorphFieldValue.GetWildcardValues(kind, strCodes, ref nCodeIndex)));
                            }
                            else
                            {
                                listValues.Add(kind.CreateWildcardIncludes(
                                    MorphFieldValue.GetWildcardValues(kind, strCodes, ref nCodeIndex)));
                            }
                        }
                        catch (ArgumentException ex)
                        {
                            strError = ex.Message;
                            return null;
                        }
                        break;
                    default:
                        MorphFieldValue val = kind.Values.FirstOrDefault(x => x.CompareSimilarCodes(strCodes, nCodeIndex));
                        // A failed lookup shows up as a value whose Code is null.
                        if (val.Code == null)
                        {
                            MorphFieldValue valFirst = kind.Values.First();
                            // The error quotes as many characters as this kind's first value code
                            // has, clipped at the end of the text; with 2-character codes and 1
                            // character left, one character is quoted.
                            int nLength = Math.Min(valFirst.Code.Length, strCodes.Length - nCodeIndex);

                            strError = StringUtility.FormatInvariant("Field '{1}': Unknown code '{0}' (at index {2} in \"{3}\")",
                                strCodes.Substring(nCodeIndex, nLength), kind.Name, nCodeIndex, strCodes);
                            return null;
                        }
                        nCodeIndex += val.Code.Length;
                        listValues.Add(val);
                        break;
                }
            }

            // Text left after every kind has been read is an error, so an over-long code string
            // never parses.
            if (nCodeIndex < nCount)
            {
                strError = StringUtility.FormatInvariant("Unused codes: '{0}' in {1}", strCodes.Substring(nCodeIndex), strCodes);
                return null;
            }

            return new KeyValuePair<MorphPartOfSpeech, List<MorphFieldValue>>(speech, listValues);
        }

        /// <summary>
        /// Appends the values for the secondary text to listValues and returns how many were added.
        /// On failure it sets strError and returns 0, leaving any values already appended in the
        /// list. A lone "*" gives Any for every secondary kind of the primary part of speech
        /// without naming a secondary part of speech.
        /// </summary>
        internal int AddSecondaryFieldValues(MorphPartOfSpeech partOfSpeech, string strSecondary, List<MorphFieldValue> listValues, ref string strError)
        {
            int nStartCount = listValues.Count;

            //NOTE: Get the secondary codes and parse them as necessary (one at a time)
            if (!StringUtility.IsNullOrEmpty(strSecondary))
            {
                if (strSecondary.Length == 1 && strSecondary[0] == '*')
                {
                    foreach (var kind in partOfSpeech.FieldKinds.Where(f => f.IsSecondary))
                    {
                        listValues.Add(kind.WildcardAny);
                    }
                }
                else
                {
                    string[] asSets = SplitIntoSets(strSecondary);
                    if (asSets == null)
                    {
                        strError = "Invalid Secondary format.";
                        return 0;
                    }

                    int nSets = asSets.Length;
                    for (int i = 0; i < nSets; )
                    {
                        MorphPartOfSpeech partOfSpeechSecondary = FindPartOfSpeechByCode(asSets[i]);
                        if (partOfSpeechSecondary == null || !partOfSpeechSecondary.IsSecondary)
                        {
                            strError = StringUtility.FormatInvariant("Unknown Secondary Speech part '{0}'", asSets[i]);
                            return 0;
                        }

                        // Each secondary part-of-speech code takes its own set plus one set per
                        // field kind. Example: secondary part of speech "s" with two kinds and
                        // sets s, a, b give nJoin 3 and reparse "sab"; with only s and a left,
                        // nJoin is clipped to 2 and normalization later fills the missing kind
                        // with InsertedNone.
                        int nJoin = partOfSpeechSecondary.FieldKinds.Count + 1;
                        if (i + nJoin > nSets)
                        {
                            nJoin = nSets - i;
                        }
                        string strCodes = JoinSets(asSets, i, nJoin);
                        // Passes false here, because each of these sets starts with a secondary
                        // part-of-speech code.
                        var refTuple = GetReferenceDataFromCodes(strCodes, false, ref strError);
                        if (refTuple == null)
                        {
                            return 0;
                        }
                        listValues.AddRange(refTuple.Value.Value);
                        i += nJoin;
                    }
                }
            }
            return listValues.Count - nStartCount;
        }
        /// <summary>
        /// Prefixes the codes with the type's Name and a dot.
        /// </summary>
        internal string SaveReferenceToString(MorphReference reference)
        {
            return this.Name + "." + SaveReferenceToStringData(reference);
        }
        
        /// <summary>
        /// Splits at the first '+': "Vab+sc" leaves "Vab" in strData and puts "sc" in strSecondary.
        /// Without '+' both are left as they are, so strSecondary stays null.
        /// </summary>
        protected virtual void SeparateBaseAndSecondaryData(ref string strData, ref string strSecondary)
        {
            int n = strData.IndexOf("+");
            if (n == -1)
            {
                return;
            }

            strSecondary = strData.Substring(n + 1);
            strData = strData.Substring(0, n);
        }
        
        /// <summary>
        /// Rebuilds the list in the part of speech's kind order, taking and removing the first
        /// value of each kind or using InsertedNone when there is none. Example: kinds A, B, C and
        /// list [c, a] give [a, B.InsertedNone, c]. Leftovers, such as a second value of one kind,
        /// set strError and leave list holding only those leftovers.
        /// </summary>
        internal static void NormalizeFieldValues(MorphPartOfSpeech morphPartOfSpeech, List<MorphFieldValue> list, ref string strError)
        {
            List<MorphFieldValue> listNormalized = new List<MorphFieldValue>();
            foreach (MorphFieldKind kind in morphPartOfSpeech.FieldKinds)
            {
                int n = list.FindIndex(val => val.FieldKind == kind);
                if (n == -1)
                {
                    listNormalized.Add(kind.InsertedNone);
                }
                else
                {
                    listNormalized.Add(list[n]);
                    list.RemoveAt(n);
                }
            }

            if (list.Count > 0)
            {
                strError = StringUtility.FormatInvariant("Can't normalize. Too many field values. (remainder: {0})", list.Count);
                return;
            }

            // list is empty at this point, so AddRange turns it into the normalized list in place,
            // which the caller's result shares.
            list.AddRange(listNormalized);
        }

        /// <summary>
        /// A bracketed group becomes one set without its brackets, and every other character is a
        /// set on its own: "s[ab]c" gives s, ab, c. An unclosed '[' returns null.
        /// </summary>
        private static string[] SplitIntoSets(string strCodes)
        {
            List<string> list = new List<string>();

            int nCount = strCodes.Length;
            for (int i = 0; i < nCount; i++)
            {
                if (strCodes[i] == '[')
                {
                    int nEnd = strCodes.IndexOf(']', i);
                    if (nEnd == -1)
                    {
                        return null;
                    }

                    list.Add(strCodes.Substring(i + 1, nEnd - i - 1));
                    i = nEnd;
                }
                else
                {
                    list.Add(strCodes.Substring(i, 1));
                }
            }

            return list.ToArray();
        }
        /// <summary>
        /// Reverses SplitIntoSets for nCount sets from nIndex by re-bracketing sets longer than one
        /// character, so s, ab, c give "s[ab]c", while a group that held one character comes back
        /// without brackets.
        /// </summary>
        private static string JoinSets(string[] aSets, int nIndex, int nCount)
        {
            string ret = String.Empty;

            for (int i = nIndex, nLimit = nIndex + nCount; i < nLimit; i++)
            {
                bool bBracket = (aSets[i].Length > 1);
                if (bBracket)
                {
                    ret += '[';
                }
                ret += aSets[i];
                if (bBracket)
                {
                    ret += ']';
                }
            }

            return ret;
        }
    }
}
