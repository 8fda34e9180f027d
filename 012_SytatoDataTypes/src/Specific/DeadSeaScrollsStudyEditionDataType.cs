/*
 * Validates, stores, parses and displays Dead Sea Scrolls study edition references made of a
 * document code, an optional piece code and an optional line code. TryCreateReference checks each
 * part against an anchored regex assembled from shared pattern fragments, and both the byte loader
 * and the parsed reference go through that check or an equivalent one. Rendering first joins the
 * parts into a compact coded string, then runs a fixed chain of regex replacements that expand
 * single-letter codes into punctuation and words such as "Frag.", "Col." and "recto". The order of
 * that chain matters, because later patterns would otherwise match text that earlier ones produce
 * or should have consumed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

using Sytato.DataTypes.RichText;

namespace Sytato.DataTypes.Specific
{
	/// <summary>Dead Sea Scrolls Study Edition data type supports references such as "1Q28 orda 1 2"
	///   and "4QExodd 3-4"</summary>
	public sealed class DeadSeaScrollsStudyEditionDataType : StandardDataType<DeadSeaScrollsStudyEditionReference>
	{
		/// <summary>
		/// Initialize must run on the new instance before it is handed out, since the constructor
		/// is private and does nothing beyond the base call.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new DeadSeaScrollsStudyEditionDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Only rejects a null or empty document; unlike TryCreateReference it does not check the
		/// parts against the regexes.
		/// </summary>
		public DeadSeaScrollsStudyEditionReference CreateReference(string strDocument, string strPiece, string strLine)
		{
			if (StringUtility.IsNullOrEmpty(strDocument))
				throw new ArgumentException("Document must be non-empty.", "strDocument");

			return new DeadSeaScrollsStudyEditionReference(this, strDocument, strPiece, strLine);
		}

		public override int? MaxSortKeyLength
		{
			get { return null; }
		}

		protected override DeadSeaScrollsStudyEditionReference LoadReferenceFromStringData(StringSegment segData)
		{
			return DeadSeaScrollsStudyEditionReference.FromData(this, segData.ToString());
		}

		/// <summary>
		/// Reads three length-prefixed strings in a fixed order: document, piece, line. Each out
		/// value is added to the running position, so with an offset of 10 and strings taking 5, 3
		/// and 4 bytes, reading ends at 22 and nBytesRead is 12. Parts that fail validation raise
		/// FormatException.
		/// </summary>
		protected override DeadSeaScrollsStudyEditionReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			int nBytesReadTotal = nOffset;
			int nCurrentOffset;
			string strDocument = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nBytesReadTotal, out nCurrentOffset);
			nBytesReadTotal += nCurrentOffset;
			string strPiece = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nBytesReadTotal, out nCurrentOffset);
			nBytesReadTotal += nCurrentOffset;
			string strLine = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nBytesReadTotal, out nCurrentOffset);
			nBytesReadTotal += nCurrentOffset;

			nBytesRead = nBytesReadTotal - nOffset;
			DeadSeaScrollsStudyEditionReference dssser = TryCreateReference(strDocument, strPiece, strLine);
			if (dssser == null) throw new FormatException();
			return dssser;
		}

		/// <summary>
		/// Parsing is delegated entirely, and a successful parse gets the full score of 100.
		/// </summary>
		protected override DeadSeaScrollsStudyEditionReference ParseStandardReferenceCore(
			string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			DeadSeaScrollsStudyEditionReference dssser = DeadSeaScrollsStudyEditionReference.Parse(this, strText);
			nScore = (dssser != null ? 100 : 0);

			return dssser;
		}

		/// <summary>
		/// The line is written only when the piece is non-empty. A piece of "N" is omitted and the
		/// line follows after a space, so "CD_A", "N", "3" becomes "CD–A 3". Otherwise the line
		/// follows a colon: "4Q175", "F1", "1K2" becomes "4Q175 F1:1K2" and then "4Q175 Frag. 1:1,
		/// 2".
		/// </summary>
		protected override string RenderStandardReferenceCore(DeadSeaScrollsStudyEditionReference reference,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(reference.Document);

			string strPiece = reference.Piece;
			if( strPiece != String.Empty )
			{
				bool isCD = (strPiece == "N");
				if( !isCD )
				{
					sb.Append( " " );
					sb.Append( strPiece );
				}

				string strLine = reference.Line;
				if (strLine != String.Empty)
				{
					sb.Append(isCD ? " " : ":" );
				}

				sb.Append( strLine );
			}

			string str = sb.ToString();

			// Separator codes come first: K gives a comma, P a plus, _ an en dash and D a dot. The
			// lookbehinds leave the P of NHP and the D of CD and NHD intact.
			str = s_reRenderComma.Replace( str, ", " );
			str = s_reRenderPlus.Replace( str, " + " );
			str = s_reRenderDash.Replace( str, "–" );
			str = s_reRenderDot.Replace( str, "." );

			str = s_reRender1QapGenar.Replace( str, "1QapGen ar" );
			str = s_reRenderFragB.Replace( str, " Frag. B" );
			// Cambridge must run before the column pattern, which would otherwise turn the "CC" of
			// "CTL CC" into " Col. C".
			str = s_reRenderCambridge.Replace( str, "$1 Cambridge Col. " );
			str = s_reRenderBodelian.Replace( str, " Bodleian Col. " );
			str = s_reRenderColumns.Replace( str, " Cols. " );
			str = s_reRenderColumn.Replace( str, " Col. $1" );
			// Runs before the single-fragment pattern, whose (?!rag) lookahead keeps the "Frags."
			// and "Frag." text already produced from being expanded again.
			str = s_reRenderFragments.Replace( str, " Frags. " );
			str = s_reRenderFragment.Replace( str, " Frag. $1" );

			str = s_reRenderArabicRoman.Replace( str, "$1 $2" );
			// The two-letter recto forms must precede the plain R pattern, which would otherwise
			// consume their R.
			str = s_reRenderRectoLower.Replace( str, " recto lower version" );
			str = s_reRenderRectoUpper.Replace( str, " recto upper version" );
			str = s_reRenderRecto.Replace( str, " recto" );
			str = s_reRenderVerso.Replace( str, " verso" );
			str = s_reRenderBottom.Replace( str, " bottom" );
			str = s_reRenderMiddle.Replace( str, " middle" );
			str = s_reRenderTop.Replace( str, " top" );

			str = s_reRenderUnit.Replace( str, " Unit $1" );
			// The (?!L) lookahead spares the T in the CTL document code.
			str = s_reRenderTitle.Replace( str, " title" );

			// Runs last, separating a letter from a following roman numeral, as in "aii" becoming
			// "a ii".
			str = s_reRenderFragmentColumn.Replace( str, "$1 $2" );

			return str;
		}

		/// <summary>
		/// Wraps the single plain-text rendering in one linked reference element tagged with the
		/// culture's language name; the using block closes that scope after the run is added.
		/// </summary>
		protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(DeadSeaScrollsStudyEditionReference reference,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			List<RichTextElement> listRichText = new List<RichTextElement>();

			using (RichTextUtility.AddScopedElement(listRichText, new RichTextReference
			{
				Language = infoCulture.Culture.LanguageName,
				Reference = reference,
				IsLink = true,
			}))
			{
				listRichText.Add(new RichTextRun { Text = RenderStandardReferenceCore(reference, infoCulture, style, context) });
			}

			return listRichText;
		}

		protected override object[] GetRenderValuesForReference(DeadSeaScrollsStudyEditionReference reference)
		{
			throw new InvalidOperationException();
		}

		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		protected override DeadSeaScrollsStudyEditionReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture,
			string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// The saved form is the type name, a dot, and the reference's own data string.
		/// </summary>
		internal string SaveReferenceToString(DeadSeaScrollsStudyEditionReference reference)
		{
			return Name + "." + reference.ToData();
		}

		/// <summary>
		/// Returns null instead of throwing on any invalid part, so callers can choose their own
		/// error. Empty piece and line strings skip their checks.
		/// </summary>
		internal DeadSeaScrollsStudyEditionReference TryCreateReference(string strDocument, string strPiece, string strLine)
		{
			if (strDocument.Length == 0)
				return null;

			if (!s_reDocument.Match(strDocument).Success)
				return null;

			if (strPiece != string.Empty && !s_rePiece.Match(strPiece).Success)
				return null;

			if (strLine != string.Empty && !s_reLine.Match(strLine).Success)
				return null;

			return new DeadSeaScrollsStudyEditionReference(this, strDocument, strPiece, strLine);
		}

		#region Private Methods and Data

		private DeadSeaScrollsStudyEditionDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// The fragments are combined with string.Format into list forms whose items are joined by
		/// the separator letters that rendering later expands, such as K, P and _.
		/// </summary>
		private static readonly string s_strDocumentForRegex = @"(?:[1-9]|1[01]|X)Q(?:[0-9]+(?:bis|[a-z]|FB)?|[a-zA-Z]+)?";
		private static readonly string s_strDocumentListForRegex = string.Format(@"{0}(?:[KP_](?:{0}|[0-9]+[a-z]?|[a-z]))*", s_strDocumentForRegex);

		private static readonly string s_strPieceForRegex = string.Format(
			@"(?:{0})?(?:C[lxvi]+)?(?:(?:C(?:i+v?|v))?FS?|CS?|[RV]|{0})[0-9]*C?[RV]?[lxvi]*[a-z]?[lxvi]*[A-CRV]?(?:B[1-9]?)?(?:[BT]O|M)?",
			s_strDocumentForRegex);
		private static readonly string s_strPieceListForRegex = string.Format(@"{0}(?:[KPpDb_](?:{0}|[0-9]*[lxvi]*[a-z]?[lxvi]*[A-CRV]?B?[lxvi]*|[lxvi]+[a-z]?|[a-z]))*", s_strPieceForRegex);

		private static readonly string s_strLineForRegex = @"[0-9]+[lxvi]*[a-z]?";
		private static readonly string s_strLineListForRegex = string.Format(@"{0}(?:[KP_]{0})*", s_strLineForRegex);

		/// <summary>
		/// Each final regex is anchored with ^ and $, so the whole part must match. The extra
		/// alternatives accept document and piece codes outside the general list patterns.
		/// </summary>
		private static readonly Regex s_reDocument = new Regex(@"^(?:" + s_strDocumentListForRegex
			+ @"|CTL|CD_[AB]|Mas[0-9]+[a-z]|GM|NH(?:D|N[AB]|PH?)|W(?:SG|MB)|XJ)$");
		private static readonly Regex s_rePiece = new Regex(@"^(?:" + s_strPieceListForRegex
			+ @"|[NT]|[BC]C[a-f]|U[123]i*v?(?:[KPpDb_]" + s_strPieceListForRegex + ")?|R[uL]|V)$");
		private static readonly Regex s_reLine = new Regex(@"^(?:" + s_strLineListForRegex + ")$");

		private static readonly Regex s_reRenderComma = new Regex("K");
		private static readonly Regex s_reRenderPlus   = new Regex("(?<!NH)P");
		private static readonly Regex s_reRenderDash   = new Regex("_");
		private static readonly Regex s_reRenderDot    = new Regex("(?<![CH])D");

		private static readonly Regex s_reRender1QapGenar = new Regex("1QapGenar");
		private static readonly Regex s_reRenderFragB = new Regex(@"\s*FB");
		private static readonly Regex s_reRenderBodelian = new Regex(@"\s*BC");
		private static readonly Regex s_reRenderCambridge = new Regex(@"(CTL)\s+CC");
		private static readonly Regex s_reRenderColumns = new Regex(@"\s*CS");
		private static readonly Regex s_reRenderColumn = new Regex(@"\s*C([lxvi]+|[A-C])");
		private static readonly Regex s_reRenderFragments = new Regex(@"\s*FS");
		private static readonly Regex s_reRenderFragment = new Regex(@"\s*F(?!rag)([1-9Aa-z])");
		private static readonly Regex s_reRenderArabicRoman = new Regex(@"([0-9])([lxvi])");
		private static readonly Regex s_reRenderRectoLower = new Regex(@"\s*RL");
		private static readonly Regex s_reRenderRectoUpper = new Regex(@"\s*Ru");
		private static readonly Regex s_reRenderRecto = new Regex(@"\s*R");
		private static readonly Regex s_reRenderVerso = new Regex(@"\s*V");
		private static readonly Regex s_reRenderBottom = new Regex(@"BO");
		/// <summary>
		/// The lookarounds keep the M in GM, WMB, codes such as "1QM", and Mas document codes from
		/// becoming " middle".
		/// </summary>
		private static readonly Regex s_reRenderMiddle = new Regex(@"(?<![GWQ])M(?!as[0-9]+[a-z])");
		private static readonly Regex s_reRenderTop = new Regex(@"TO");
		private static readonly Regex s_reRenderUnit = new Regex(@"\s*U([0-9]+)");
		private static readonly Regex s_reRenderTitle = new Regex(@"\s*T(?!L)");
		/// <summary>
		/// The letter class leaves out i, l, v and x, so a roman numeral is not split from its own
		/// letters.
		/// </summary>
		private static readonly Regex s_reRenderFragmentColumn = new Regex(@"(?<=\b|[PFSP_])([a-hjkm-uwyz])([lxvi]+)\b");

		#endregion
	}
}
