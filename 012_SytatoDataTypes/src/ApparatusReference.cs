/*
 * Holds one immutable apparatus value: a bible point, an addition string and the data type that
 * made it. Values of different data types are never equal, and comparing them throws. Within one
 * type they order by bible reference, then by the addition's code points. Since it is a point, its
 * start and past-end forms differ only in a sort-key separator byte and in ComparePastEndTo
 * reporting "after" on equality. SaveToBytes writes what
 * ApparatusDataTypeBase.LoadReferenceFromBytes reads back: the bible bytes, then a length-prefixed
 * addition.
 */
using System;
using System.Runtime.Serialization;
using Sytato.Utility;
using Verify=Sytato.Utility.Verify;

namespace Sytato.DataTypes
{
	[Serializable]
	public sealed class ApparatusReference : DataTypeReference, IEquatable<ApparatusReference>, IComparable<ApparatusReference>
	{
		private const string	c_strZeroPad = ".0";
		private const string	c_strSaveToStringWithAdditionValue = "{0}{1}.{2}";
		private const string	c_strSaveToStringWithoutAdditionValue = "{0}{1}";
		
		/// <summary>
		/// Stores the parts as given. The data type's own callers pass string.Empty, not null, for
		/// no addition.
		/// </summary>
		internal ApparatusReference(ApparatusDataTypeBase dt, Sytato.DataTypes.Bible.BibleReference bibleReference, string strAdditionValue)
		{
			m_dt = dt;
			m_bibleReference = bibleReference;
			m_strAdditionValue = strAdditionValue;
		}
		
		public Sytato.DataTypes.Bible.BibleReference BibleReference { get { return m_bibleReference; } }
		
		public string AdditionValue { get { return m_strAdditionValue; } }
		
		public ApparatusDataTypeBase DataType { get { return m_dt; } }
		
		public bool Equals(ApparatusReference other)
		{
			if (other == null || this.DataType != other.DataType)
				return false;
			return m_bibleReference == other.m_bibleReference && m_strAdditionValue == other.m_strAdditionValue;
		}
		
		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as ApparatusReference);
		}
		
		public override bool Equals(object obj)
		{
			return Equals(obj as ApparatusReference);
		}
		
		/// <summary>
		/// Built from the same two fields that Equals compares, so equal values hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(
				m_bibleReference.GetHashCode(),
				m_strAdditionValue.GetPersistentHashCode()
			);
		}
		
		public int CompareTo(ApparatusReference other)
		{
			if (other == null)
				return 1;
			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");
			int nResult = m_bibleReference.CompareTo(other.m_bibleReference);
			if (nResult != 0)
				return nResult;
			return StringUtility.CompareByCodePoint(m_strAdditionValue, other.m_strAdditionValue);
		}
		
		public override int CompareTo(DataTypeReference other)
		{
			return CompareTo(this.DataType.CastReference(other, "other"));
		}
		
		public override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
		}

		public override RangeCompare CompareToRange(DataTypeReference other)
		{
			return new RangeCompare(CompareTo(this.DataType.CastReference(other, "other")));
		}
		
		/// <summary>
		/// The key is the bible sort key, a zero byte, then the addition in UTF-8.
		/// GetPastEndSortKey uses a one byte instead, so the past-end key orders after the start
		/// key of the same value.
		/// </summary>
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(
				aby, nOffset,
				m_bibleReference.GetSortKey(),
				null,
				DataTypeAlgorithms.ZeroByte,
				GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strAdditionValue))
			);
		}

		/// <summary>
		/// Missing chapter and verse are each padded with '.0', then everything before the first
		/// '.' is replaced by the data type's name. If the bible string were 'B.3' with no verse, a
		/// type named 'T' with addition '2' gives 'T.3.0.2'.
		/// </summary>
		public override string SaveToString()
		{
			string strBibleReferenceString = m_bibleReference.SaveToString();
			if (!m_bibleReference.StartPoint.HasChapter)
				strBibleReferenceString += c_strZeroPad;
			if (!m_bibleReference.StartPoint.HasVerse)
				strBibleReferenceString += c_strZeroPad;
			if (m_strAdditionValue.Length != 0)
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, c_strSaveToStringWithAdditionValue, this.DataType.Name, strBibleReferenceString.Substring(strBibleReferenceString.IndexOf('.')), m_strAdditionValue);
			else
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, c_strSaveToStringWithoutAdditionValue, this.DataType.Name, strBibleReferenceString.Substring(strBibleReferenceString.IndexOf('.')));
		}
		
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset,
				m_bibleReference.SaveToBytes(),
				null,
				null,
				new GetBytesHandler(GetAdditionValueBytes)
			);
		}

		public override bool IsRange
		{
			get { return false; }
		}
		
		/// <summary>
		/// A point splits into itself as both start and end.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}

		/// <summary>
		/// Equality returns 1, because the past end of a point lies just after the point itself.
		/// </summary>
		public int ComparePastEndTo(ApparatusReference other)
		{
			int nResult = CompareTo(other);
			if (nResult != 0)
				return nResult;
			return 1;
		}
		
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(this.DataType.CastReference(other, "other"));
		}
		
		/// <summary>
		/// For a point, the past ends compare exactly as the values do.
		/// </summary>
		public int ComparePastEndToPastEnd(ApparatusReference other)
		{
			return CompareTo(other);
		}
		
		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(this.DataType.CastReference(other, "other"));
		}
		
		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}
		
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(
				aby, nOffset,
				m_bibleReference.GetSortKey(),
				null,
				DataTypeAlgorithms.OneByte,
				GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strAdditionValue))
			);
		}
		
		/// <summary>
		/// Stores the data type by name and the bible reference as bytes. The private constructor
		/// resolves that name through DataTypeManager, so the type must be registered, with its
		/// BibleDataType set, before deserializing.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.LinkDemand,
			SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			info.AddValue("dt", this.DataType.Name);
			info.AddValue("bibleReference", m_bibleReference.SaveToBytes());
			info.AddValue("additionValue", m_strAdditionValue);
		}
		
		protected override DataType DataTypeCore { get { return this.DataType; } }
		
		/// <summary>
		/// Written in the length-prefixed form that GetStringFromLengthPrefixedBytes reads back in
		/// LoadReferenceFromBytes.
		/// </summary>
		private GetBytesResult GetAdditionValueBytes(byte[] aby, int nOffset)
		{
			return GetBytesUtility.GetLengthPrefixedBytesForString(m_strAdditionValue, aby, nOffset);
		}

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand,
			SerializationFormatter=true)]
		private ApparatusReference(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Verify fails when the name resolves to something that is not an
			// ApparatusDataTypeBase.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as ApparatusDataTypeBase;
			Verify.IsNotNull(m_dt);
			m_bibleReference = m_dt.BibleDataType.LoadReference((byte[])info.GetValue("bibleReference", typeof(byte[])));
			m_strAdditionValue = info.GetString("additionValue");
		}

		private readonly Sytato.DataTypes.Bible.BibleReference m_bibleReference;
		private readonly string m_strAdditionValue;
		private readonly ApparatusDataTypeBase m_dt;
	}
}
