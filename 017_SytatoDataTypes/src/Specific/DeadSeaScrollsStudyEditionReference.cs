/*
 * Identifies a location by three strings (document, piece and line) and carries the data type it
 * belongs to. Equality, ordering, hashing, sort keys and byte serialization all work on those
 * three fields in the same document, piece, line order. Parse turns loosely written text into the
 * dotted "document.piece.line" form through a fixed sequence of regex rewrites. FromData reads
 * that dotted form strictly. Both then hand the pieces to the data type's TryCreateReference,
 * which decides whether the reference exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// Immutable: every field is readonly and is set only by the internal constructor, which does
	/// not validate. A missing piece or line is held as "", which is how TryFromString fills absent
	/// parts and how ToData detects them.
	/// </summary>
	public class DeadSeaScrollsStudyEditionReference : DataTypeReference, IEquatable<DeadSeaScrollsStudyEditionReference>, IComparable<DeadSeaScrollsStudyEditionReference>
	{
		/// <summary>
		/// Writes the data type's name under "dt" and the document, piece and line, the keys the other references use.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// Only the data type's name is written, not the data type object itself.
			info.AddValue("dt", m_dt.Name);
			info.AddValue("document", m_strDocument);
			info.AddValue("piece", m_strPiece);
			info.AddValue("line", m_strLine);
		}

		/// <summary>
		/// These must be non-null, because GetHashCode calls GetHashCode on each string.
		/// TryFromString always supplies non-null strings, since Split never yields null elements.
		/// </summary>
		private readonly DeadSeaScrollsStudyEditionDataType m_dt;
		private readonly string m_strDocument;
		private readonly string m_strPiece;
		private readonly string m_strLine;

		public DeadSeaScrollsStudyEditionDataType DataType
		{
			get
			{
				return m_dt;
			}
		}

		public string Document
		{
			get
			{
				return m_strDocument;
			}
		}

		public string Piece
		{
			get
			{
				return m_strPiece;
			}
		}

		public string Line
		{
			get
			{
				return m_strLine;
			}
		}

		public bool Equals(DeadSeaScrollsStudyEditionReference other)
		{
			// Data types are compared with != before any field, so references from different data
			// types are never equal, even with identical strings.
			if (null == other || this.DataType != other.DataType)
				return false;
			return m_strDocument == other.m_strDocument && m_strPiece == other.m_strPiece && m_strLine == other.m_strLine;
		}

		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as DeadSeaScrollsStudyEditionReference);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DeadSeaScrollsStudyEditionReference);
		}

		public override int GetHashCode()
		{
			// The data type is left out of the hash. Equal references still get equal hashes,
			// because Equals also requires equal strings.
			return HashCodeUtility.CombineHashCodes(m_strDocument.GetHashCode(), m_strPiece.GetHashCode(), m_strLine.GetHashCode());
		}
		
		public int CompareTo(DeadSeaScrollsStudyEditionReference other)
		{
			// A null reference sorts first, so any instance compares greater than null.
			if (null == other)
				return 1;
			// Ordering across data types is refused with an exception, whereas Equals just returns
			// false.
			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");
			return s_comparison(this, other);
		}

		/// <summary>
		/// Compares document first, then piece, then line, each with an ordinal, case-sensitive
		/// comparison. The comparison is not numeric: CompareOrdinal("10", "9") is negative because
		/// '1' (0x31) &lt; '9' (0x39), so piece "10" sorts before piece "9".
		/// </summary>
		private static readonly Func<DeadSeaScrollsStudyEditionReference, DeadSeaScrollsStudyEditionReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<DeadSeaScrollsStudyEditionReference>
			((left, right) => string.CompareOrdinal(left.m_strDocument, right.m_strDocument),
				(left, right) => string.CompareOrdinal(left.m_strPiece, right.m_strPiece),
				(left, right) => string.CompareOrdinal(left.m_strLine, right.m_strLine));

		public override int CompareTo(DataTypeReference other)
		{
			return CompareTo(DataType.CastReference(other, "other"));
		}

		public override int CompareTo(object obj)
		{
			// An object that is not a DataTypeReference reaches the DataTypeReference overload as
			// null.
			return CompareTo(obj as DataTypeReference);
		}

		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			// The `as` cast turns a reference of another type into null, and CompareTo(null)
			// returns 1. Such a reference is therefore reported as this one lying after it, rather
			// than raising the wrong-data-type exception.
			return new RangeCompare(CompareTo(other as DeadSeaScrollsStudyEditionReference));
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// Joins the UTF-8 bytes of the three fields in the same order that s_comparison uses.
			// The call is identical to GetPastEndSortKey except that the fifth argument is
			// ZeroByte here and OneByte there.
			return GetBytesUtility.JoinBytes(aby, nOffset, null,
					DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte, new GetBytesHandler[] {
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strDocument)),
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strPiece)),
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strLine)) });
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// A point reference is not a range, so its start key is the same as its own sort key.
			return GetSortKey(aby, nOffset);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// Each field is written with a length prefix rather than a separator, so the boundary
			// of each string is explicit whatever characters it holds.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, null, new GetBytesHandler[] {
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strDocument, a, n),
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strPiece, a, n),
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strLine, a, n) });
		}

		public override bool IsRange
		{
			get
			{
				return false;
			}
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// Both ends are this same instance, consistent with IsRange returning false.
			refStart = this;
			refEnd = this;
		}

		public override int ComparePastEndTo(DataTypeReference other)
		{
			// As with CompareToRange, a reference of another type becomes null here, and the
			// comparison then returns 1.
			return ComparePastEndTo(other as DeadSeaScrollsStudyEditionReference);
		}

		public int ComparePastEndTo(DeadSeaScrollsStudyEditionReference other)
		{
			// This treats the position just past this reference. Against a different reference the
			// plain order holds; against an equal one the past-end position is later. For example,
			// A.1.2 against A.1.2 gives 1, while A.1.2 against A.1.3 gives a negative number.
			int nCompare = CompareTo(other);
			if (0 != nCompare)
				return nCompare;
			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(other as DeadSeaScrollsStudyEditionReference);
		}

		public int ComparePastEndToPastEnd(DeadSeaScrollsStudyEditionReference other)
		{
			// Both positions are shifted past their references by the same amount, so the plain
			// comparison already orders them.
			return CompareTo(other);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null,
					DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte, new GetBytesHandler[] {
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strDocument)),
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strPiece)),
						GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strLine)) });
		}

		public override string SaveToString()
		{
			// The text form is produced by the data type, not by ToData.
			return DataType.SaveReferenceToString(this);
		}

		protected sealed override DataType DataTypeCore
		{
			get
			{
				return DataType;
			}
		}

		internal DeadSeaScrollsStudyEditionReference(DeadSeaScrollsStudyEditionDataType dt, string strDocument, string strPiece, string strLine)
		{
			// No checks are made here; callers such as dt.TryCreateReference are what decide
			// validity.
			m_dt = dt;
			m_strDocument = strDocument;
			m_strPiece = strPiece;
			m_strLine = strLine;
		}

		internal static DeadSeaScrollsStudyEditionReference FromData(DeadSeaScrollsStudyEditionDataType dt, string strData)
		{
			DeadSeaScrollsStudyEditionReference reference;
			// Only the strict dotted form is accepted: at most three '.'-separated parts, with no
			// regex normalization. For example, "4Q249a.1.2" splits into document "4Q249a", piece
			// "1" and line "2".
			if (!TryFromString(dt, strData, '.', out reference))
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));
			return reference;
		}

		internal static DeadSeaScrollsStudyEditionReference Parse(DeadSeaScrollsStudyEditionDataType dt, string strData)
		{
			// strData must be non-null. Uppercasing gives every later step a single case to work
			// on, so the lowercase table and the case-sensitive patterns see predictable input;
			// the keyword patterns use IgnoreCase because some letters are lowercased again below.
			string strParsed = strData.ToUpperInvariant();
			// Entries are applied in list order as plain ordinal substring replacements, each on
			// the result of the previous one. This restores the lowercase letters of the listed
			// document names after uppercasing.
			s_listToLowercaseDocuments.ForEach((p) => strParsed = strParsed.Replace(p.Key, p.Value));
			MatchEvaluator eval = ToLowerEvaluator;
			// Lowercases every run of l, x, v or i that follows some whitespace, leaving the
			// leading document token untouched. For example, "4Q249a COL II:3" becomes "4Q249a COl
			// ii:3".
			strParsed = s_reRomanNumeral.Replace(strParsed, eval);
			
			// Keywords are replaced by short codes, usually with a leading space so each becomes
			// its own token. Top, Middle and Bottom instead drop the preceding space and attach to
			// the token before them.
			strParsed = s_reParseTitle.Replace(strParsed, " T");
			strParsed = s_reParseUnit.Replace(strParsed, " U$1");
			strParsed = s_reParseTop.Replace(strParsed, "TO");
			strParsed = s_reParseMiddle.Replace(strParsed, "M");
			strParsed = s_reParseBottom.Replace(strParsed, "BO");
			// The upper and lower recto forms must run before the plain Recto rewrite. Otherwise
			// "RECTO UPPER" would become " R" followed by " UPPER".
			strParsed = s_reParseRectoUpper.Replace(strParsed, " Ru");
			strParsed = s_reParseRectoLower.Replace(strParsed, " RL");
			strParsed = s_reParseVerso.Replace(strParsed, " V");
			strParsed = s_reParseRecto.Replace(strParsed, " R");
			strParsed = s_reParseArabicRoman.Replace(strParsed, "$1$2");
			// The plural must run first: the singular pattern would otherwise read "FRAGMENTS" as
			// "FRAGMENT" plus the letter S and produce " Fs".
			strParsed = s_reParseFragments.Replace(strParsed, " FS");
			strParsed = s_reParseFragB.Replace(strParsed, "FB");
			// ToLowerEvaluator returns only group 1, which drops the matched "Frag" text, so " F"
			// is prepended again. For example, " FRAG 12" becomes " F1" followed by the untouched
			// "2", giving " F12".
			strParsed = s_reParseFragment.Replace(strParsed, m => " F" + ToLowerEvaluator(m));

			// Continuing the earlier example, " COl ii" matches with group "ii" and becomes "
			// Cii", giving "4Q249a Cii:3".
			strParsed = s_reParseColumn.Replace(strParsed, " C$1");
			strParsed = s_reParseColumns.Replace(strParsed, " CS");
			strParsed = s_reParseBodelian.Replace(strParsed, " BC");
			strParsed = s_reParseCambridge.Replace(strParsed, "$1 CC");
			strParsed = s_reSpecialColumnLetter.Replace(strParsed, eval);
			strParsed = s_reParse1QapGenar.Replace(strParsed, "1QapGenar");
			// Dash, plus and comma are turned into "_", "P" and "K", and any surrounding
			// whitespace is removed. This keeps grouped references as single tokens for
			// s_reParseFields.
			strParsed = s_reParseDash.Replace(strParsed, "_");
			strParsed = s_reParsePlus.Replace(strParsed, "P");
			strParsed = s_reParseComma.Replace(strParsed, "K");
			strParsed = s_reParseCaveFrag.Replace(strParsed, "$1$2");
			strParsed = s_reParseMasadaFrag.Replace(strParsed, m => "Mas" + m.Groups[1].Value + m.Groups[2].Value.ToLowerInvariant());
			strParsed = s_reParseLateRV.Replace(strParsed, "$1$2");
			strParsed = s_reParseFragVerseLetter.Replace(strParsed, eval);
			strParsed = s_reParseColumnFragment.Replace(strParsed, "$1$2");
			// Dots typed in the input become "D", so the only '.' characters TryFromString splits
			// on are the ones inserted when the fields are rebuilt below.
			strParsed = s_reParseDot.Replace(strParsed, "D");
			strParsed = s_reParseFragmentColumn.Replace(strParsed, "$1$2");

			// If the whole string does not match, every group reports Success false and the parsed
			// string becomes "".
			GroupCollection refGroups = s_reParseFields.Match(strParsed).Groups;
			bool fDocument = refGroups[1].Success;
			bool fPiece = refGroups[2].Success;
			bool fLine = refGroups[3].Success;
			string strFirst = refGroups[1].Value;
			string strSecond = refGroups[2].Value;
			string strThird = refGroups[3].Value;
			// A line group can only succeed inside a piece group, so the result is "doc",
			// "doc.piece" or "doc.piece.line". The example above gives "4Q249a.Cii.3".
			strParsed = fDocument ? strFirst + (fPiece ? "." + strSecond : "") + (fLine ? "." + strThird : "") : "";
			DeadSeaScrollsStudyEditionReference reference;
			// The fallback is built only when there is a piece but no line. It moves the piece
			// into the line position behind an "N" piece: fields 4Q249a and 3 give "4Q249a.N.3".
			string strNoLine = fPiece && !fLine ? strFirst + ".N." + strSecond : "";
			// The direct form is tried first and the "N" form second; null means the data type
			// accepted neither. An empty string is still passed on, and TryFromString splits it
			// into three empty parts.
			if (!TryFromString(dt, strParsed, '.', out reference))
			{
				if (!TryFromString(dt, strNoLine, '.', out reference))
					return null;
				return reference;
			}
			return reference;
		}

		public static string ToLowerEvaluator(Match m)
		{
			// The whole match is replaced by group 1 lowercased. Text that the pattern matched
			// outside group 1 is discarded, while lookbehind text is kept because it was never
			// consumed.
			return m.Groups[1].Value.ToLowerInvariant();
		}

		/// <summary>
		/// Matches a document name: 1 to 11, then Q, then digits with an optional "bis", single
		/// letter or "FB", or else a run of letters. It is embedded in a negative lookbehind of
		/// s_reParseFragVerseLetter.
		/// </summary>
		private static readonly string s_strDocumentForRegex = "(?:[1-9]|1[01])Q(?:[0-9]+(?:bis|[a-z]|FB)?|[a-zA-Z]+)?";

		internal string ToData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(m_strDocument);
			// The line is written only inside the piece branch. A reference with an empty piece
			// and a non-empty line therefore yields just the document, for example ("4Q249a", "",
			// "3") gives "4Q249a".
			if (m_strPiece != "")
			{
				sb.Append('.');
				sb.Append(m_strPiece);
				if (m_strLine != "")
				{
					sb.Append('.');
					sb.Append(m_strLine);
				}
			}
			return sb.ToString();
		}

		private static bool TryFromString(DeadSeaScrollsStudyEditionDataType dt, string strData, char chSplit, out DeadSeaScrollsStudyEditionReference reference)
		{
			reference = null;
			// Empty parts are kept, so "a..c" gives document "a", empty piece and line "c".
			// Missing trailing parts are filled with "".
			string[] asstr = strData.Split(chSplit);
			int cstr = asstr.Length;
			// Four or more parts are rejected, so "a.b.c.d" returns false without calling the data
			// type.
			if (cstr > 3)
				return false;
			string strDocument = cstr > 0 ? asstr[0] : "";
			string strPiece = cstr > 1 ? asstr[1] : "";
			string strLine = cstr > 2 ? asstr[2] : "";
			reference = dt.TryCreateReference(strDocument, strPiece, strLine);
			return reference != null;
		}

		/// <summary>
		/// The lookbehind is variable-length, which .NET regular expressions support. Any
		/// whitespace anywhere earlier in the string qualifies the run.
		/// </summary>
		private static readonly Regex s_reRomanNumeral = new Regex(@"(?<=\s.*)([lxvi]+)", RegexOptions.IgnoreCase);

		private static readonly Regex s_reParseComma = new Regex(",\\s*");
		private static readonly Regex s_reParsePlus = new Regex("\\s*\\+\\s*");
		private static readonly Regex s_reParseDash = new Regex("\\s*\\p{Pd}\\s*");
		private static readonly Regex s_reParseDot = new Regex("\\.");
		private static readonly Regex s_reParse1QapGenar = new Regex("1QapGen\\s*ar", RegexOptions.IgnoreCase);
		/// <summary>
		/// Applies only directly after "4Q262", so "4Q262 FRAG B" becomes "4Q262FB".
		/// </summary>
		private static readonly Regex s_reParseFragB = new Regex(@"(?<=4Q262)\s*Frag(?:ment)?\.?\s*B", RegexOptions.IgnoreCase);
		/// <summary>
		/// Bodleian column markers become " BC". s_reSpecialColumnLetter then lowercases an
		/// uppercase A–F that directly follows " BC" or " CC".
		/// </summary>
		private static readonly Regex s_reParseBodelian = new Regex(@"\s*Bod(leian)?\.?\s*C(?:ol(?:umn)?)?\.?\s*", RegexOptions.IgnoreCase);
		private static readonly Regex s_reSpecialColumnLetter = new Regex(@"(?<=\s[BC]C)([A-F])");
		/// <summary>
		/// Requires "CTL" earlier in the string; that prefix is kept and the Cambridge column
		/// marker becomes " CC".
		/// </summary>
		private static readonly Regex s_reParseCambridge = new Regex(@"(CTL.+)\s*Cam(?:bridge)?\.?\s*C(?:ol(?:umn)?)?\.?\s*", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseColumns = new Regex(@"\s*Col(?:umn)?s\.?\s*", RegexOptions.IgnoreCase);
		/// <summary>
		/// A column marker is rewritten only when a roman numeral or A–C follows, and that letter
		/// or numeral is kept. With IgnoreCase, A–C also covers a–c.
		/// </summary>
		private static readonly Regex s_reParseColumn = new Regex(@"\s*Col(?:umn)?\.?\s*([lxvi]+|[A-C])", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseFragments = new Regex(@"\s*Frag(?:ment)?s\.?\s*", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseFragment = new Regex(@"\s*Frag(?:ment)?\.?\s*([1-9a-z])", RegexOptions.IgnoreCase);
		/// <summary>
		/// Removes the space between a digit and a following roman letter, so "3 ii" becomes "3ii".
		/// </summary>
		private static readonly Regex s_reParseArabicRoman = new Regex(@"([0-9])\s*([lxvi])", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseRectoLower = new Regex(@"\s*Recto\s*Lower(?:\s*Version)?", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseRectoUpper = new Regex(@"\s*Recto\s*Upper(?:\s*Version)?", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseRecto = new Regex(@"\s*Recto", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseVerso = new Regex(@"\s*Verso", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseBottom = new Regex(@"\s*Bottom", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseMiddle = new Regex(@"\s*Middle", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseTop = new Regex(@"\s*Top", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseUnit = new Regex(@"\s*Unit\s*([0-9]+)", RegexOptions.IgnoreCase);
		private static readonly Regex s_reParseTitle = new Regex(@"\s*Title", RegexOptions.IgnoreCase);
		/// <summary>
		/// When two 4Q numbers are followed by F, the space before F is removed: "4Q1 4Q2 F"
		/// becomes "4Q1 4Q2F".
		/// </summary>
		private static readonly Regex s_reParseCaveFrag = new Regex("(4Q[0-9]+\\s+4Q[0-9]+)\\s+(F)", RegexOptions.IgnoreCase);
		/// <summary>
		/// The evaluator rewrites the prefix as "Mas" and lowercases the letter after the number,
		/// so "MAS1A" becomes "Mas1a".
		/// </summary>
		private static readonly Regex s_reParseMasadaFrag = new Regex("Mas([0-9]+)([a-z])", RegexOptions.IgnoreCase);
		/// <summary>
		/// Greedy: a final whitespace-separated R or V is joined to the text before it, but only
		/// after a second token. For example, "4Q1 F3 R" becomes "4Q1 F3R".
		/// </summary>
		private static readonly Regex s_reParseLateRV = new Regex("(\\s+.+)\\s+([RV])", RegexOptions.IgnoreCase);
		/// <summary>
		/// Lowercases a–g when no digit follows, or k at the end or before a space, colon or dot.
		/// The letter must come after a digit, after a roman run not preceded by C or another roman
		/// letter, or after F, S, P or "_" not preceded by a digit, NH, W, 1Q, 1Qa or CD. A letter
		/// that ends a document name is excluded, so the "a" in "4Q249a" is left as is.
		/// </summary>
		private static readonly Regex s_reParseFragVerseLetter = new Regex(StringUtility.FormatInvariant(@"(?<=[0-9]|(?<!C|[lvxi])[lxvi]+|(?<![0-9]|NH|W|1Qa?|CD)[FSP_])(?<!{0})([a-g](?![0-9])|k(?=$|[ :\.]))", s_strDocumentForRegex), RegexOptions.IgnoreCase);
		/// <summary>
		/// Joins a column token to a following F, so "Cii F3" becomes "CiiF3".
		/// </summary>
		private static readonly Regex s_reParseColumnFragment = new Regex(@"(C[lxvi]+)\s*(F)", RegexOptions.IgnoreCase);
		/// <summary>
		/// Case-sensitive. A single letter other than i, l, v or x, or a digit or underscore run,
		/// is joined to a following roman column, so "F12 Cii" becomes "F12Cii".
		/// </summary>
		private static readonly Regex s_reParseFragmentColumn = new Regex(@"(?<=\b|[PFSP_])([a-hjkm-uwyz]|[0-9_]+)\s+(C?[lxvi]+)\b");
		/// <summary>
		/// Group 1 is the document, group 2 the optional piece after optional whitespace, and group
		/// 3 the optional line after a colon. No field may contain whitespace or a colon, and any
		/// further text makes the match fail.
		/// </summary>
		private static readonly Regex s_reParseFields = new Regex(@"^([^:\s]+)(?:\s*([^:\s]+)(?::([^:\s]+))?)?$");

		private static readonly List<KeyValuePair<string, string>> s_listToLowercaseDocuments = new List<KeyValuePair<string, string>>() {
			new KeyValuePair<string,string>("1Q19P1Q19BIS", "1Q19P1Q19bis"),
			new KeyValuePair<string,string>("1Q19 + 1Q19BIS", "1Q19 + 1Q19bis"),
			new KeyValuePair<string,string>("1Q28A", "1Q28a"),
			new KeyValuePair<string,string>("1Q28B", "1Q28b"),
			new KeyValuePair<string,string>("1Q34P1Q34BIS", "1Q34P1Q34bis"),
			new KeyValuePair<string,string>("1Q34 + 1Q34BIS", "1Q34 + 1Q34bis"),
			new KeyValuePair<string,string>("1Q41_70K1Q70BIS", "1Q41_70K1Q70bis"),
			new KeyValuePair<string,string>("1Q70BIS", "1Q70bis"),
			new KeyValuePair<string,string>("1QHA", "1QHa"),
			new KeyValuePair<string,string>("1QISAA", "1QIsaa"),
			new KeyValuePair<string,string>("1QISAB", "1QIsab"),
			new KeyValuePair<string,string>("1QAPGENAR", "1QapGenar"),
			new KeyValuePair<string,string>("1QPHAB", "1QpHab"),
			new KeyValuePair<string,string>("4Q173A", "4Q173a"),
			new KeyValuePair<string,string>("4Q176A, B", "4Q176a, b"),
			new KeyValuePair<string,string>("4Q176AKB", "4Q176aKb"),
			new KeyValuePair<string,string>("4Q213A", "4Q213a"),
			new KeyValuePair<string,string>("4Q213B", "4Q213b"),
			new KeyValuePair<string,string>("4Q214A", "4Q214a"),
			new KeyValuePair<string,string>("4Q214B", "4Q214b"),
			new KeyValuePair<string,string>("4Q215A", "4Q215a"),
			new KeyValuePair<string,string>("4Q249A", "4Q249a"),
			new KeyValuePair<string,string>("4Q249A_4Q249M", "4Q249a_4Q249m"),
			new KeyValuePair<string,string>("4Q249A_4Q249I", "4Q249a_4Q249i"),
			new KeyValuePair<string,string>("4Q249B", "4Q249b"),
			new KeyValuePair<string,string>("4Q249C", "4Q249c"),
			new KeyValuePair<string,string>("4Q249D", "4Q249d"),
			new KeyValuePair<string,string>("4Q249E", "4Q249e"),
			new KeyValuePair<string,string>("4Q249F", "4Q249f"),
			new KeyValuePair<string,string>("4Q249G", "4Q249g"),
			new KeyValuePair<string,string>("4Q249H", "4Q249h"),
			new KeyValuePair<string,string>("4Q249I", "4Q249i"),
			new KeyValuePair<string,string>("4Q249J", "4Q249j"),
			new KeyValuePair<string,string>("4Q249K", "4Q249k"),
			new KeyValuePair<string,string>("4Q249L", "4Q249l"),
			new KeyValuePair<string,string>("4Q249M", "4Q249m"),
			new KeyValuePair<string,string>("4Q250K4Q250A_B", "4Q250K4Q250a_b"),
			new KeyValuePair<string,string>("4Q250A", "4Q250a"),
			new KeyValuePair<string,string>("4Q250B", "4Q250b"),
			new KeyValuePair<string,string>("4Q253A", "4Q253a"),
			new KeyValuePair<string,string>("4Q254A", "4Q254a"),
			new KeyValuePair<string,string>("4Q264A", "4Q264a"),
			new KeyValuePair<string,string>("4Q26A", "4Q26a"),
			new KeyValuePair<string,string>("4Q26B", "4Q26b"),
			new KeyValuePair<string,string>("4Q281A", "4Q281a"),
			new KeyValuePair<string,string>("4Q281A_4Q281F", "4Q281a_4Q281f"),
			new KeyValuePair<string,string>("4Q281B", "4Q281b"),
			new KeyValuePair<string,string>("4Q281C", "4Q281c"),
			new KeyValuePair<string,string>("4Q281D", "4Q281d"),
			new KeyValuePair<string,string>("4Q281E", "4Q281e"),
			new KeyValuePair<string,string>("4Q281F", "4Q281f"),
			new KeyValuePair<string,string>("4Q282A", "4Q282a"),
			new KeyValuePair<string,string>("4Q282A_4Q282T", "4Q282a_4Q282t"),
			new KeyValuePair<string,string>("4Q282B", "4Q282b"),
			new KeyValuePair<string,string>("4Q282C", "4Q282c"),
			new KeyValuePair<string,string>("4Q282D", "4Q282d"),
			new KeyValuePair<string,string>("4Q282E", "4Q282e"),
			new KeyValuePair<string,string>("4Q282F", "4Q282f"),
			new KeyValuePair<string,string>("4Q282G", "4Q282g"),
			new KeyValuePair<string,string>("4Q282H", "4Q282h"),
			new KeyValuePair<string,string>("4Q282I", "4Q282i"),
			new KeyValuePair<string,string>("4Q282J", "4Q282j"),
			new KeyValuePair<string,string>("4Q282K", "4Q282k"),
			new KeyValuePair<string,string>("4Q282L", "4Q282l"),
			new KeyValuePair<string,string>("4Q282M", "4Q282m"),
			new KeyValuePair<string,string>("4Q282N", "4Q282n"),
			new KeyValuePair<string,string>("4Q282O", "4Q282o"),
			new KeyValuePair<string,string>("4Q282P", "4Q282p"),
			new KeyValuePair<string,string>("4Q282Q", "4Q282q"),
			new KeyValuePair<string,string>("4Q282R", "4Q282r"),
			new KeyValuePair<string,string>("4Q282S", "4Q282s"),
			new KeyValuePair<string,string>("4Q282T", "4Q282t"),
			new KeyValuePair<string,string>("4Q284A", "4Q284a"),
			new KeyValuePair<string,string>("4Q321A", "4Q321a"),
			new KeyValuePair<string,string>("4Q322A", "4Q322a"),
			new KeyValuePair<string,string>("4Q324A", "4Q324a"),
			new KeyValuePair<string,string>("4Q324B", "4Q324b"),
			new KeyValuePair<string,string>("4Q324C", "4Q324c"),
			new KeyValuePair<string,string>("4Q329A", "4Q329a"),
			new KeyValuePair<string,string>("4Q346A", "4Q346a"),
			new KeyValuePair<string,string>("4Q352A", "4Q352a"),
			new KeyValuePair<string,string>("4Q360A", "4Q360a"),
			new KeyValuePair<string,string>("4Q360B", "4Q360b"),
			new KeyValuePair<string,string>("4Q363A", "4Q363a"),
			new KeyValuePair<string,string>("4Q365A", "4Q365a"),
			new KeyValuePair<string,string>("4Q385A", "4Q385a"),
			new KeyValuePair<string,string>("4Q385B", "4Q385b"),
			new KeyValuePair<string,string>("4Q385C", "4Q385c"),
			new KeyValuePair<string,string>("4Q387A", "4Q387a"),
			new KeyValuePair<string,string>("4Q387B", "4Q387b"),
			new KeyValuePair<string,string>("4Q388A", "4Q388a"),
			new KeyValuePair<string,string>("4Q389A", "4Q389a"),
			new KeyValuePair<string,string>("4Q38A", "4Q38a"),
			new KeyValuePair<string,string>("4Q38B", "4Q38b"),
			new KeyValuePair<string,string>("4Q418A", "4Q418a"),
			new KeyValuePair<string,string>("4Q418B", "4Q418b"),
			new KeyValuePair<string,string>("4Q418C", "4Q418c"),
			new KeyValuePair<string,string>("4Q433A", "4Q433a"),
			new KeyValuePair<string,string>("4Q434A", "4Q434a"),
			new KeyValuePair<string,string>("4Q440A", "4Q440a"),
			new KeyValuePair<string,string>("4Q457A", "4Q457a"),
			new KeyValuePair<string,string>("4Q457B", "4Q457b"),
			new KeyValuePair<string,string>("4Q464A", "4Q464a"),
			new KeyValuePair<string,string>("4Q464B", "4Q464b"),
			new KeyValuePair<string,string>("4Q468A", "4Q468a"),
			new KeyValuePair<string,string>("4Q468A_4Q468F", "4Q468a_4Q468f"),
			new KeyValuePair<string,string>("4Q468B", "4Q468b"),
			new KeyValuePair<string,string>("4Q468C", "4Q468c"),
			new KeyValuePair<string,string>("4Q468D", "4Q468d"),
			new KeyValuePair<string,string>("4Q468E", "4Q468e"),
			new KeyValuePair<string,string>("4Q468F", "4Q468f"),
			new KeyValuePair<string,string>("4Q468G", "4Q468g"),
			new KeyValuePair<string,string>("4Q468H", "4Q468h"),
			new KeyValuePair<string,string>("4Q468I", "4Q468i"),
			new KeyValuePair<string,string>("4Q468J", "4Q468j"),
			new KeyValuePair<string,string>("4Q471A", "4Q471a"),
			new KeyValuePair<string,string>("4Q471B", "4Q471b"),
			new KeyValuePair<string,string>("4Q471C", "4Q471c"),
			new KeyValuePair<string,string>("4Q472A", "4Q472a"),
			new KeyValuePair<string,string>("4Q476K4Q476A", "4Q476K4Q476a"),
			new KeyValuePair<string,string>("4Q481A", "4Q481a"),
			new KeyValuePair<string,string>("4Q481B", "4Q481b"),
			new KeyValuePair<string,string>("4Q481C", "4Q481c"),
			new KeyValuePair<string,string>("4Q481D", "4Q481d"),
			new KeyValuePair<string,string>("4Q481E", "4Q481e"),
			new KeyValuePair<string,string>("4Q481F", "4Q481f"),
			new KeyValuePair<string,string>("4Q491A", "4Q491a"),
			new KeyValuePair<string,string>("4Q491B", "4Q491b"),
			new KeyValuePair<string,string>("4Q491C", "4Q491c"),
			new KeyValuePair<string,string>("4Q550A", "4Q550a"),
			new KeyValuePair<string,string>("4Q550B", "4Q550b"),
			new KeyValuePair<string,string>("4Q550C", "4Q550c"),
			new KeyValuePair<string,string>("4Q550D", "4Q550d"),
			new KeyValuePair<string,string>("4Q550E", "4Q550e"),
			new KeyValuePair<string,string>("4Q554A", "4Q554a"),
			new KeyValuePair<string,string>("4Q62A", "4Q62a"),
			new KeyValuePair<string,string>("4Q69A", "4Q69a"),
			new KeyValuePair<string,string>("4Q69B", "4Q69b"),
			new KeyValuePair<string,string>("4Q72A", "4Q72a"),
			new KeyValuePair<string,string>("4Q72B", "4Q72b"),
			new KeyValuePair<string,string>("4Q8A", "4Q8a"),
			new KeyValuePair<string,string>("4Q8B", "4Q8b"),
			new KeyValuePair<string,string>("4Q8C", "4Q8c"),
			new KeyValuePair<string,string>("4Q98A", "4Q98a"),
			new KeyValuePair<string,string>("4Q98B", "4Q98b"),
			new KeyValuePair<string,string>("4Q98C", "4Q98c"),
			new KeyValuePair<string,string>("4Q98D", "4Q98d")
		};
	}
}
