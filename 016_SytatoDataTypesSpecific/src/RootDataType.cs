/*
 * Defines the data type for root references, each made of an analysis name, a language, text and
 * an optional homograph. References arrive in three forms: the period-separated data form read by
 * RootReference.FromData, a byte form of four length-prefixed strings, and the parsable
 * "analysis/language/text:homograph" form. Each path ends in TryCreateReference, which validates
 * the parts and normalizes the text. Parsing can fall back to the analysis and language of a
 * MorphDataType context, and rendering writes either a headword or the same slash form.
 */
using System;
using Sytato.DataTypes.Morph;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class RootDataType : StandardDataType<RootReference>
	{
        public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new RootDataType(strName);
			dt.Initialize();
			return dt;
		}

		public override int? MaxSortKeyLength { get { return null; } }		// this type can sort rather long strings

		protected override RootReference LoadReferenceFromStringData(StringSegment segData)
		{
			return RootReference.FromData(this, segData.ToString());
		}

		/// <summary>
		/// Reads analysis, language, text and homograph in that order, which is the order
		/// RootReference.SaveToBytes writes them, and reports the total bytes consumed. Invalid
		/// parts raise FormatException instead of returning null.
		/// </summary>
		protected override RootReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			int nOffsetLocal = nOffset;
			int nCountLocal;

			string strAnalysis = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetLocal, out nCountLocal);
			nOffsetLocal += nCountLocal;

			string strLanguage = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetLocal, out nCountLocal);
			nOffsetLocal += nCountLocal;

			string strText = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetLocal, out nCountLocal);
			nOffsetLocal += nCountLocal;

			string strHomograph = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetLocal, out nCountLocal);
			nOffsetLocal += nCountLocal;

			nBytesRead = nOffsetLocal - nOffset;

			var reference = TryCreateReference(strAnalysis, strLanguage, strText, strHomograph);
			if (reference == null)
				throw new FormatException();
			return reference;
		}

		/// <summary>
		/// A complete slash form scores 100. Otherwise, when the context is a MorphDataType, the
		/// context's analysis and language are prefixed and the text is retried; for bare text the
		/// first period becomes the homograph separator, so "run.2" is retried as prefix + "run:2".
		/// A failure leaves a score of 0 and a null result.
		/// </summary>
		protected override RootReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			strText = StringUtility.NormalizeString(strText);
			var reference = RootReference.Parse(this, strText);
			nScore = (reference != null) ? 100 : 0;

			var dictContext = context as MorphDataType;
			if (dictContext != null && nScore < 100)
			{
				string strBasePrefix = dictContext.AnalysisName + "/" + dictContext.Language + "/";
				string strSuffix = "";

				// Only text with no slash and no colon counts as bare, so text that already uses
				// those separators keeps them unchanged.
				if (strText.IndexOf('/') == -1 && strText.IndexOf(':') == -1)
				{
					string[] astr = strText.Split(new[] { '.' }, 2);
					if (astr.Length == 2)
					{
						strSuffix = ":" + astr[1];
						strText = astr[0];
					}
				}

				reference = RootReference.Parse(this, strBasePrefix + strText + strSuffix);
				nScore = (reference != null) ? 100 : 0;
			}

			return reference;
		}

		protected override string RenderStandardReferenceCore(RootReference reference, StandardDataTypeCultureInfo infoCulture,
			DataTypeRenderStyle style, object context)
		{
			// Note that 'context' is ignored here for roots because there is only one possible thing to return.
			if (style == DataTypeRenderStyle.Headword)
				return (reference.Homograph.Length > 0) ? reference.Text + " " + reference.Homograph : reference.Text;

			// Writes "analysis/language/text", adding ":homograph" only when one exists, which is
			// the shape Parse splits.
			var sbRet = new System.Text.StringBuilder();
			sbRet.Append(reference.Analysis);
			sbRet.Append("/");
			sbRet.Append(reference.Language);
			sbRet.Append("/");
			sbRet.Append(reference.Text);
			if (reference.Homograph.Length > 0)
			{
				sbRet.Append(":");
				sbRet.Append(reference.Homograph);
			}
			return sbRet.ToString();
		}

		/// <summary>
		/// Throws on any call, as do GetFormatProvider and BuildParsedReferenceCore below.
		/// </summary>
		protected override object[] GetRenderValuesForReference(RootReference reference)
		{
			throw new InvalidOperationException();
		}

		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		protected override RootReference BuildParsedReferenceCore(System.Collections.Generic.SortedList<string, object> listFields, Culture culture,
			string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Prefixes the data form with the type name and a period, giving a string shaped like
		/// "Name.analysis.language.text.homograph".
		/// </summary>
		internal string SaveReferenceToString(RootReference reference)
		{
			return Name + "." + reference.ToData();
		}

		/// <summary>
		/// Returns null instead of throwing in these cases: an invalid analysis, an unrecognized
		/// language, empty text, or, when a homograph is given, text starting with '/' or a
		/// homograph containing '/' or ':'. With no homograph, text may start with '/'. The text is
		/// normalized only after these checks pass.
		/// </summary>
		internal RootReference TryCreateReference(string strAnalysis, string strLanguage, string strText, string strHomograph)
		{
			if (!AnalyzedTextUtility.IsValidAnalysis(strAnalysis))
				return null;

			LanguageName ln;
			if (!AnalyzedTextUtility.TryGetLanguage(strLanguage, out ln))
				return null;

			// In parsable strings (X/L/Y.homograph), we have no good way to differentiate between Y containing a period
			// and a homograph.  We need to disallow the text from starting with a forward slash and the homograph from
			// containing a forward slash or colon.
			if (strText.Length == 0 || ((!string.IsNullOrEmpty(strHomograph)) && (strText[0] == '/' || ContainsChar(strHomograph, '/', ':'))))
				return null;

			strText = StringUtility.NormalizeString(strText);

			return new RootReference(this, strAnalysis, ln, strText, strHomograph);
		}

		private RootDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Linear scan; the only caller passes a string already checked to be non-empty.
		/// </summary>
		private static bool ContainsChar(string str, char chTest1, char chTest2)
		{
			foreach (char ch in str)
			{
				if (ch == chTest1 || ch == chTest2)
					return true;
			}
			return false;
		}
	}
}
