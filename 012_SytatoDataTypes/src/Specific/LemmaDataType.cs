/*
 * Defines a data type whose values are lemma references made of an analysis name, a language, a
 * text and an optional homograph, and converts them to and from strings, bytes and rich text.
 * Input from callers, binary data and parsed text all goes through TryCreateReference, which
 * checks the parts and builds the LemmaReference. CreateReference wraps it with stricter argument
 * checks and turns its failures into exceptions. Parsing can fall back to a short form when the
 * context is a MorphDataType. The non-display rendering is analysis/language/text, followed by
 * :homograph when there is one.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.Globalization;

namespace Sytato.DataTypes.Specific
{
    #region LemmaDataType

    public sealed class LemmaDataType : StandardDataType<LemmaReference>
    {
        #region Constructors

        /// <summary>
        /// The type must be initialized before it is handed out; the manager argument plays no part
        /// in building it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var type = new LemmaDataType(strName);

            type.Initialize();

            return type;
        }

        private LemmaDataType(string strName)
            : base(strName)
        {
        }

        #endregion

        #region LemmaDataType

        /// <summary>
        /// Public, throwing front end: each rule below raises ArgumentException, and whatever
        /// passes is NFC-normalized and rechecked by TryCreateReference. A null homograph becomes
        /// empty.
        /// </summary>
        public LemmaReference CreateReference(string strAnalysis, LanguageName language, string strText, string strHomograph)
        {
            if (StringUtility.IsNullOrEmpty(strAnalysis)) { throw new System.ArgumentException("Analysis must be non-empty.", "strAnalysis"); }
            if (language.Region.Length != 0) { throw new System.ArgumentException("Regional language codes are not supported.", "language"); }
            if (StringUtility.IsNullOrEmpty(strText)) { throw new System.ArgumentException("Text must be non-empty.", "strText"); }
            if (strText.IndexOf('·') >= 0) { throw new System.ArgumentException("Text must not contain a middle-dot.", "strText"); }
            if (strHomograph == null) { strHomograph = string.Empty; }

            // A text that starts with '/' is treated as a regex, which relaxes the colon rule and
            // forbids a homograph.
            bool bRegex = strText[0] == '/';

            if (strAnalysis.IndexOf('.') >= 0) { throw new System.ArgumentException("Analysis must not contain a period.", "strAnalysis"); }
            // ':' separates text from homograph in the rendered form, so a plain text containing
            // it would parse back split in two.
            if (!bRegex && strText.IndexOf(':') >= 0) { throw new System.ArgumentException("Non-regex text should not contain a colon, because round-trip parse/render will fail.", "strText"); }
            if (bRegex && strHomograph.Length != 0) { throw new System.ArgumentException("Homograph not permitted with regex.", "strText"); }

            // Normalize
            if (!strText.IsNormalized(System.Text.NormalizationForm.FormC)) { strText = strText.Normalize(System.Text.NormalizationForm.FormC); }

            var reference = TryCreateReference(strAnalysis, language.ToString(), strText, strHomograph);

            // Reached only for failures CreateReference does not check itself, such as an analysis
            // that is not ASCII letters and digits.
            if (reference == null) { throw new System.ArgumentException("One or more of the parameter values are invalid."); }

            return reference;
        }

        /// <summary>
        /// Non-throwing check used by CreateReference and LoadReferenceFromBytes: it returns null
        /// instead of failing. The language arrives as a string and must parse with
        /// LanguageName.TryCreate and carry no region.
        /// </summary>
        internal LemmaReference TryCreateReference(string strAnalysis, string strLanguage, string strText, string strHomograph)
        {
            if (!IsValidAnalysis(strAnalysis)) { return null; }
            if (strLanguage.Length == 0) { return null; }

            LanguageName ln;

            if (!LanguageName.TryCreate(strLanguage, out ln)) { return null; }
            if (ln.Region.Length != 0) { return null; } // LemmaReference does not support regional languages.

            if (strText.Length == 0) { return null; }
            // Homograph rules apply only when a homograph is present: the text must not be a
            // regex, and the homograph must not contain '/' or ':'.
            if (!string.IsNullOrEmpty(strHomograph))
            {
                if (strText[0] == '/') { return null; }
                if (ContainsChar(strHomograph, '/', ':')) { return null; }
            }

            // Normalize
            if (!strText.IsNormalized(System.Text.NormalizationForm.FormC)) { strText = strText.Normalize(System.Text.NormalizationForm.FormC); }

            return new LemmaReference(this, strAnalysis, ln, strText, strHomograph);
        }

        #endregion

        #region DataType

        /// <summary>
        /// Null means no fixed limit on sort key length.
        /// </summary>
        public override int? MaxSortKeyLength
        {
            get { return null; }
        }

        #endregion

        #region IStandardDataType

        protected override LemmaReference LoadReferenceFromStringData(Utility.StringSegment segData)
        {
            return LemmaReference.FromData(this, segData.ToString());
        }

        /// <summary>
        /// Reads four length-prefixed strings in a fixed order: analysis, language, text,
        /// homograph. The offset moves past each one, so nBytesRead spans all four. Any content
        /// that TryCreateReference rejects becomes a FormatException.
        /// </summary>
        protected override LemmaReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            int nIndex = nOffset;
            int nCount;

            string strAnalysis = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nIndex, out nCount); nIndex += nCount;
            string strLanguage = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nIndex, out nCount); nIndex += nCount;
            string strText = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nIndex, out nCount); nIndex += nCount;
            string strHomograph = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nIndex, out nCount); nIndex += nCount;

            nBytesRead = nIndex - nOffset;

            var reference = TryCreateReference(strAnalysis, strLanguage, strText, strHomograph);

            if (reference == null) { throw new System.FormatException(); }

            return reference;
        }

        /// <summary>
        /// Tries the full analysis/language/text[:homograph] form first and scores 100 on success
        /// or 0 on failure.
        /// </summary>
        protected override LemmaReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            if (!strText.IsNormalized(System.Text.NormalizationForm.FormC)) { strText = strText.Normalize(System.Text.NormalizationForm.FormC); }

            LemmaReference reference = LemmaReference.Parse(this, strText);
            nScore = (reference != null) ? 100 : 0;

            if (nScore < 100)
            {
                // Check to see if they're using a restricted form.
                var morphtype = context as MorphDataType;

                // Short form: when the context is a MorphDataType, its analysis name and language
                // are put in front. For example, "logos.2" becomes "A/L/logos:2", where A and L
                // are the context's analysis name and language.
                if (morphtype != null)
                {
                    string strPrefix = morphtype.AnalysisName + "/" + morphtype.Language + "/";
                    string strSuffix = "";

                    // A dot is reinterpreted only when the text has no '/' or ':'. Splitting into
                    // at most two parts means "a.b.c" gives text "a" and homograph "b.c".
                    if (strText.IndexOf('/') == -1 && strText.IndexOf(':') == -1)
                    {
                        // A typed '.' stands in for the homograph separator.
                        var args = strText.Split(new char[] { '.' }, 2);

                        if (args.Length == 2)
                        {
                            strSuffix = ":" + args[1];
                            strText = args[0];
                        }
                    }

                    reference = LemmaReference.Parse(this, strPrefix + strText + strSuffix);

                    nScore = (reference != null) ? 100 : 0;
                }
            }

            return reference;
        }

        /// <summary>
        /// Display style gives the text and homograph separated by a space. All other styles give
        /// the slash form that Parse accepts.
        /// </summary>
        protected override string RenderStandardReferenceCore(LemmaReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            if (style == DataTypeRenderStyle.Display)
            {
                if (reference.Homograph.Length != 0)
                {
                    return reference.Text + " " + reference.Homograph;
                }
                else
                {
                    return reference.Text;
                }
            }

            var sb = new System.Text.StringBuilder();

            sb.Append(reference.Analysis);
            sb.Append("/");
            sb.Append(reference.Language);
            sb.Append("/");
            sb.Append(reference.Text);
            if (reference.Homograph.Length > 0)
            {
                sb.Append(":");
                sb.Append(reference.Homograph);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Wraps the string rendering in a single run. The run is tagged with the reference's
        /// language code, rebuilt without a region.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(LemmaReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            return ListUtility.CreateReadOnlyCollection<RichTextElement>(
                new RichTextRun()
                {
                    Text = RenderStandardReferenceCore(reference, infoCulture, style, context),
                    Language = new LanguageName(reference.Language.Language)
                }
            );
        }

        #endregion
        #region NOT USED - INSTEAD WE CUSTOM RENDER STANDARD REFERENCE

        /// <summary>
        /// These formatting hooks throw because parsing and rendering are handled entirely by the
        /// Core overrides above.
        /// </summary>
        protected override object[] GetRenderValuesForReference(LemmaReference reference)
        {
            throw new System.InvalidOperationException();
        }

        protected override System.IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new System.InvalidOperationException();
        }

        protected override LemmaReference BuildParsedReferenceCore(System.Collections.Generic.SortedList<string, object> listFields, Globalization.Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new System.InvalidOperationException();
        }

        #endregion

        public override bool SupportsWildcards
        {
            get { return true; }
        }

        /// <summary>
        /// Puts the type name and a period in front of the reference's data string.
        /// </summary>
        internal string SaveReferenceToString(LemmaReference reference)
        {
            return Name + "." + reference.ToData();
        }

        #region Validation Helpers

        static bool ContainsChar(string str, char chTest1, char chTest2)
        {
            foreach (var ch in str)
            {
                if (ch == chTest1 || ch == chTest2) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Accepts only ASCII letters and digits. An empty string is rejected by the final length
        /// check.
        /// </summary>
        static bool IsValidAnalysis(string strAnalysis)
        {
            foreach (var ch in strAnalysis)
            {
                if (ch >= 'a' && ch <= 'z') continue;
                if (ch >= '0' && ch <= '9') continue;
                if (ch >= 'A' && ch <= 'Z') continue;

                return false;
            }

            return strAnalysis.Length > 0;
        }

        #endregion
    }

    #endregion
}
