/*
 * Validates, stores, parses and renders references made of three strings: a document, a piece and
 * a line. Every reference built from bytes goes through TryCreateReference, which checks each part
 * against anchored regular expressions assembled from shared fragment strings. Binary loading
 * reads the three parts in order and throws FormatException when validation rejects them.
 * Rendering joins the parts and then runs a fixed chain of regex substitutions that expand code
 * letters into words. The chain's order matters because each step sees the previous step's output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;


namespace Sytato.DataTypes.Specific
{
	public sealed class DeadSeaScrollsStudyEditionDataType : StandardDataType<DeadSeaScrollsStudyEditionReference>
	{
		/// <summary>
		/// Either a number from 1 to 11 or X, then Q, then an optional number with an optional
		/// suffix or a run of letters; "4Q521" matches as 4, Q, 521.
		/// </summary>
		static private readonly string s_strDocumentForRegex = @"(?:[1-9]|1[01]|X)Q(?:[0-9]+(?:bis|[a-z]|FB)?|[a-zA-Z]+)?";
		/// <summary>
		/// One document followed by any number of K, P or _ separators, each leading to another
		/// document, a number with an optional letter, or a single letter; "4Q521K522" matches.
		/// </summary>
		static private readonly string s_strDocumentListForRegex = StringUtility.FormatInvariant(@"{0}(?:[KP_](?:{0}|[0-9]+[a-z]?|[a-z]))*", s_strDocumentForRegex);

		/// <summary>
		/// Embeds the document fragment, so a piece may begin with or consist of a document code.
		/// </summary>
		static private readonly string s_strPieceForRegex = StringUtility.FormatInvariant(@"(?:{0})?(?:C[lxvi]+)?(?:(?:C(?:i+v?|v))?FS?|CS?|[RV]|{0})[0-9]*C?[RV]?[lxvi]*[a-z]?[lxvi]*[A-CRV]?(?:B[1-9]?)?(?:[BT]O|M)?", s_strDocumentForRegex);
		/// <summary>
		/// Piece lists accept more separators than document lists: p, D and b are allowed in
		/// addition to K, P and _.
		/// </summary>
		static private readonly string s_strPieceListForRegex = StringUtility.FormatInvariant(@"{0}(?:[KPpDb_](?:{0}|[0-9]*[lxvi]*[a-z]?[lxvi]*[A-CRV]?B?[lxvi]*|[lxvi]+[a-z]?|[a-z]))*", s_strPieceForRegex);

		/// <summary>
		/// Digits, then optional letters from l, x, v, i, then an optional lowercase letter.
		/// </summary>
		static private readonly string s_strLineForRegex = @"[0-9]+[lxvi]*[a-z]?";
		static private readonly string s_strLineListForRegex = StringUtility.FormatInvariant(@"{0}(?:[KP_]{0})*", s_strLineForRegex);

		/// <summary>
		/// The ^ and $ anchors force the whole string to match, so a partial match is rejected; the
		/// extra alternatives admit fixed codes that the composed list pattern cannot produce.
		/// </summary>
		static private readonly Regex s_reDocument = new Regex(StringUtility.FormatInvariant(@"^(?:{0}|CTL|CD_[AB]|Mas[0-9]+[a-z]|GM|NH(?:D|N[AB]|PH?)|W(?:SG|MB)|XJ)$", s_strDocumentListForRegex));
		static private readonly Regex s_rePiece = new Regex(StringUtility.FormatInvariant(@"^(?:{0}|[NT]|[BC]C[a-f]|U[123]i*v?(?:[KPpDb_]{0})?|R[uL]|V)$", s_strPieceListForRegex));
		static private readonly Regex s_reLine = new Regex(StringUtility.FormatInvariant(@"^(?:{0})$", s_strLineListForRegex));

		static private readonly Regex s_reRenderComma = new Regex(@"K");
		/// <summary>
		/// The lookbehind keeps the P inside the NHP and NHPH document codes unchanged.
		/// </summary>
		static private readonly Regex s_reRenderPlus = new Regex(@"(?<!NH)P");
		static private readonly Regex s_reRenderDash = new Regex(@"_");
		/// <summary>
		/// Skips the D in CD_ and NHD codes.
		/// </summary>
		static private readonly Regex s_reRenderDot = new Regex(@"(?<![CH])D");
		static private readonly Regex s_reRender1QapGenar = new Regex(@"1QapGenar");
		static private readonly Regex s_reRenderFragB = new Regex(@"\s*FB");
		static private readonly Regex s_reRenderBodelian = new Regex(@"\s*BC");
		static private readonly Regex s_reRenderCambridge = new Regex(@"(CTL)\s+CC");
		static private readonly Regex s_reRenderColumns = new Regex(@"\s*CS");
		static private readonly Regex s_reRenderColumn = new Regex(@"\s*C([lxvi]+|[A-C])");
		static private readonly Regex s_reRenderFragments = new Regex(@"\s*FS");
		/// <summary>
		/// The (?!rag) guard stops this rule from re-matching the "Frag." text that earlier
		/// replacements insert.
		/// </summary>
		static private readonly Regex s_reRenderFragment = new Regex(@"\s*F(?!rag)([1-9Aa-z])");
		static private readonly Regex s_reRenderArabicRoman = new Regex(@"([0-9])([lxvi])");
		static private readonly Regex s_reRenderRectoLower = new Regex(@"\s*RL");
		static private readonly Regex s_reRenderRectoUpper = new Regex(@"\s*Ru");
		static private readonly Regex s_reRenderRecto = new Regex(@"\s*R");
		static private readonly Regex s_reRenderVerso = new Regex(@"\s*V");
		static private readonly Regex s_reRenderBottom = new Regex(@"BO");
		/// <summary>
		/// Leaves the M in GM, WMB and Mas codes untouched.
		/// </summary>
		static private readonly Regex s_reRenderMiddle = new Regex(@"(?<![GWQ])M(?!as[0-9]+[a-z])");
		static private readonly Regex s_reRenderTop = new Regex(@"TO");
		static private readonly Regex s_reRenderUnit = new Regex(@"\s*U([0-9]+)");
		/// <summary>
		/// (?!L) protects the T in CTL.
		/// </summary>
		static private readonly Regex s_reRenderTitle = new Regex(@"\s*T(?!L)");
		/// <summary>
		/// Splits a lowercase letter other than i, l, v or x from a following run of l, x, v, i
		/// letters.
		/// </summary>
		static private readonly Regex s_reRenderFragmentColumn = new Regex(@"(?<=\b|[PFSP_])([a-hjkm-uwyz])([lxvi]+)\b");


		/// <summary>
		/// The dtm argument is not used; Initialize runs before the instance is returned.
		/// </summary>
		static public DataType Create(DataTypeManager dtm, string strName)
		{
			DeadSeaScrollsStudyEditionDataType forNew = new DeadSeaScrollsStudyEditionDataType(strName);
			forNew.Initialize();
			return forNew;
		}

		override public int? MaxSortKeyLength
		{
			get { return null; }
		}

		override protected DeadSeaScrollsStudyEditionReference LoadReferenceFromStringData(StringSegment segData)
		{
			return DeadSeaScrollsStudyEditionReference.FromData(this, segData.ToString());
		}

		/// <summary>
		/// Reads document, piece and line as consecutive length-prefixed strings. nBytesRead covers
		/// all three fields.
		/// </summary>
		override protected DeadSeaScrollsStudyEditionReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			int nPos = nOffset;
			int nFieldBytesRead;

			string strDocument = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nPos, out nFieldBytesRead);
			nPos += nFieldBytesRead;

			string strPiece = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nPos, out nFieldBytesRead);
			nPos += nFieldBytesRead;

			string strLine = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nPos, out nFieldBytesRead);
			nPos += nFieldBytesRead;

			nBytesRead = nPos - nOffset;

			DeadSeaScrollsStudyEditionReference forCreated = TryCreateReference(strDocument, strPiece, strLine);

			if (forCreated == null)
			{
				// Raised when the decoded strings fail TryCreateReference's checks.
				throw new FormatException();
			}

			return forCreated;
		}

		override protected DeadSeaScrollsStudyEditionReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			// The score is all-or-nothing: 100 on success and 0 otherwise. Culture, context and
			// settings are ignored.
			DeadSeaScrollsStudyEditionReference forCreated = DeadSeaScrollsStudyEditionReference.Parse(this, strText);
			nScore = (forCreated != null) ? 100 : 0;
			return forCreated;
		}

		override protected string RenderStandardReferenceCore(DeadSeaScrollsStudyEditionReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(reference.Document);

			string strPiece = reference.Piece;
			// When the piece is empty, the line is not written either.
			if (strPiece != "")
			{
				// The piece "N" is never printed, and its line follows after a space instead of a
				// colon.
				bool firstPiece = strPiece == "N";
				if (!firstPiece)
				{
					sb.Append(" ");
					sb.Append(strPiece);
				}

				string strLine = reference.Line;
				if (strLine != "")
				{
					sb.Append(firstPiece ? " " : ":");
				}

				sb.Append(strLine);

			}

			// Trace: document "1QS", piece "Cv", line "3" joins to "1QS Cv:3". The column rule
			// turns this into "1QS Col. v:3", and no later rule changes it.
			string str = sb.ToString();

			str = s_reRenderComma.Replace(str, ", ");
			str = s_reRenderPlus.Replace(str, " + ");
			str = s_reRenderDash.Replace(str, "–");
			str = s_reRenderDot.Replace(str, ".");
			str = s_reRender1QapGenar.Replace(str, "1QapGen ar");
			str = s_reRenderFragB.Replace(str, " Frag. B");
			// The Cambridge rule must run before the Bodleian rule, because both patterns key on a
			// C.
			str = s_reRenderCambridge.Replace(str, "$1 Cambridge Col. ");
			str = s_reRenderBodelian.Replace(str, " Bodleian Col. ");
			str = s_reRenderColumns.Replace(str, " Cols. ");
			str = s_reRenderColumn.Replace(str, " Col. $1");
			str = s_reRenderFragments.Replace(str, " Frags. ");
			str = s_reRenderFragment.Replace(str, " Frag. $1");
			str = s_reRenderArabicRoman.Replace(str, "$1 $2");
			str = s_reRenderRectoLower.Replace(str, " recto lower version");
			str = s_reRenderRectoUpper.Replace(str, " recto upper version");
			str = s_reRenderRecto.Replace(str, " recto");
			str = s_reRenderVerso.Replace(str, " verso");
			str = s_reRenderBottom.Replace(str, " bottom");
			str = s_reRenderMiddle.Replace(str, " middle");
			str = s_reRenderTop.Replace(str, " top");
			str = s_reRenderUnit.Replace(str, " Unit $1");
			str = s_reRenderTitle.Replace(str, " title");
			str = s_reRenderFragmentColumn.Replace(str, "$1 $2");

			return str;
		}

		/// <summary>
		/// This type renders through RenderStandardReferenceCore, so these hooks throw
		/// InvalidOperationException when called.
		/// </summary>
		override protected object[] GetRenderValuesForReference(DeadSeaScrollsStudyEditionReference reference)
		{
			throw new InvalidOperationException();
		}

		override protected IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		override protected DeadSeaScrollsStudyEditionReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}


		internal string SaveReferenceToString(DeadSeaScrollsStudyEditionReference reference)
		{
			// Prefixes the type name and a dot to the reference's own data form.
			return Name + "." + reference.ToData();
		}

		/// <summary>
		/// Returns null instead of throwing. The document must be non-empty and match; piece and
		/// line may be empty, but if not empty they must match fully.
		/// </summary>
		internal DeadSeaScrollsStudyEditionReference TryCreateReference(string strDocument, string strPiece, string strLine)
		{
			if (strDocument.Length == 0)
				return null;
			if (!s_reDocument.IsMatch(strDocument))
				return null;
			if (strPiece != String.Empty && !s_rePiece.IsMatch(strPiece))
				return null;
			if (strLine != String.Empty && !s_reLine.IsMatch(strLine))
				return null;

			return new DeadSeaScrollsStudyEditionReference(this, strDocument, strPiece, strLine);
		}

		/// <summary>
		/// Kept private so that instances are obtained through Create, which also calls Initialize.
		/// </summary>
		private DeadSeaScrollsStudyEditionDataType(string strName) : base(strName)
		{
		}
	}

}
