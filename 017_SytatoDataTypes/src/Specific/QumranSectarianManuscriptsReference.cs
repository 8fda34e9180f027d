using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using TextUtility = Sytato.Utility.StringUtility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// The <see cref="QumranSectarianManuscriptsReference"/> class represents a Qumran and Sectarian Manuscripts reference.
	/// </summary>
	public class QumranSectarianManuscriptsReference : DataTypeReference, IEquatable<QumranSectarianManuscriptsReference>, IComparable<QumranSectarianManuscriptsReference> 
	{
		#region Public Properties

		/// <summary>
		/// The Qumran and Sectarian Manuscripts reference's data type.
		/// </summary>
		public QumranSectarianManuscriptsDataType DataType { get { return m_dt; } }

		/// <summary>
		/// The manuscript ID of the Qumran and Sectarian Manuscripts reference.
		/// </summary>
		public string Document { get { return m_strDocument; } }

		/// <summary>
		/// The manuscript's piece ID of the Qumran and Sectarian Manuscripts reference.
		/// </summary>
		public string Piece { get { return m_strPiece; } }

		/// <summary>
		/// The manuscript's line ID of the Qumran and Sectarian Manuscripts reference.
		/// </summary>
		public string Line { get { return m_strLine; } }

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether the specified <see cref="QumranSectarianManuscriptsReference"/> is equal to the current <see cref="QumranSectarianManuscriptsReference"/>.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>True if the specified <see cref="QumranSectarianManuscriptsReference"/> is equal to the current <see cref="QumranSectarianManuscriptsReference"/>; otherwise, False.</returns>
		public bool Equals(QumranSectarianManuscriptsReference other)
		{

			// References from different data type instances are never equal, even when all three
			// fields match.
			if (other == null || this.DataType != other.DataType)
				return false;
			else
				return (m_strDocument == other.m_strDocument) && (m_strPiece == other.m_strPiece) && (m_strLine == other.m_strLine);
        }

		/// <summary>
		/// Determines whether the specified <see cref="DataTypeReference"/> instance is equal to the current <see cref="QumranSectarianManuscriptsReference"/>.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>True if the specified <see cref="DataTypeReference"/> instance is equal to the current <see cref="QumranSectarianManuscriptsReference"/>; otherwise, False.</returns>
		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as QumranSectarianManuscriptsReference);
		}

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to the current <see cref="QumranSectarianManuscriptsReference"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>True if the specified <see cref="object"/> is equal to the current <see cref="QumranSectarianManuscriptsReference"/>; otherwise, False.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as QumranSectarianManuscriptsReference);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="QumranSectarianManuscriptsReference"/>.</returns>
		public override int GetHashCode()
		{
			// The hash leaves out the data type. That stays consistent with Equals, which only
			// adds a further condition.
			return HashCodeUtility.CombineHashCodes(m_strDocument.GetHashCode(), m_strPiece.GetHashCode(), m_strLine.GetHashCode());
		}

		/// <summary>
		/// Compares the current instance with another <see cref="QumranSectarianManuscriptsReference"/> and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>A signed number indicating the relative values of this instance and the other parameter.</returns>
		public int CompareTo(QumranSectarianManuscriptsReference other)
		{
			// A null compares as smaller than any reference, but comparing references of two
			// different data types throws.
			if (other == null)
				return 1;
			else if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");
			else
				return s_comparison(this, other);
		}

		/// <summary>
		/// Compares the current instance with another <see cref="DataTypeReference"/> and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>A signed number indicating the relative values of this instance and the other parameter.</returns>
		public override int CompareTo(DataTypeReference other)
		{
			// CastReference checks that the other value belongs to this data type before the typed
			// comparison runs.
			return CompareTo(this.DataType.CastReference(other, "other"));
		}

		/// <summary>
		/// Compares the current instance with an <see cref="object"/> that returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>A signed number indicating the relative values of this instance and the other parameter.</returns>
		public override int CompareTo(object obj)
		{
			return CompareTo(obj as DataTypeReference);
		}

		/// <summary>
		/// Compares this reference's range to the specified data type reference, which may or may not be a range.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>A <see cref="RangeCompare"/>.</returns>
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A non-range value compares directly. An argument of another type becomes null
			// through "as" and so compares as 1.
			return new RangeCompare(CompareTo(other as QumranSectarianManuscriptsReference));
		}

		/// <summary>
		/// Gets the sort key for a specified range.  Returns the number of bytes required to hold the sort key.
		/// </summary>
		/// <param name="aby">The byte array to save the data to.  This parameter may be null.</param>
		/// <param name="nOffset">The offset to use in the byte array.  This parameter is ignored if <paramref name="aby">aby</paramref> is null.</param>
		/// <returns>The number of bytes required to hold the sort key.</returns>
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// Each field is UTF-8 encoded and joined with zero-byte separators. Byte order then
			// follows the ordinal field-by-field comparison, so "1QS" sorts before "1QS" with
			// piece "5".
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
				GetBytesUtility.CreateHandler(UTF8Encoding.UTF8.GetBytes(m_strDocument)),
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strPiece)),
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strLine)));
		}

		/// <summary>
		/// Gets the starting sort key for a specified range.  Returns the number of bytes required to hold the sort key.
		/// </summary>
		/// <param name="aby">The byte array to save the data to.  This parameter may be null.</param>
		/// <param name="nOffset">The offset to use in the byte array.  This parameter is ignored if <paramref name="aby">aby</paramref> is null.</param>
		/// <returns>The number of bytes required to hold the sort key.</returns>
		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// A single value is not a range, so its start key is the same as its ordinary key.
			return GetSortKey(aby, nOffset);
		}

		/// <summary>
		/// Serializes the value's data to an array of bytes using an efficient binary format.  Returns the number of bytes required to hold the serialized data.
		/// </summary>
		/// <param name="aby">The byte array to save the data to.  This parameter may be null.</param>
		/// <param name="nOffset">The offset to use in the byte array.  This parameter is ignored if <paramref name="aby">aby</paramref> is null.</param>
		/// <returns>The number of bytes required to hold the serialized data.</returns>
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// The order document, piece, line must stay the same as the order
			// LoadReferenceFromBytes reads them.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, null,
				(aby2, nOffset2) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strDocument, aby2, nOffset2),
				(aby2, nOffset2) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strPiece, aby2, nOffset2),
				(aby2, nOffset2) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strLine, aby2, nOffset2));
		}

		/// <summary>
		/// Determines if the data type value is a range.
		/// </summary>
		/// <returns>True if the reference is a range.</returns>
		public override bool IsRange { get { return false; } }

		/// <summary>
		/// Returns references to the first and last individual values in the range.  The returned references may or may not be ranges themselves.
		/// </summary>
		/// <param name="refStart">The reference to the first individual value in the range.</param>
		/// <param name="refEnd">The reference to the last individual value in the range.</param>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// A single reference is both ends of its own one-element range.
			refStart = this;
			refEnd = this;
		}

		/// <summary>
		/// Same as <see cref="ComparePastEndToPastEnd"/>, except the parameter is assumed to be a non-range DataTypeReference.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(other as QumranSectarianManuscriptsReference);
		}

		/// <summary>
		/// Same as <see cref="ComparePastEndToPastEnd"/>, except the parameter is assumed to be a non-range reference of the same data type.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int ComparePastEndTo(QumranSectarianManuscriptsReference other)
		{
			// The past-end point of a single value lies just after it. Equal values therefore
			// return 1 rather than 0.
			int nCompare = this.CompareTo(other);
			if (nCompare != 0)
				return nCompare;

			return 1;
		}

		/// <summary>
		/// Compares the past-end values of one range to another.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>-1 if this range's past-end value is less than the other range's past-end value, 1 if it's greater, and 0 if they're the same.</returns>
		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(other as QumranSectarianManuscriptsReference);
		}

		/// <summary>
		/// Compares the past-end values of one range to another.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>-1 if this range's past-end value is less than the other range's past-end value, 1 if it's greater, and 0 if they are the same.</returns>
		public int ComparePastEndToPastEnd(QumranSectarianManuscriptsReference other)
		{
			return CompareTo(other);
		}

		/// <summary>
		/// Gets the sort key for just past the end of the range.
		/// </summary>
		/// <param name="aby">The byte array to save the data to.  This parameter may be null.</param>
		/// <param name="nOffset">The offset to use in the byte array.  This parameter is ignored if <paramref name="aby">aby</paramref> is null.</param>
		/// <returns>The number of bytes required to hold the sort key.</returns>
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// This differs from GetSortKey only in the terminator argument (OneByte instead of
			// ZeroByte), so the key sorts just after the value's own key.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strDocument)),
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strPiece)),
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strLine)));
		}

		/// <summary>
		/// Saves the reference as a string.
		/// </summary>
		/// <returns></returns>
		public override string SaveToString()
		{
			// The data type adds its name as a prefix, so the string can be matched back to this
			// type when it is loaded.
			return this.DataType.SaveReferenceToString(this);
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets the reference's data type.
		/// </summary>
		protected sealed override DataType DataTypeCore { get { return this.DataType; } }

		#endregion

		#region Internal Implementation
		
		/// <summary>
		/// There is no validation here. Callers go through TryCreateReference, which checks each
		/// field against the data type regexes.
		/// </summary>
		internal QumranSectarianManuscriptsReference(QumranSectarianManuscriptsDataType dt, string strDocument, string strPiece, string strLine)
		{
			m_dt = dt;
			m_strDocument = strDocument;
			m_strPiece = strPiece;
			m_strLine = strLine;
		}

		internal static QumranSectarianManuscriptsReference FromData(QumranSectarianManuscriptsDataType dt, string strData)
		{
			QumranSectarianManuscriptsReference reference;
			// Stored data is taken as-is, with no case folding or dash handling. Only Parse
			// normalizes user text.
			if (!TryFromString(dt, strData, '.', out reference))
				throw new FormatException(TextUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));
			return reference;
		}
		
		internal static QumranSectarianManuscriptsReference Parse(QumranSectarianManuscriptsDataType dt, string strData)
		{
            // The steps run in a fixed order: uppercase everything, restore known mixed-case
            // document names, lowercase everything after the first token, then turn dashes into
            // "_". For example, "1qs 5:3" becomes "1QS 5:3", then "1QS.5.3".
            string strParsed = strData.ToUpperInvariant();
			// Replace works on substrings anywhere in the text, so the list order matters.
			// "4Q468AA" comes before "4Q468A"; in the reverse order "4Q468AA" would become
			// "4Q468aA" and never match its entry.
			s_listToLowercaseDocuments.ForEach(p => strParsed = strParsed.Replace(p.Key, p.Value));
			MatchEvaluator evaluator = new MatchEvaluator(ToLowerEvaluator);
			// The lookbehind needs a start-anchored token followed by one whitespace character, so
			// only the text after the document is lowercased. Input with no space is left
			// unchanged here.
			strParsed = s_rePastDocument.Replace(strParsed, evaluator);
			// A dash of any Unicode dash category, with the spaces around it, becomes "_". "5 – 6"
			// becomes "5_6", which the piece regex accepts.
			strParsed = s_reParseDash.Replace(strParsed, "_");
			// If the text does not fit "document [piece[:line]]", every group fails and the empty
			// result below makes TryFromString return null.
			GroupCollection collection = s_reParseFields.Match(strParsed).Groups;
			bool bIsDocument = collection[1].Success;
			bool bIsPiece = collection[2].Success;
			bool bIsLine = collection[3].Success;
			string document = collection[1].Value;
			string piece = collection[2].Value;
			string line = collection[3].Value;
			// The fields are rebuilt in stored form with '.' separators, so parsed text and stored
			// data share one validation path. A piece or line containing '.' adds a part and can
			// push the count past three.
			strParsed = (bIsDocument) ? document + ((bIsPiece) ? "." + piece : "") + ((bIsLine) ? "." + line : "") : "";
			QumranSectarianManuscriptsReference reference;
			if (!TryFromString(dt, strParsed, '.', out reference))
				return null;
			return reference;
		}

		public static string ToLowerEvaluator(Match m)
		{
		  // Only group 1, the text after the document, is returned. The lookbehind keeps the
		  // document itself out of the match, so it is preserved unchanged.
		  return m.Groups[1].Value.ToLowerInvariant();
		}

		internal string ToData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(m_strDocument);

			// Trailing empty fields are left out, so "1QS" is stored without dots. A line is
			// written only when a piece is present.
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

		private static bool TryFromString(QumranSectarianManuscriptsDataType dt, string strData, char chSplit, out QumranSectarianManuscriptsReference reference)
		{
			reference = null;

			// Split always returns at least one element, so empty input gives an empty document
			// and fails in TryCreateReference.
			string[] astrParts = strData.Split(chSplit);
			int nParts = astrParts.Length;
			// More than two separators means too many fields, for example "1QS.5.3.4".
			if (nParts > 3)
				return false;

			string strDocument = (nParts > 0) ? astrParts[0] : "";
			string strPiece = (nParts > 1) ? astrParts[1] : "";
			string strLine = (nParts > 2) ? astrParts[2] : "";

			reference = dt.TryCreateReference(strDocument, strPiece, strLine);

			return (reference != null);
		}
		
		/// <summary>
		/// Writes the data type's name under "dt" and the document, piece and line, the keys the other references use.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("dt", m_dt.Name);
			info.AddValue("document", m_strDocument);
			info.AddValue("piece", m_strPiece);
			info.AddValue("line", m_strLine);
		}

		private readonly QumranSectarianManuscriptsDataType m_dt;
		private readonly string m_strDocument;
		private readonly string m_strPiece;
		private readonly string m_strLine;

		/// <summary>
		/// The comparison is ordinal and field by field, so an empty piece sorts before any piece,
		/// and "10" sorts before "9".
		/// </summary>
		private static readonly Func<QumranSectarianManuscriptsReference, QumranSectarianManuscriptsReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<QumranSectarianManuscriptsReference>(
			(left, right) => String.CompareOrdinal(left.m_strDocument, right.m_strDocument),
            (left, right) => String.CompareOrdinal(left.m_strPiece, right.m_strPiece),
            (left, right) => String.CompareOrdinal(left.m_strLine, right.m_strLine)
		);

		private static readonly Regex s_reParseDash = new Regex(@"\s*\p{Pd}\s*");
		private static readonly Regex s_rePastDocument = new Regex(@"(?<=^[^\s]+\s)(.+)$");
		/// <summary>
		/// The document token may not contain ':' or whitespace. The piece may follow with or
		/// without a space, and a line is recognized only after ':'.
		/// </summary>
		private static readonly Regex s_reParseFields = new Regex(@"^([^:\s]+)(?:\s*([^:\s]+)(?::([^:\s]+))?)?$");
		
		/// <summary>
		/// The keys are the uppercased forms that Parse produces. Longer names must come before
		/// their prefixes, as in "4Q468AA" before "4Q468A".
		/// </summary>
		private static readonly List<KeyValuePair<string, string>> s_listToLowercaseDocuments = new List<KeyValuePair<string, string>>
		{
			new KeyValuePair<string, string>("1Q19BIS", "1Q19bis"),
            new KeyValuePair<string, string>("1Q34BIS", "1Q34bis"),
            new KeyValuePair<string, string>("1Q70BIS", "1Q70bis"),
            new KeyValuePair<string, string>("1QHA", "1QHa"),
            new KeyValuePair<string, string>("1QSA", "1QSa"),
            new KeyValuePair<string, string>("1QSB", "1QSb"),
            new KeyValuePair<string, string>("1QPHAB", "1QpHab"),
            new KeyValuePair<string, string>("4Q213A", "4Q213a"),
            new KeyValuePair<string, string>("4Q213B", "4Q213b"),
            new KeyValuePair<string, string>("4Q214A", "4Q214a"),
            new KeyValuePair<string, string>("4Q214B", "4Q214b"),
            new KeyValuePair<string, string>("4Q215A", "4Q215a"),
            new KeyValuePair<string, string>("4Q249A", "4Q249a"),
            new KeyValuePair<string, string>("4Q249B", "4Q249b"),
            new KeyValuePair<string, string>("4Q249C", "4Q249c"),
            new KeyValuePair<string, string>("4Q249D", "4Q249d"),
            new KeyValuePair<string, string>("4Q249E", "4Q249e"),
            new KeyValuePair<string, string>("4Q249F", "4Q249f"),
            new KeyValuePair<string, string>("4Q249G", "4Q249g"),
            new KeyValuePair<string, string>("4Q249H", "4Q249h"),
            new KeyValuePair<string, string>("4Q249I", "4Q249i"),
            new KeyValuePair<string, string>("4Q249J", "4Q249j"),
            new KeyValuePair<string, string>("4Q249K", "4Q249k"),
            new KeyValuePair<string, string>("4Q249L", "4Q249l"),
            new KeyValuePair<string, string>("4Q249M", "4Q249m"),
            new KeyValuePair<string, string>("4Q249N", "4Q249n"),
            new KeyValuePair<string, string>("4Q249O", "4Q249o"),
            new KeyValuePair<string, string>("4Q249P", "4Q249p"),
            new KeyValuePair<string, string>("4Q249Q", "4Q249q"),
            new KeyValuePair<string, string>("4Q249R", "4Q249r"),
            new KeyValuePair<string, string>("4Q249S", "4Q249s"),
            new KeyValuePair<string, string>("4Q249T", "4Q249t"),
            new KeyValuePair<string, string>("4Q249U", "4Q249u"),
            new KeyValuePair<string, string>("4Q249V", "4Q249v"),
            new KeyValuePair<string, string>("4Q249W", "4Q249w"),
            new KeyValuePair<string, string>("4Q249X", "4Q249x"),
            new KeyValuePair<string, string>("4Q249Y", "4Q249y"),
            new KeyValuePair<string, string>("4Q249Z", "4Q249z"),
            new KeyValuePair<string, string>("4Q250A", "4Q250a"),
            new KeyValuePair<string, string>("4Q250B", "4Q250b"),
            new KeyValuePair<string, string>("4Q250C", "4Q250c"),
            new KeyValuePair<string, string>("4Q250D", "4Q250d"),
            new KeyValuePair<string, string>("4Q250E", "4Q250e"),
            new KeyValuePair<string, string>("4Q250F", "4Q250f"),
            new KeyValuePair<string, string>("4Q250G", "4Q250g"),
            new KeyValuePair<string, string>("4Q250H", "4Q250h"),
            new KeyValuePair<string, string>("4Q250I", "4Q250i"),
            new KeyValuePair<string, string>("4Q250J", "4Q250j"),
            new KeyValuePair<string, string>("4Q253A", "4Q253a"),
            new KeyValuePair<string, string>("4Q254A", "4Q254a"),
            new KeyValuePair<string, string>("4Q264A", "4Q264a"),
            new KeyValuePair<string, string>("4Q281A", "4Q281a"),
            new KeyValuePair<string, string>("4Q281B", "4Q281b"),
            new KeyValuePair<string, string>("4Q281C", "4Q281c"),
            new KeyValuePair<string, string>("4Q281D", "4Q281d"),
            new KeyValuePair<string, string>("4Q281E", "4Q281e"),
            new KeyValuePair<string, string>("4Q281F", "4Q281f"),
            new KeyValuePair<string, string>("4Q282A", "4Q282a"),
            new KeyValuePair<string, string>("4Q282B", "4Q282b"),
            new KeyValuePair<string, string>("4Q282C", "4Q282c"),
            new KeyValuePair<string, string>("4Q282D", "4Q282d"),
            new KeyValuePair<string, string>("4Q282E", "4Q282e"),
            new KeyValuePair<string, string>("4Q282F", "4Q282f"),
            new KeyValuePair<string, string>("4Q282G", "4Q282g"),
            new KeyValuePair<string, string>("4Q282H", "4Q282h"),
            new KeyValuePair<string, string>("4Q282I", "4Q282i"),
            new KeyValuePair<string, string>("4Q282J", "4Q282j"),
            new KeyValuePair<string, string>("4Q282K", "4Q282k"),
            new KeyValuePair<string, string>("4Q282L", "4Q282l"),
            new KeyValuePair<string, string>("4Q282M", "4Q282m"),
            new KeyValuePair<string, string>("4Q282N", "4Q282n"),
            new KeyValuePair<string, string>("4Q282O", "4Q282o"),
            new KeyValuePair<string, string>("4Q282P", "4Q282p"),
            new KeyValuePair<string, string>("4Q282Q", "4Q282q"),
            new KeyValuePair<string, string>("4Q282R", "4Q282r"),
            new KeyValuePair<string, string>("4Q282S", "4Q282s"),
            new KeyValuePair<string, string>("4Q282T", "4Q282t"),
            new KeyValuePair<string, string>("4Q284A", "4Q284a"),
            new KeyValuePair<string, string>("4Q313A", "4Q313a"),
            new KeyValuePair<string, string>("4Q313B", "4Q313b"),
            new KeyValuePair<string, string>("4Q321A", "4Q321a"),
            new KeyValuePair<string, string>("4Q322A", "4Q322a"),
            new KeyValuePair<string, string>("4Q324A", "4Q324a"),
            new KeyValuePair<string, string>("4Q324B", "4Q324b"),
            new KeyValuePair<string, string>("4Q324C", "4Q324c"),
            new KeyValuePair<string, string>("4Q324D", "4Q324d"),
            new KeyValuePair<string, string>("4Q324E", "4Q324e"),
            new KeyValuePair<string, string>("4Q324F", "4Q324f"),
            new KeyValuePair<string, string>("4Q324G", "4Q324g"),
            new KeyValuePair<string, string>("4Q324H", "4Q324h"),
            new KeyValuePair<string, string>("4Q324I", "4Q324i"),
            new KeyValuePair<string, string>("4Q329A", "4Q329a"),
            new KeyValuePair<string, string>("4Q332A", "4Q332a"),
            new KeyValuePair<string, string>("4Q346A", "4Q346a"),
            new KeyValuePair<string, string>("4Q352A", "4Q352a"),
            new KeyValuePair<string, string>("4Q360A", "4Q360a"),
            new KeyValuePair<string, string>("4Q365A", "4Q365a"),
            new KeyValuePair<string, string>("4Q385A", "4Q385a"),
            new KeyValuePair<string, string>("4Q385B", "4Q385b"),
            new KeyValuePair<string, string>("4Q385C", "4Q385c"),
            new KeyValuePair<string, string>("4Q387A", "4Q387a"),
            new KeyValuePair<string, string>("4Q388A", "4Q388a"),
            new KeyValuePair<string, string>("4Q418A", "4Q418a"),
            new KeyValuePair<string, string>("4Q418B", "4Q418b"),
            new KeyValuePair<string, string>("4Q418C", "4Q418c"),
            new KeyValuePair<string, string>("4Q433A", "4Q433a"),
            new KeyValuePair<string, string>("4Q440A", "4Q440a"),
            new KeyValuePair<string, string>("4Q440B", "4Q440b"),
            new KeyValuePair<string, string>("4Q457A", "4Q457a"),
            new KeyValuePair<string, string>("4Q457B", "4Q457b"),
            new KeyValuePair<string, string>("4Q464A", "4Q464a"),
            new KeyValuePair<string, string>("4Q464B", "4Q464b"),
            new KeyValuePair<string, string>("4Q468AA", "4Q468aa"),
            new KeyValuePair<string, string>("4Q468A", "4Q468a"),
            new KeyValuePair<string, string>("4Q468BB", "4Q468bb"),
            new KeyValuePair<string, string>("4Q468B", "4Q468b"),
            new KeyValuePair<string, string>("4Q468CC", "4Q468cc"),
            new KeyValuePair<string, string>("4Q468C", "4Q468c"),
            new KeyValuePair<string, string>("4Q468DD", "4Q468dd"),
            new KeyValuePair<string, string>("4Q468E", "4Q468e"),
            new KeyValuePair<string, string>("4Q468F", "4Q468f"),
            new KeyValuePair<string, string>("4Q468G", "4Q468g"),
            new KeyValuePair<string, string>("4Q468I", "4Q468i"),
            new KeyValuePair<string, string>("4Q468J", "4Q468j"),
            new KeyValuePair<string, string>("4Q468K", "4Q468k"),
            new KeyValuePair<string, string>("4Q468L", "4Q468l"),
            new KeyValuePair<string, string>("4Q468M", "4Q468m"),
            new KeyValuePair<string, string>("4Q468N", "4Q468n"),
            new KeyValuePair<string, string>("4Q468O", "4Q468o"),
            new KeyValuePair<string, string>("4Q468P", "4Q468p"),
            new KeyValuePair<string, string>("4Q468Q", "4Q468q"),
            new KeyValuePair<string, string>("4Q468R", "4Q468r"),
            new KeyValuePair<string, string>("4Q468S", "4Q468s"),
            new KeyValuePair<string, string>("4Q468T", "4Q468t"),
            new KeyValuePair<string, string>("4Q468U", "4Q468u"),
            new KeyValuePair<string, string>("4Q468V", "4Q468v"),
            new KeyValuePair<string, string>("4Q468W", "4Q468w"),
            new KeyValuePair<string, string>("4Q468X", "4Q468x"),
            new KeyValuePair<string, string>("4Q468Y", "4Q468y"),
            new KeyValuePair<string, string>("4Q468Z", "4Q468z"),
            new KeyValuePair<string, string>("4Q471A", "4Q471a"),
            new KeyValuePair<string, string>("4Q471B", "4Q471b"),
            new KeyValuePair<string, string>("4Q471C", "4Q471c"),
            new KeyValuePair<string, string>("4Q472A", "4Q472a"),
            new KeyValuePair<string, string>("4Q476A", "4Q476a"),
            new KeyValuePair<string, string>("4Q481A", "4Q481a"),
            new KeyValuePair<string, string>("4Q481B", "4Q481b"),
            new KeyValuePair<string, string>("4Q481C", "4Q481c"),
            new KeyValuePair<string, string>("4Q481D", "4Q481d"),
            new KeyValuePair<string, string>("4Q481E", "4Q481e"),
            new KeyValuePair<string, string>("4Q550A", "4Q550a"),
            new KeyValuePair<string, string>("4Q550B", "4Q550b"),
            new KeyValuePair<string, string>("4Q550C", "4Q550c"),
            new KeyValuePair<string, string>("4Q550D", "4Q550d"),
            new KeyValuePair<string, string>("4Q550E", "4Q550e"),
            new KeyValuePair<string, string>("4Q554A", "4Q554a"),
            new KeyValuePair<string, string>("KHQ1", "KhQ1"),
            new KeyValuePair<string, string>("KHQ2", "KhQ2"),
            new KeyValuePair<string, string>("KHQ3", "KhQ3")
		};

		#endregion
	}
}
