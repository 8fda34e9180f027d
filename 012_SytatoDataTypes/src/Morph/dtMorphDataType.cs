/*
 * Models morphological codes made of a part-of-speech code followed by field value codes. A field
 * value is either a plain code or a wildcard: '?' for any, '-' or '%' for none, "[...]" for an
 * include group, "[^...]" for an exclude group. MorphFieldValue classifies a code by its first
 * characters and decides whether two values intersect. MorphPartOfSpeech holds the ordered field
 * kinds that a part of speech owns. MorphReference joins a part of speech with its field values
 * and writes them out as code strings for storage, rendering and sort keys. Similarity is separate
 * from equality: two items are similar when their integer similarity arrays share an entry.
 */
namespace Sytato.DataTypes.Morph {
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Linq;
using Debug = System.Diagnostics.Debug;
using Sytato.Utility;
using CommonDataTypes = Sytato.DataTypes.CommonDataTypes;
using Newtonsoft.Json;

/// <summary>
/// Immutable pairing of a field kind with one code string. A default instance has a null Code, and
/// GetWildcardValues relies on that to detect a failed lookup.
/// </summary>
[ObjectiveCVisible]
public struct MorphFieldValue : IEquatable<MorphFieldValue>, IComparable<MorphFieldValue>, IComparable {

	internal MorphFieldValue(
		MorphFieldKind			fieldKind,
		string					strCode,
		bool					bIsCaseSensitive,
		int[]					aSimilarValues)
	{
		m_fieldKind = fieldKind;
		m_strCode = strCode;
		m_bIsCaseSensitive = bIsCaseSensitive;
		m_aSimilarValues = aSimilarValues;
	}

