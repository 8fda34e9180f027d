/*
 * Holds a morph value: a part of speech and an ordered list of field values, tied to one
 * MorphDataType. Equality, hashing and ordering go by part of speech first, then by field values
 * in sequence. Intersects instead pairs field values through MorphFieldValue.Intersects. A
 * reference is never a range, so its start and end are itself. Saved bytes and sort keys come from
 * GetCodesForBytes, which writes one slot per field kind. GetCodes and GetCodesForRender build
 * text that marks secondary fields with "+".
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	[ObjectiveCVisible]
	public class MorphReference : DataTypeReference, IEquatable<MorphReference>, IComparable<MorphReference>
	{
		#region impl

		 readonly MorphDataType                   m_dt;
		 readonly MorphPartOfSpeech               m_partOfSpeech;
		 readonly ReadOnlyCollection<MorphFieldValue>  m_listFieldValues;
		 /// <summary>
		 /// Stays false unless the data type supports wildcards; the constructor sets it.
		 /// </summary>
		 readonly bool                            m_bHasWildcard;

		public MorphDataType DataType { get { return m_dt; } }

		public MorphPartOfSpeech PartOfSpeech { get { return m_partOfSpeech; } }

		public ReadOnlyCollection<MorphFieldValue> FieldValues { get { return m_listFieldValues; } }

		public override bool HasWildcard { get { return m_bHasWildcard; } }

		public bool Equals(MorphReference other)
		{
			// A different data type makes the two unequal, whereas CompareTo and Intersects throw
			// in that case.
			if (other == null || (object)DataType != (object)other.DataType)
			{
				return false;
			}
			if (m_partOfSpeech != other.m_partOfSpeech)
			{
				return false;
			}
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
			// The data type is left out, but the part of speech's own hash already includes it.
			return HashCodeUtility.CombineHashCodes(m_partOfSpeech.GetHashCode(), m_listFieldValues.SequenceHashCode());
		}

		public int CompareTo(MorphReference other)
		{
			if (other == null)
			{
				return 1;
			}

			if ((object)DataType != (object)other.DataType)
			{
				throw new WrongDataTypeException(null, nameof(other));
			}

			return s_comparison(this, other);
		}

		public override int CompareTo(DataTypeReference other) { return CompareTo(DataType.CastReference(other, nameof(other))); }
		public override int CompareTo(object obj) { return CompareTo(obj as DataTypeReference); }

        public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A non-MorphReference argument becomes null through the cast, and CompareTo then
			// returns 1.
			return new RangeCompare(CompareTo(other as MorphReference));
		}

		public bool Intersects(MorphReference other)
		{
			if (other == null)
			{
				return false;
			}

			if ((object)DataType != (object)other.DataType)
			{
				throw new WrongDataTypeException(null, nameof(other));
			}

			if (m_partOfSpeech != other.m_partOfSpeech)
			{
				return false;
			}

            // Field values must match pairwise in the same order and in the same count, with each
            // pair tested by MorphFieldValue.Intersects rather than by equality.
            return m_listFieldValues.SequenceEqual(other.m_listFieldValues, s_equalityIntersects);
		}

        public override bool Intersects(DataTypeReference other)
        {
            return Intersects(DataType.CastReference(other, nameof(other)));
        }

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// The past-end key is built the same way but with OneByte in place of ZeroByte.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, GetBytes);
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			return GetBytes(aby, nOffset);
		}

		public override bool IsRange { get { return false; } }

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd   = this;
		}

		public override int ComparePastEndTo(DataTypeReference other) { return ComparePastEndTo(other as MorphReference); }

		/// <summary>
		/// The past-end point of a value lies just after the value itself, so equal values give 1
		/// rather than 0.
		/// </summary>
		public int ComparePastEndTo(MorphReference other)
		{
			int nCompare = CompareTo(other);
			if (nCompare != 0)
			{
				return nCompare;
			}
			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other) { return ComparePastEndToPastEnd(other as MorphReference); }

		public int ComparePastEndToPastEnd(MorphReference other)
		{
			return CompareTo(other);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.OneByte, GetBytes);
		}

		public override string SaveToString() { return DataType.SaveReferenceToString(this); }

		public static bool operator == (MorphReference left, MorphReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator != (MorphReference left, MorphReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		protected sealed override DataType DataTypeCore { get { return DataType; } }

		/// <summary>
		/// The part-of-speech comparison decides first, and the field values are compared only on a
		/// tie.
		/// </summary>
		private static readonly Func<MorphReference, MorphReference, int> s_comparison =
		    ComparisonUtility.CreateChainedComparison<MorphReference>
		    (
			(left, right) => left.m_partOfSpeech.CompareTo(right.m_partOfSpeech),
			(left, right) => EnumerableUtility.SequenceCompare(left.m_listFieldValues, right.m_listFieldValues)
		    );

		/// <summary>
		/// Treats two field values as "equal" when they intersect; this is used only by Intersects.
		/// </summary>
		private static readonly EqualityComparer<MorphFieldValue> s_equalityIntersects = ObjectUtility.CreateEqualityComparer<MorphFieldValue>((MorphFieldValue first, MorphFieldValue second) => first.Intersects(second));

		internal MorphReference(MorphDataType dt, MorphPartOfSpeech partOfSpeech, ReadOnlyCollection<MorphFieldValue> listFieldValues)
		{
			m_dt                 = dt;
			m_partOfSpeech       = partOfSpeech;
			m_listFieldValues    = listFieldValues;

			// A field counts as a wildcard when its WildcardKind is neither 0 nor None.
			if (DataType.SupportsWildcards)
			{
				m_bHasWildcard = m_listFieldValues.Any((val) => {MorphFieldWildcardKind eKind = val.WildcardKind; return eKind != 0 && eKind != MorphFieldWildcardKind.None; });
			}
		}

		/// <summary>
		/// Appends codes after the part-of-speech code, skipping "%". The first secondary field
		/// adds "+". A secondary part-of-speech code is added when it differs from the current one.
		/// For example, with primary "V", field "a", and then "x" and "y" of a two-kind secondary
		/// "S", the steps are "Va", then "Va+Sx" with the counter set to 1, then "y" finds "S"
		/// again, giving "Va+Sxy".
		/// </summary>
		internal string GetCodes()
		{
			MorphPartOfSpeech dt = m_partOfSpeech;
			int cRemainingSecondaryFields = 0;
			bool bFirstSecondarySeparatorFound = false;
			StringBuilder sb = new StringBuilder(m_partOfSpeech.Code);
			foreach(var field in m_listFieldValues)
			{
				if(field.Code == "%")
				{
					continue;
				}
				if(field.FieldKind.IsSecondary)
				{
					if(!bFirstSecondarySeparatorFound)
					{
						sb.Append("+");
						bFirstSecondarySeparatorFound = true;
					}
					// The counter starts at 0, so the first secondary field always triggers the
					// lookup.
					if(--cRemainingSecondaryFields <= 0)
					{
						MorphFieldKind fieldKind = field.FieldKind;
						// First throws if no secondary part of speech has this field kind.
						MorphPartOfSpeech otherdt = DataType.SecondaryPartsOfSpeech.First((other) => other.FieldKinds.Contains(fieldKind));
						if(dt.CompareTo(otherdt) != 0)
						{
							sb.Append(otherdt.Code);
							dt = otherdt;
							cRemainingSecondaryFields = dt.FieldKinds.Count - 1;
						}
					}
				}
				sb.Append(field.Code);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Works like GetCodes, but "-" codes are held back and written only before a later real
		/// code, so trailing "-" fields vanish. Pending "-" codes are also dropped when a secondary
		/// section begins: "a", "-", "-", then secondary "x" gives "Va+Sx", whereas GetCodes gives
		/// "Va--+Sx".
		/// </summary>
		internal string GetCodesForRender()
		{
			MorphPartOfSpeech dt = m_partOfSpeech;
			int cRemainingSecondaryFields = 0;
			bool bFirstSecondarySeparatorFound = false;
			bool bPlusAppended = false;
			StringBuilder sbPrimary = new StringBuilder(m_partOfSpeech.Code);
			StringBuilder sbSecondary = new StringBuilder();
			foreach(var field in m_listFieldValues)
			{
				if(field.Code == "%")
				{
					continue;
				}
				if(field.FieldKind.IsSecondary)
				{
					if(!bFirstSecondarySeparatorFound)
					{
						// Drops any "-" codes pending from primary fields.
						sbSecondary.Length = 0;
						bPlusAppended = true;
						bFirstSecondarySeparatorFound = true;
					}
					if(--cRemainingSecondaryFields <= 0)
					{
						MorphFieldKind fieldKind = field.FieldKind;
						MorphPartOfSpeech otherdt = DataType.SecondaryPartsOfSpeech.First((other) => other.FieldKinds.Contains(fieldKind));
						if(dt.CompareTo(otherdt) != 0)
						{
							sbSecondary.Length = 0;
							sbSecondary.Append(otherdt.Code);
							dt = otherdt;
							cRemainingSecondaryFields = dt.FieldKinds.Count - 1;
						}
					}
				}
				if (field.Code == "-")
				{
					sbSecondary.Append(field.Code);
					continue;
				}
				// "+" waits for the first secondary field with a real code, so an all-"-"
				// secondary part writes nothing.
				if (bPlusAppended)
				{
					sbPrimary.Append("+");
					bPlusAppended = false;
				}
				if (sbSecondary.Length > 0)
				{
					sbPrimary.Append(sbSecondary.ToString());
					sbSecondary.Length = 0;
				}
				sbPrimary.Append(field.Code);
			}
			return sbPrimary.ToString();
		}

		/// <summary>
		/// Writes one slot per field kind of the part of speech: the value's code, '-' for "%", or
		/// '-' where no value has that kind. For example, with kinds K1, K2, K3 and one K2 value
		/// "s" under code "N", it pads K1 to give "N-", writes "s", then pads K3, giving "N-s-".
		/// </summary>
		public string GetCodesForBytes()
		{
			var enumFieldKind = m_partOfSpeech.FieldKinds.GetEnumerator();
			// With no field values the enumerator stays before the first kind, and the loop below
			// pads every kind.
			bool bFieldKindExists = true;
			if (m_listFieldValues.Count > 0)
			{
				bFieldKindExists = enumFieldKind.MoveNext();
			}
			StringBuilder sb = new StringBuilder(m_partOfSpeech.Code);
			bool bCurrentWritten = false;
			foreach (var field in m_listFieldValues)
			{
				// The current kind is skipped without padding once a value has been written
				// for it.
				if (bFieldKindExists && field.FieldKind != enumFieldKind.Current)
				{
					if (!bCurrentWritten)
					{
						sb.Append('-');
					}
					bFieldKindExists = enumFieldKind.MoveNext();
					while (bFieldKindExists && field.FieldKind != enumFieldKind.Current)
					{
						sb.Append('-');
						bFieldKindExists = enumFieldKind.MoveNext();
					}
				}
				if (field.Code == "%")
				{
					sb.Append('-');
				}
				else
				{
                    sb.Append(field.Code);
				}
				bCurrentWritten = true;
			}
			// Pads each kind after the last one reached.
			while (enumFieldKind.MoveNext())
			{
				sb.Append('-');
			}

			return sb.ToString();
		}

		/// <summary>
		/// The length-prefixed code string is the saved form and the body of both sort keys.
		/// </summary>
		private GetBytesResult GetBytes(byte[] aby, int nOffset) { return GetBytesUtility.GetLengthPrefixedBytesForString(GetCodesForBytes(), aby, nOffset); }

		#endregion
	}
}
