/*
 * Defines the lemma data type, whose references have four parts: analysis, language, text and an
 * optional homograph. The standard text form is "analysis/language/text" followed by ":homograph"
 * when one is present, and the human form is the text followed by a space and the homograph. Byte
 * loading reads the four parts and checks them through TryCreateReference, while string loading
 * and parsing go through LemmaReference. Parsing first tries the full form; with a MorphDataType
 * context it then supplies that type's analysis and language and reads "text.homograph". The
 * generic field-based parse and render hooks are not supported here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.DataTypes.Core;
using Sytato.DataTypes.Morph;

namespace Sytato.DataTypes.Specific
{
	#region LemmaDataType
	public sealed class LemmaDataType : StandardDataType<LemmaReference>
	{
		#region Creation / Initialization

		/// <summary>
		/// The manager argument is not used; Initialize runs after construction, before the type is
		/// returned.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			LemmaDataType dataType = new LemmaDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		private LemmaDataType(string strName)
			: base(strName)
		{
		}
		#endregion

		#region Public Properties/Methods
		/// <summary>
		/// Null means lemma sort keys have no maximum length.
		/// </summary>
		public override int? MaxSortKeyLength
        {
            get
            {
                return null;
            }
        }

        internal string SaveReferenceToString(LemmaReference reference)
		{
			return Name + '.' + reference.ToData();
		}

        /// <summary>
        /// Returns null rather than throwing when the analysis is invalid, the language is unknown
        /// or the text is empty. When a homograph is present, it also returns null if the text
        /// starts with '/' or the homograph contains '/' or ':'. The text is normalized only after
        /// these checks pass.
        /// </summary>
        internal LemmaReference TryCreateReference(string strAnalysis, string strLanguage, string strText, string strHomograph)
        {
            if (!AnalyzedTextUtility.IsValidAnalysis(strAnalysis))
                return null;
            LanguageName nLanguage;
            if (!AnalyzedTextUtility.TryGetLanguage(strLanguage, out nLanguage))
                return null;
            if (strText.Length == 0)
                return null;
            if (!string.IsNullOrEmpty(strHomograph))
            {
                if (strText[0] == '/' || ContainsChar(strHomograph, '/', ':'))
                    return null;
            }
            strText = StringUtility.NormalizeString(strText);

            return new LemmaReference(this, strAnalysis, nLanguage, strText, strHomograph);
        }

        private static bool ContainsChar(string str, char chTest1, char chTest2) {
			foreach (char ch in str) {
				if (ch == chTest1 || ch == chTest2)
					return true;
			}
			return false;
		}
        #endregion

        #region StandardDataType Overrides: Loading and Accessing Data

        protected override LemmaReference LoadReferenceFromStringData(StringSegment segData)
		{
            return LemmaReference.FromData(this, segData.ToString());
		}

        /// <summary>
        /// Reads analysis, language, text and homograph as four length-prefixed strings, in that
        /// order, and reports their total size in nBytesRead. The FormatException for invalid parts
        /// is thrown after nBytesRead is set.
        /// </summary>
        protected override LemmaReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
            int nStartOffset = nOffset;
            int nObtained;
            string strAnalysis = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nObtained);
			nOffset += nObtained;
            string strLanguage = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nObtained);
            nOffset += nObtained;
            string strText = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nObtained);
			nOffset += nObtained;
            string strHomo = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nObtained);
			nOffset += nObtained;
			nBytesRead = nOffset - nStartOffset;

            LemmaReference reference = TryCreateReference(strAnalysis, strLanguage, strText, strHomo);
			if (reference == null)
				throw new FormatException();
			return reference;
		}
		#endregion

		#region StandardDataType Overrides: Parsing

		/// <summary>
		/// The score is 100 on a successful parse and 0 otherwise.
		/// </summary>
		protected override LemmaReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			strText = StringUtility.NormalizeString(strText);
            LemmaReference result = LemmaReference.Parse(this, strText);
			nScore = (result != null) ? 100 : 0;

			MorphDataType morph = context as MorphDataType;
            // Fallback example: with analysis "M" and language "L", the input "run.2" is tried as
            // "M/L/run:2". Only the first '.' splits, so "a.b.c" becomes text "a" with homograph
            // "b.c". Input that already contains '/' or ':' is not split.
            if (morph != null && nScore < 100)
            {
                string strMorphForm = morph.AnalysisName + '/' + morph.Language.ToString() + '/';
                string strHomo = "";
                if (strText.IndexOf('/') == -1 && strText.IndexOf(':') == -1)
                {
                    string[] astrTextHomo = strText.Split(new char[] { '.' }, 2, StringSplitOptions.None);
                    if (astrTextHomo.Length == 2)
                    {
                        strHomo = ':' + astrTextHomo[1];
                        strText = astrTextHomo[0];
                    }
                }
                result = LemmaReference.Parse(this, strMorphForm + strText + strHomo);
                nScore = (result != null) ? 100 : 0;
            }
			return result;
		}

        protected override string RenderStandardReferenceCore(LemmaReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {


            // For text "run" and homograph "2", the human style gives "run 2" and the standard
            // style gives "M/L/run:2"; an empty homograph drops the suffix in both.
            if (style == DataTypeRenderStyle.Human) {
                if (reference.Homograph.Length > 0)
                    return reference.Text + ' ' + reference.Homograph;
                return reference.Text;
            }
            else {
                StringBuilder sb = new StringBuilder();
                sb.Append(reference.Analysis);
                sb.Append('/');
                sb.Append(reference.Language);
                sb.Append('/');
                sb.Append(reference.Text);
                if (reference.Homograph.Length > 0) {
                    sb.Append(':');
                    sb.Append(reference.Homograph);
                }
                return sb.ToString();
            }
        }

		/// <summary>
		/// Always throws InvalidOperationException; lemma parsing and rendering are done by
		/// ParseStandardReferenceCore and RenderStandardReferenceCore instead.
		/// </summary>
		protected override object[] GetRenderValuesForReference(LemmaReference reference)
		{
			throw new InvalidOperationException();
		}

		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		protected override LemmaReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}

		#endregion

		#region DataType Overrides: Initialization

		/// <summary>
		/// Always true, so wildcards are allowed for this type.
		/// </summary>
		public override bool SupportsWildcards {
			get { return true; }
		}
		#endregion
	}
	#endregion
}