	/// <summary>
	/// True when the text of strCodes starting at nOffset begins with this value's code, compared
	/// ordinally and ignoring case unless the value is case-sensitive; e.g. code "Pl" matches
	/// "xPlz" at offset 1.
	/// </summary>
	internal bool CompareSimilarCodes(string strCodes, int nOffset)
	{
		return string.Compare(strCodes, nOffset, m_strCode, 0, m_strCode.Length,
			m_bIsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0;
	}


	//
	// Public interface members
	//

	public MorphFieldKind FieldKind
	{
		get { return m_fieldKind; }
	}

	/// <summary>
	/// Wildcards have no name; a normal value looks up its name from its field kind by code.
	/// </summary>
	public string Name
	{
		get { return ((WildcardKind != MorphFieldWildcardKind.Normal) ? string.Empty :
			m_fieldKind.GetFieldValueName(m_strCode)); }
	}

	public string Code
	{
		get { return m_strCode; }
	}

	public MorphFieldReference Reference
	{
		// Null whenever Name is empty, which includes every wildcard, so only named values produce
		// a reference.
		get { return ((Name.Length != 0) ? CommonDataTypes.MorphField.CreateFieldValueReference(this) : null); }
	}

	public string CurrentCultureTitle
	{
		// Wildcards get an empty title; normal values are titled through the data type's
		// current-culture format info.
		get { return ((WildcardKind != MorphFieldWildcardKind.Normal) ? string.Empty :
			((MorphDataTypeFormatInfo)m_fieldKind.DataType.CurrentCultureFormatInfo).GetMorphFieldValueTitle(this)); }
	}

	/// <summary>
	/// The kind is decided from the first character only, so the code must be non-empty, and a
	/// group code needs a second character to choose include or exclude; e.g. "[^ab]" is Excludes,
	/// "[ab]" is Includes and "%" is None.
	/// </summary>
	public MorphFieldWildcardKind WildcardKind
	{
		get
		{
			switch (m_strCode[0])
			{
				case AnyCode:
					return MorphFieldWildcardKind.Any;
				case NoneCode:
				case InsertedNoneCode:
					return MorphFieldWildcardKind.None;
				case GroupStartCode:
					return ((m_strCode[1] != ExcludeCode) ? MorphFieldWildcardKind.Includes : MorphFieldWildcardKind.Excludes);
				default:
					return MorphFieldWildcardKind.Normal;
			}
		}
	}

	public int[] Similarities
	{
		get { return m_aSimilarValues; }
	}

	/// <summary>
	/// Returns null unless the code opens a group; otherwise parsing of member codes starts after
	/// the '[' or after the "[^".
	/// </summary>
	public ReadOnlyCollection<MorphFieldValue> GetWildcardValues()
	{
		string strCode = m_strCode;
		if (strCode[0] != GroupStartCode)
			return null;

		int nCodeStart = ((strCode[1] != ExcludeCode) ? 1 : 2);
		return GetWildcardValues(m_fieldKind, strCode, ref nCodeStart);
	}

	/// <summary>
	/// Values of different field kinds are rejected before the kind-agnostic intersection test
	/// runs.
	/// </summary>
	public bool Intersects(MorphFieldValue value)
	{
		if (value.m_fieldKind != m_fieldKind)
			throw new ArgumentException("Field kinds do not match.", "value");

		return InternalIntersects(value);
	}

	/// <summary>
	/// Similar when the two similarity arrays share at least one integer; a null array counts as
	/// empty, so a value without similarities is similar to nothing, and field kinds are not
	/// compared.
	/// </summary>
	public bool IsSimilarToField(MorphFieldValue value)
	{
		var allOurSimilarities = m_aSimilarValues.EmptyIfNull();
		var allOthersSimilarities = value.m_aSimilarValues.EmptyIfNull();
		var intersection = allOurSimilarities.Intersect(allOthersSimilarities);
		
		return intersection.Any();
	}

	public class SimilarFieldComparerImpl: IEqualityComparer<MorphFieldValue>
	{
		public bool Equals(MorphFieldValue x, MorphFieldValue y)
		{
			return x.IsSimilarToField(y);
		}

		public int GetHashCode(MorphFieldValue fieldValue)
		{
			// Similarity is decided by shared entries in the similarity arrays, which no per-value
			// hash can follow, so every value shares one hash code.
			return 0;
		}
	}

	public static readonly SimilarFieldComparerImpl SimilarFieldComparer = new SimilarFieldComparerImpl();


	//
	// System.Object members
	//

	public override bool Equals(object obj)
	{
		return (obj is MorphFieldValue) && Equals((MorphFieldValue)obj);
	}

	/// <summary>
	/// Equality uses only field kind and the exact code string, so "[ab]" and "[ba]" are unequal
	/// although they list the same values, and case sensitivity and similarities play no part.
	/// </summary>
	public bool Equals(MorphFieldValue other)
	{
		return (m_fieldKind == other.m_fieldKind) && (m_strCode == other.m_strCode);
	}

	public override int GetHashCode()
	{
		return HashCodeUtility.CombineHashCodes(
			ObjectUtility.GetHashCode(m_fieldKind),
			ObjectUtility.GetHashCode(m_strCode));
	}

	/// <summary>
	/// Orders by field kind, then ordinally by code, except that two None values ('-' and '%')
	/// compare as 0 even though Equals tells them apart.
	/// </summary>
	public int CompareTo(MorphFieldValue other)
	{
		int nCompare = m_fieldKind.CompareTo(other.m_fieldKind);
		if (nCompare == 0)
		{
			MorphFieldWildcardKind kind = this.WildcardKind;
			if ((kind == MorphFieldWildcardKind.None) && (kind == other.WildcardKind))
			{
				nCompare = 0;
			}
			else
			{
				nCompare = string.CompareOrdinal(m_strCode, other.m_strCode);
			}
		}

		return nCompare;
	}

	public int CompareTo(object obj)
	{
		return ComparableImpl.CompareToObject(this, obj);
	}

	public static bool operator ==(MorphFieldValue left, MorphFieldValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(MorphFieldValue left, MorphFieldValue right)
	{
		return !left.Equals(right);
	}


	//
	// Private members
	//

	internal bool InternalIntersects(MorphFieldValue value)
	{
		if (m_strCode == value.m_strCode)
			return true;

		MorphFieldWildcardKind kindOurs = this.WildcardKind;
		MorphFieldWildcardKind kindOthers = value.WildcardKind;

		if ((kindOurs == MorphFieldWildcardKind.Any) || (kindOthers == MorphFieldWildcardKind.Any))
		{
			// if either of the field values is the Any wildcard,
			// the field values intersect
			return true;
		}

		if (kindOurs == MorphFieldWildcardKind.None)
		{
			// If of of the two is the None (not normal and not a wildcard),
			// then there is a straight comparison.  They both equal
			// the Unk=-- field value, so they intersect.
			return (kindOthers == MorphFieldWildcardKind.None);
		}
		else if (kindOurs == MorphFieldWildcardKind.Normal)
		{
			if ((kindOthers == MorphFieldWildcardKind.Normal) ||
				(kindOthers == MorphFieldWildcardKind.None))
			{
				// Straight comparison failed above,
				// so a normal-normal or a normal-none
				// would not intersect.
				return false;
			}
			else
			{
				return IntersectsNormalToWildcard(value);
			}
		}
		else
		{
			if (kindOthers == MorphFieldWildcardKind.Normal)
			{
				// Roles are swapped so that the normal value performs the membership check against
				// this group.
				return value.IntersectsNormalToWildcard(this);
			}
			else if (kindOthers == MorphFieldWildcardKind.None)
			{
				return false;
			}
			else
			{
				throw new NotImplementedException();
			}
		}
	}

	/// <summary>
	/// Parses member codes from nCodeIndex up to the closing ']' and sets nCodeIndex just past it
	/// so the caller can keep parsing. Candidates are tried longest code first, so a longer code
	/// wins over a shorter one that is its prefix; with values "s" and "sg", the text "sg]" yields
	/// "sg" and then stops. A position matching no value, or running past the end without ']',
	/// raises ArgumentException.
	/// </summary>
	internal static ReadOnlyCollection<MorphFieldValue> GetWildcardValues(
		MorphFieldKind	fieldKind,
		string			strCode,
		ref int			nCodeIndex)
	{
		// order our values by descending length
		ReadOnlyCollection<MorphFieldValue> aAvailableValues = fieldKind.Values
			.OrderByDescending(x => x.m_strCode.Length)
			.ToList()
			.AsReadOnly();
		List<MorphFieldValue> listWildcardValues = new List<MorphFieldValue>();

		int nOurCodeIndex = nCodeIndex;
		while (strCode[nOurCodeIndex] != GroupEndCode)
		{
			MorphFieldValue fieldValue = aAvailableValues.FirstOrDefault(x => x.CompareSimilarCodes(strCode, nOurCodeIndex));
			// A null Code means FirstOrDefault returned the default struct, so no value matched at
			// this position.
			if (fieldValue.Code == null)
			{
				throw new ArgumentException(
					StringUtility.FormatInvariant("Field '{1}': Unknown code '{0}' in wildcard", strCode[nOurCodeIndex], fieldKind.Name));
			}

			listWildcardValues.Add(fieldValue);
			// Advances by the matched code's full length, which can be more than one character.
			nOurCodeIndex += fieldValue.Code.Length;

			if (nOurCodeIndex >= strCode.Length)
				throw new ArgumentException("Group end code not found.", "strCode");
		}

		nCodeIndex = nOurCodeIndex + 1;
		return new ReadOnlyCollection<MorphFieldValue>(listWildcardValues);
	}

	// Intersects() helper function
	private bool IntersectsNormalToWildcard(MorphFieldValue valueWildcard)
	{
		string strCode = m_strCode;
		Debug.Assert(valueWildcard.WildcardKind == MorphFieldWildcardKind.Includes
			|| valueWildcard.WildcardKind == MorphFieldWildcardKind.Excludes);

		bool bIntersects = valueWildcard.GetWildcardValues().Any(x => x.Code == strCode);

		if (valueWildcard.Code[1] == ExcludeCode)
			bIntersects = !bIntersects;

		return bIntersects;
	}


	[Conditional("DEBUG")]
	private void DebugAssertNotDefault()
	{
	}


	//
	// Private data
	//

	private readonly bool				m_bIsCaseSensitive;
	/// <summary>
	/// The first character of this code decides WildcardKind; m_aSimilarValues may be null, and
	/// both similarity checks treat null as empty.
	/// </summary>
	private readonly string				m_strCode;
	private readonly MorphFieldKind		m_fieldKind;
	private readonly int[]				m_aSimilarValues;

// Special morph codes
	internal const char					AnyCode = '?';
	internal const string				Any = "?";
	/// <summary>
	/// '[' and ']' enclose a group of member codes, and '^' directly after '[' turns it into an
	/// exclusion.
	/// </summary>
	internal const char					GroupStartCode = '[';
	internal const char					GroupEndCode = ']';
	internal const char					ExcludeCode = '^';
	internal const char					NoneCode = '-';
	internal const string				None = "-";
	internal const char					AnyRemainderCode = '*';
	/// <summary>
	/// '%' is a None entry that GetCodes and GetCodesForRender drop and GetCodesForBytes writes as
	/// '-'.
	/// </summary>
	internal const char					InsertedNoneCode = '%';
	internal const string				InsertedNone = "%";
}



/// <summary>
/// Part of speech type.
/// </summary>
[ObjectiveCVisible]
public sealed class MorphPartOfSpeech: IEquatable<MorphPartOfSpeech>, IComparable<MorphPartOfSpeech>, IComparable {

	/// <summary>
	/// The field kinds are copied into a read-only array, so later changes to the source sequence
	/// are not seen.
	/// </summary>
	internal MorphPartOfSpeech(
		MorphDataType				dt,
		string						strName,
		string						strCode,
		bool						bCaseSensitiveCode,
		IEnumerable<MorphFieldKind>	seqFieldKinds,
		bool						bIsSecondary,
		int[]						aSimilarValues)
	{
		m_dt = dt;
		m_strName = strName;
		m_strCode = strCode;
		m_bCaseSenstiveCode = bCaseSensitiveCode;
		m_listFieldKinds = seqFieldKinds.ToArray().AsReadOnly();
		m_bIsSecondary = bIsSecondary;
		m_aSimilarValues = aSimilarValues;
	}

	internal bool IsSecondary
	{
		get { return m_bIsSecondary; }
	}

	/// <summary>
	/// Same prefix test as MorphFieldValue.CompareSimilarCodes, applied to the part-of-speech code.
	/// </summary>
	internal bool CompareSimilarCodes(string strCodes, int nOffset)
	{
		return string.Compare(strCodes, nOffset, m_strCode, 0, m_strCode.Length,
			m_bCaseSenstiveCode ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0;
	}


	//
	// Public interface members
	//

	public MorphDataType DataType
	{
		get { return m_dt; }
	}

	public string Name
	{
		get { return m_strName; }
	}

	public string Code
	{
		get { return m_strCode; }
	}

	public MorphFieldReference Reference
	{
		get { return CommonDataTypes.MorphField.CreatePartOfSpeechReference(this); }
	}

	public string CurrentCultureTitle
	{
		get { return ((MorphDataTypeFormatInfo)this.DataType.CurrentCultureFormatInfo).GetPartOfSpeechTitle(this); }
	}

	public ReadOnlyCollection<MorphFieldKind> FieldKinds
	{
		get { return m_listFieldKinds; }
	}

	public int[] Similarities
	{
		get { return m_aSimilarValues; }
	}

	/// <summary>
	/// Returns the first field kind whose name matches exactly, or null when none does.
	/// </summary>
	public MorphFieldKind FindFieldKindByName(string strName)
	{
		return m_listFieldKinds.FirstOrDefault(x => x.Name == strName);
	}

	/// <summary>
	/// Similar when the similarity arrays share an entry; a null array counts as empty.
	/// </summary>
	public bool IsSimilarToPartOfSpeech(MorphPartOfSpeech part)
	{
		var allOurSimilarities = m_aSimilarValues.EmptyIfNull();
		var allOthersSimilarities = part.m_aSimilarValues.EmptyIfNull();
		var intersection = allOurSimilarities.Intersect(allOthersSimilarities);

		return intersection.Any();
	}


	//
	// System.Object members
	//

	public override bool Equals(object obj)
	{
		return Equals(obj as MorphPartOfSpeech);
	}

	/// <summary>
	/// Equality uses the data type and the exact code; name, field kinds and similarities are
	/// ignored.
	/// </summary>
	public bool Equals(MorphPartOfSpeech other)
	{
		return (other != null) &&
			(m_dt == other.m_dt) && (m_strCode == other.m_strCode);
	}

	public override int GetHashCode()
	{
		return HashCodeUtility.CombineHashCodes(m_dt.GetHashCode(), m_strCode.GetHashCode());
	}

	/// <summary>
	/// Null sorts before any instance; parts of speech from different data types cannot be ordered
	/// and throw; otherwise codes compare ordinally.
	/// </summary>
	public int CompareTo(MorphPartOfSpeech other)
	{
		if (other == this)
			return 0;
		if (other == null)
			return 1;

		if (this.DataType != other.DataType)
			throw new WrongDataTypeException(null, "other");

		return string.CompareOrdinal(m_strCode, other.m_strCode);
	}

	public int CompareTo(object obj)
	{
		return ComparableImpl.CompareToObject(this, obj);
	}

	public static bool operator==(MorphPartOfSpeech left, MorphPartOfSpeech right)
	{
		return ObjectImpl.OperatorEquality(left, right);
	}

	public static bool operator!=(MorphPartOfSpeech left, MorphPartOfSpeech right)
	{
		return ObjectImpl.OperatorInequality(left, right);
	}


	//
	// Private data
	//

	private readonly MorphDataType								m_dt;
	private readonly string										m_strName;
	private readonly string										m_strCode;
	private readonly bool										m_bCaseSenstiveCode;
	private readonly bool										m_bIsSecondary;
	private readonly ReadOnlyCollection<MorphFieldKind>			m_listFieldKinds;
	private readonly int[]										m_aSimilarValues;
}


/// <summary>
/// Reference to a range of morphological strings in a morph data type
/// </summary>
[ObjectiveCVisible]
public class MorphReference: DataTypeReference, IEquatable<MorphReference>, IComparable<MorphReference> {

	/// <summary>
	/// HasWildcard is set only when the data type supports wildcards and some value is Any or a
	/// group; None values do not count.
	/// </summary>
	internal MorphReference(
		MorphDataType							dt,
		MorphPartOfSpeech						partOfSpeech,
		ReadOnlyCollection<MorphFieldValue>		listFieldValues)
	{
		m_dt = dt;
		m_partOfSpeech = partOfSpeech;
		m_listFieldValues = listFieldValues;

		if (this.DataType.SupportsWildcards)
		{
			m_bHasWildcard = m_listFieldValues.Any(val =>
			{
				MorphFieldWildcardKind kind = val.WildcardKind;
				return (kind != MorphFieldWildcardKind.Normal) && kind != MorphFieldWildcardKind.None;
			});
		}
	}

	/// <summary>
	/// Builds the stored code string: the part-of-speech code, then each field code, dropping '%'
	/// entries. The first secondary field writes one '+'. Whenever the countdown nCodes reaches
	/// zero, the secondary part of speech owning that field is looked up; if it differs, its code
	/// is written and the countdown restarts at its field count minus one. For a secondary part "N"
	/// with three fields, the first value writes "+N" plus its code and the next two follow
	/// plainly. First throws InvalidOperationException if no secondary part owns the field.
	/// </summary>
	internal string GetCodes()
	{
		MorphPartOfSpeech partOfSpeech = m_partOfSpeech;
		int nCodes = 0;
		bool bIsSecondary = false;

		StringBuilder sb = new StringBuilder(m_partOfSpeech.Code);

		foreach (MorphFieldValue refFieldValue in m_listFieldValues)
		{
			if (refFieldValue.Code == MorphFieldValue.InsertedNone)
				continue;	// skip inserted codes for uninfected-verb backwards-compatability

			if (refFieldValue.FieldKind.IsSecondary)
			{
				// The only data types to upate to the new stuff are the Biblical and ESV Morphology types.
					if (!bIsSecondary)
					{
						sb.Append("+");
						bIsSecondary = true;
					}
					if (--nCodes <= 0)
					{
						MorphFieldKind fieldKind = refFieldValue.FieldKind;
						MorphPartOfSpeech newPOS = m_dt.SecondaryPartsOfSpeech
							.First(p => p.FieldKinds.Contains(fieldKind));

						if (partOfSpeech.CompareTo(newPOS) != 0)
						{
							sb.Append(newPOS.Code);
							partOfSpeech = newPOS;
							nCodes = partOfSpeech.FieldKinds.Count - 1;
						}
					}
			}

			sb.Append(refFieldValue.Code);
		}

		return sb.ToString();
	}


	/// <summary>
	/// Like GetCodes, but '-' codes, together with any pending '+' and secondary part-of-speech
	/// code, are held back and written only when a later non-'-' code arrives. Values "a", "-", "b"
	/// therefore render as the part code plus "a--b", while "a", "-", "-" render as the part code
	/// plus "a".
	/// </summary>
	internal string GetCodesForRender()
	{
		MorphPartOfSpeech pos = m_partOfSpeech;
		int nCodes = 0;
		bool bIsFirstSecondary = false;
		bool bRenderSecondarySign = false;

		var sb = new StringBuilder(m_partOfSpeech.Code);
		var sbSecondSection = new StringBuilder();

		foreach (MorphFieldValue val in m_listFieldValues)
		{
			if (val.Code == MorphFieldValue.InsertedNone)
				continue;	// skip inserted codes, used only for rendering

			if (val.FieldKind.IsSecondary)
			{
				// The only morph data types to upate to the new stuff are the Biblical and ESV Morphology types.
				if (!bIsFirstSecondary)
				{
					// Entering the secondary section discards any '-' codes still pending from the
					// primary fields, so they never appear before the '+'.
					sbSecondSection.Length = 0;
					bRenderSecondarySign = true;
					bIsFirstSecondary = true;
				}
					if (--nCodes <= 0)
					{
						MorphFieldKind fieldKind = val.FieldKind;
						MorphPartOfSpeech newPOS = m_dt.SecondaryPartsOfSpeech
							.First(p => p.FieldKinds.Contains(fieldKind));

						if (pos.CompareTo(newPOS) != 0)
						{
							// A new secondary part of speech replaces whatever was pending with
							// its own code.
							sbSecondSection.Length = 0;
							sbSecondSection.Append(newPOS.Code);
							pos = newPOS;
							nCodes = pos.FieldKinds.Count - 1;
						}
					}
			}

			if (val.Code == MorphFieldValue.None)
			{
				// optimize the rendering by omiting '-' from the second part of the key
				sbSecondSection.Append(val.Code);
			}
			else
			{
				if (bRenderSecondarySign)
				{
					sb.Append("+");
					bRenderSecondarySign = false;
				}
				if (sbSecondSection.Length > 0)
				{
					sb.Append(sbSecondSection.ToString());
					sbSecondSection.Length = 0;
				}

				sb.Append(val.Code);
			}
		}

		return sb.ToString();
	}

	/// <summary>
	/// Builds the fixed-layout form used for sort keys and saving. Every field kind of the primary
	/// part of speech gets a slot, skipped fields and '%' entries become '-', and unfilled trailing
	/// fields are padded with '-'. With fields A, B and C and values only for A and C, the result
	/// is the part code plus "a-c"; with no values, it is the part code plus one '-' per field
	/// kind. Once the field kinds run out, further values are appended as they are.
	/// </summary>
	public string GetCodesForBytes()
	{
		IEnumerator<MorphFieldKind> itFieldKinds = m_partOfSpeech.FieldKinds.GetEnumerator();

		// We move next only if there are fields.
		// We need to be able to ask this function what the current value is BEFORE we have moved next,
		// so that we can add empty values, before we actualy initialize the first field.
		bool bNext = true;
		if( m_listFieldValues.Count > 0 )	
			bNext = itFieldKinds.MoveNext();  

		StringBuilder sb = new StringBuilder(m_partOfSpeech.Code);

		foreach (MorphFieldValue refFieldValue in m_listFieldValues)
		{
			// The enumerator stays on a matched field kind until a value of another kind arrives,
			// then moves forward and writes '-' for each field kind it passes.
			if (bNext && (refFieldValue.FieldKind != itFieldKinds.Current))
			{
				// insert dashes until match
				bNext = itFieldKinds.MoveNext();
				while (bNext && (refFieldValue.FieldKind != itFieldKinds.Current))
				{
					sb.Append('-');
					bNext = itFieldKinds.MoveNext();
				}
			}

			if (refFieldValue.Code == MorphFieldValue.InsertedNone)
				sb.Append('-');
			else
				sb.Append(refFieldValue.Code);
		}

		// Pads the field kinds that were never reached by any value.
		while (itFieldKinds.MoveNext())
			sb.Append('-');

		return sb.ToString();
	}

	//
	// Public interface members
	//

	public MorphDataType DataType
	{
		get { return m_dt; }
	}

	public MorphPartOfSpeech PartOfSpeech
	{
		get { return m_partOfSpeech; }
	}

	public ReadOnlyCollection<MorphFieldValue> FieldValues
	{
		get { return m_listFieldValues; }
	}


	//
	// IDataTypeReference members
	//

	public override bool HasWildcard
	{
		get { return m_bHasWildcard; }
	}

	/// <summary>
	/// Equal when data type and part of speech match and the field values are equal pairwise, in
	/// order, by kind and code.
	/// </summary>
	public bool Equals(MorphReference other)
	{
		if (other == null || (this.DataType != other.DataType))
			return false;
		if (m_partOfSpeech != other.m_partOfSpeech)
			return false;

		return m_listFieldValues.SequenceEqual(other.m_listFieldValues);
	}

	public override bool Equals(DataTypeReference other)
	{
		return Equals(other as MorphReference);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as MorphReference);
	}

	public override int GetHashCode()
	{
		return HashCodeUtility.CombineHashCodes(
			m_partOfSpeech.GetHashCode(),
			m_listFieldValues.SequenceHashCode());
	}

	/// <summary>
	/// Null sorts first and another data type throws; otherwise the comparison goes by part of
	/// speech and then by the field value sequence.
	/// </summary>
	public int CompareTo(MorphReference other)
	{
		if (other == null)
			return 1;
		if (this.DataType != other.DataType)
			throw new WrongDataTypeException(null, "other");

		return s_comparison(this, other);
	}

	public override int CompareTo(DataTypeReference other)
	{
		return CompareTo(this.DataType.CastReference(other, "other"));
	}

	public override int CompareTo(object obj)
	{
		return CompareTo(obj as DataTypeReference);
	}

	/// <summary>
	/// A morph reference is never a range, so range comparison reduces to a plain comparison; a
	/// non-morph argument becomes null and gives 1.
	/// </summary>
	public sealed override RangeCompare CompareToRange(DataTypeReference other)
	{
		return new RangeCompare(CompareTo(other as MorphReference));
	}

	/// <summary>
	/// Requires an equal part of speech and field values that intersect position by position;
	/// sequences of different lengths never match, and different field kinds at one position throw
	/// ArgumentException from MorphFieldValue.Intersects.
	/// </summary>
	public bool Intersects(MorphReference other)
	{
		if (other == null)
			return false;
		if (this.DataType != other.DataType)
			throw new WrongDataTypeException(null, "other");

		if (m_partOfSpeech != other.m_partOfSpeech)
			return false;

		return m_listFieldValues.SequenceEqual(other.m_listFieldValues, s_equalityIntersects);
	}

	public override bool Intersects(DataTypeReference other)
	{
		return Intersects(this.DataType.CastReference(other, "other"));
	}

	/// <summary>
	/// The key is the length-prefixed GetCodesForBytes string joined with ZeroByte;
	/// GetPastEndSortKey builds the same key with OneByte instead.
	/// </summary>
	public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
	{
		return GetBytesUtility.JoinBytes(aby, nOffset, null, null,
			DataTypeAlgorithms.ZeroByte,
			GetBytes);
	}

	public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
	{
		return GetSortKey(aby, nOffset);
	}

	public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
	{
		return GetBytes(aby, nOffset);
	}


	public override bool IsRange
	{
		get { return false; }
	}

	/// <summary>
	/// A single reference is its own start and end.
	/// </summary>
	public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
	{
		refStart = this;
		refEnd = this;
	}

	public override int ComparePastEndTo(DataTypeReference other)
	{
		return ComparePastEndTo(other as MorphReference);
	}

	/// <summary>
	/// A past-end position ranks after the reference itself, so an equal comparison becomes 1.
	/// </summary>
	public int ComparePastEndTo(MorphReference other)
	{
		int nCompare = CompareTo(other);
		if (nCompare != 0)
			return nCompare;
		return 1;
	}

	public override int ComparePastEndToPastEnd(DataTypeReference other)
	{
		return ComparePastEndToPastEnd(other as MorphReference);
	}

	public int ComparePastEndToPastEnd(MorphReference other)
	{
		return CompareTo(other);
	}

	public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
	{
		return GetBytesUtility.JoinBytes(aby, nOffset, null, null,
			DataTypeAlgorithms.OneByte,
			GetBytes);
	}

	public override string SaveToString()
	{
		return this.DataType.SaveReferenceToString(this);
	}

	//
	// ISerializable members
	//

	[SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "No data to protect.")]
	[SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter=true)]
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		if (info == null)
			throw new ArgumentNullException("info");

		info.AddValue("dt", m_dt.Name);

		throw new InvalidOperationException();
	}

	[SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
	private MorphReference(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		m_dt = (MorphDataType)DataTypeManager.Instance.DataTypes[info.GetString("dt")];

		throw new InvalidOperationException();
	}


	//
	// System.Object members
	//

	public static bool operator==(MorphReference left, MorphReference right)
	{
		return ObjectImpl.OperatorEquality(left, right);
	}

	public static bool operator!=(MorphReference left, MorphReference right)
	{
		return ObjectImpl.OperatorInequality(left, right);
	}

	public static bool operator<(MorphReference left, MorphReference right)
	{
		return ComparableImpl.OperatorLessThan(left, right);
	}

	public static bool operator>(MorphReference left, MorphReference right)
	{
		return ComparableImpl.OperatorGreaterThan(left, right);
	}

	public static bool operator<=(MorphReference left, MorphReference right)
	{
		return ComparableImpl.OperatorLessThanOrEqual(left, right);
	}

	public static bool operator>=(MorphReference left, MorphReference right)
	{
		return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
	}

	//
	// Private data
	//

	protected sealed override DataType DataTypeCore
	{
		get { return this.DataType; }
	}

	private GetBytesResult GetBytes(byte[] aby, int nOffset)
	{
		return GetBytesUtility.GetLengthPrefixedBytesForString(GetCodesForBytes(), aby, nOffset);
	}

	/// <summary>
	/// Compares parts of speech first, then the field value sequences using
	/// MorphFieldValue.CompareTo.
	/// </summary>
	private static readonly Func<MorphReference, MorphReference, int> s_comparison =
		ComparisonUtility.CreateChainedComparison<MorphReference>(
			(left, right) => left.m_partOfSpeech.CompareTo(right.m_partOfSpeech),
			(left, right) => left.m_listFieldValues.SequenceCompare(right.m_listFieldValues));

	/// <summary>
	/// Treats two values as equal when they intersect, which turns SequenceEqual in Intersects into
	/// a position-by-position intersection test.
	/// </summary>
	private static readonly EqualityComparer<MorphFieldValue> s_equalityIntersects =
		ObjectUtility.CreateEqualityComparer<MorphFieldValue>((first, second) => first.Intersects(second));

	private readonly MorphDataType						m_dt;
	private readonly MorphPartOfSpeech					m_partOfSpeech;
	private readonly ReadOnlyCollection<MorphFieldValue>	m_listFieldValues;
	/// <summary>
	/// Computed once in the constructor and never recomputed.
	/// </summary>
	private readonly bool								m_bHasWildcard;
}


}
