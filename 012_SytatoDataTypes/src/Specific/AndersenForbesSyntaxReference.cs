/*
 * An immutable value tied to one AndersenForbesSyntaxDataType, made of a grammatical label, a
 * label, a sub-label and a license. Equality and ordering both require matching data types and
 * then compare the four fields, ordering by grammatical label, then label, sub-label and license.
 * Sort keys come from GetBytes, which UTF-8 encodes one dot-separated segment of the data type's
 * saved string, passed to GetBytesUtility.JoinBytes with ZeroByte for normal keys or OneByte for
 * past-end keys. The reference is never a range, so range calls treat it as one point.
 * Serialization stores each field as text plus the data type name, and the serialization
 * constructor resolves that name through DataTypeManager.
 */
using System;
using System.Text;
using System.Security.Permissions;
using System.Runtime.Serialization;
#pragma warning disable 618

using Sytato.Utility;

namespace Sytato.DataTypes.Specific {
	#region AndersenForbesSyntaxReference

	/// <summary>Represents a reference to a Andersen-Forbes Word syntactic anlysis</summary>
	[Serializable]
	public sealed class AndersenForbesSyntaxReference : DataTypeReference, IEquatable<AndersenForbesSyntaxReference>, IComparable<AndersenForbesSyntaxReference> {
		/// <summary>
		/// Data type this reference belongs to; Equals and CompareTo both check it before looking
		/// at the four fields.
		/// </summary>
		private readonly AndersenForbesSyntaxDataType m_dt;
		private readonly AndersenForbesSyntaxLabel m_afsGrammaticalLabel;
		private readonly AndersenForbesSyntaxLabel m_afsLabel;
		private readonly AndersenForbesSyntaxSubLabel m_afsSubLabel;
		private readonly AndersenForbesSyntaxLicense m_afsLicense;

		public AndersenForbesSyntaxLabel GrammaticalLabel { get { return m_afsGrammaticalLabel; } }
		public AndersenForbesSyntaxLabel Label { get { return m_afsLabel; } }
		public AndersenForbesSyntaxSubLabel SubLabel { get { return m_afsSubLabel; } }
		public AndersenForbesSyntaxLicense License { get { return m_afsLicense; } }
		
		/// <summary> Gets the Category for the current <see cref="AndersenForbesSyntaxReference"/></summary>
		public AndersenForbesSyntaxCategory Category {
			// The license text is matched against single-character patterns, so a license string
			// of any other length matches none and stays None; the label checks below then
			// override it.
			get {
				string strLicense = AndersenForbesSyntaxDataType.LicenseToString(m_afsLicense);
				AndersenForbesSyntaxCategory category = AndersenForbesSyntaxCategory.None;
				if (System.Text.RegularExpressions.Regex.IsMatch(strLicense, "^[QqFfWw-]$"))
					category = AndersenForbesSyntaxCategory.SupraClausal;
				else if (System.Text.RegularExpressions.Regex.IsMatch(strLicense, "^[Oo]$"))
					category = AndersenForbesSyntaxCategory.Clause;
				else if (System.Text.RegularExpressions.Regex.IsMatch(strLicense, "^[GgSsRr]$"))
					category = AndersenForbesSyntaxCategory.ClauseIc;
				else if (System.Text.RegularExpressions.Regex.IsMatch(strLicense, "^[EeAaXxYyVvJjUuZzPpCcDdNnMmIiBb@+8Tt]$"))
					category = AndersenForbesSyntaxCategory.Phrase;
								
				// Runs after the license match, so a cognitive complement in either label forces
				// ClauseIc whatever the license gave.
				if (m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.CognitiveComplement || m_afsLabel == AndersenForbesSyntaxLabel.CognitiveComplement)    
					category = AndersenForbesSyntaxCategory.ClauseIc;

				// Applied last, so Unit or Sentence wins over everything above; e.g. license "O"
				// with Label Sentence gives Clause, then SupraClausal.
				if (m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.Unit || m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.Sentence || m_afsLabel == AndersenForbesSyntaxLabel.Unit || m_afsLabel == AndersenForbesSyntaxLabel.Sentence)
					category = AndersenForbesSyntaxCategory.SupraClausal;

                return category;
			}
		}

		public AndersenForbesSyntaxDataType DataType { get { return m_dt; } }
		public bool Equals(AndersenForbesSyntaxReference other) {
			// A null argument or a reference from another data type is never equal; otherwise all
			// four fields must match.
			if (other == null || this.DataType != other.DataType) {
				return false;
			} else {
                return m_afsGrammaticalLabel == other.m_afsGrammaticalLabel && m_afsLabel == other.m_afsLabel && m_afsSubLabel == other.m_afsSubLabel && m_afsLicense == other.m_afsLicense;
			}
		}

		#region Equals(DataTypeReference other)
		public override bool Equals(DataTypeReference other) {
			return this.Equals(other as AndersenForbesSyntaxReference);
		}
		#endregion
		#region Equals(object obj)
		public override bool Equals(object obj) {
			return Equals(obj as AndersenForbesSyntaxReference);
		}
		#endregion
		#region GetHashCode()
		/// <summary>
		/// The data type is left out of the hash; equal references still hash alike because Equals
		/// needs identical fields.
		/// </summary>
		public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_afsGrammaticalLabel.GetHashCode(),
                m_afsLabel.GetHashCode(),
                m_afsSubLabel.GetHashCode(),
                m_afsLicense.GetHashCode());
		}
		#endregion

		/// <summary>
		/// Null sorts below this (returns 1). Otherwise the grammatical label decides first, then
		/// the label, then the sub-label, then the license, each as the sign of the enum
		/// difference.
		/// </summary>
		public int CompareTo(AndersenForbesSyntaxReference other) {
			if (other == null) {
                return 1;
			} else if (this.DataType != other.DataType) {
				// Ordering is only defined within one data type, so a mismatch throws instead of
				// returning a value.
				throw new WrongDataTypeException(null, "other");
			} else if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel && m_afsLabel == other.m_afsLabel && m_afsSubLabel == other.m_afsSubLabel && m_afsLicense == other.m_afsLicense)
				return 0;
			else if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel && m_afsLabel == other.m_afsLabel && m_afsSubLabel == other.m_afsSubLabel)
				return Math.Sign(m_afsLicense - other.m_afsLicense);
			else if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel)
				if (m_afsLabel != other.m_afsLabel)
					return Math.Sign(m_afsLabel - other.m_afsLabel);
				else
					return Math.Sign(m_afsSubLabel - other.m_afsSubLabel);
			else
				return Math.Sign(m_afsGrammaticalLabel - other.m_afsGrammaticalLabel);
		}

		#region CompareTo(DataTypeReference other)
		public override int CompareTo(DataTypeReference other) {
			// Converts through the data type's CastReference, then uses the typed overload.
			return CompareTo(this.DataType.CastReference(other, "other"));
		}
		#endregion
		#region CompareTo(object obj)
		public override int CompareTo(object obj) {
			// A non-DataTypeReference argument becomes null and is handed on to CastReference.
			return CompareTo(obj as DataTypeReference);
		}
		#endregion
        #region CompareToRange(DataTypeReference other)
		public sealed override RangeCompare CompareToRange(DataTypeReference other) {
			// An argument of another reference class becomes null, which CompareTo ranks as 1.
			return new RangeCompare(this.CompareTo(other as AndersenForbesSyntaxReference));
		}
		#endregion

		#region GetSortKey(byte[] aby, int nOffset)
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset) {
			// GetBytes supplies the encoded value; GetPastEndSortKey differs only by passing
			// OneByte in place of ZeroByte.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, GetBytes);
		}
		#endregion
		#region GetStartSortKey(byte[] aby, int nOffset)
		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset) {
			// A single reference is its own start, so the start key equals the plain sort key.
			return GetSortKey(aby, nOffset);
		}
		#endregion
		#region SaveToBytes(byte[] aby, int nOffset)
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset) {
			// Saved bytes are GetBytes alone, without the ZeroByte argument the sort key adds.
			return GetBytes(aby, nOffset);
		}
		#endregion

        #region IsRange
		public override bool IsRange {
			get { return false; }
		}
		#endregion
		#region SplitRange
		/// <summary>
		/// Not a range, so both ends are this same instance.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd) {
			refStart = this;
			refEnd = this;
		}
		#endregion
		#region ComparePastEndTo
		public override int ComparePastEndTo(DataTypeReference other) {
			return this.ComparePastEndTo(other as AndersenForbesSyntaxReference);
		}
		#endregion
		#region ComparePastEndTo(AndersenForbesSyntaxReference other)
		/// <summary>
		/// Acts as the point just past this reference: same result as CompareTo except that an
		/// equal reference gives 1, so the past-end point sorts after it.
		/// </summary>
		public int ComparePastEndTo(AndersenForbesSyntaxReference other) {
			int iResult = this.CompareTo(other);
			if (iResult != 0) 
				return iResult;
			else
				return 1;
		}
        #endregion
        #region ComparePastEndToPastEnd(DataTypeReference other)
		public override int ComparePastEndToPastEnd(DataTypeReference other) {
			return this.ComparePastEndToPastEnd(other as AndersenForbesSyntaxReference);
		}
		#endregion
		#region ComparePastEndToPastEnd(AndersenForbesSyntaxReference other)
		/// <summary>
		/// Both sides are past-end points, so plain CompareTo ordering holds.
		/// </summary>
		public int ComparePastEndToPastEnd(AndersenForbesSyntaxReference other) {
			return this.CompareTo(other);
		}
		#endregion
		#region GetPastEndSortKey
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset) {
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.OneByte, GetBytes);
		}
		#endregion
        
		#region GetObjectData (ISerializable impl)
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			if (info == null) {
				throw new ArgumentNullException("info");
			}
			// The key "GrammatcialLabel" must match the one read back in the serialization
			// constructor, or stored data will not round-trip.
			info.AddValue("GrammatcialLabel", AndersenForbesSyntaxDataType.LabelToString(m_afsGrammaticalLabel));
            info.AddValue("Label", AndersenForbesSyntaxDataType.LabelToString(m_afsLabel));
            info.AddValue("SubLabel", AndersenForbesSyntaxDataType.SubLabelToString(m_afsSubLabel));
            info.AddValue("License", AndersenForbesSyntaxDataType.LicenseToString(m_afsLicense));
            
            // Only the data type's name is stored; the serialization constructor looks it up
            // again.
            info.AddValue("dt", m_dt.Name);
		}
        #endregion
        #region Constructor (ISerializable impl)
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		private AndersenForbesSyntaxReference(SerializationInfo info, StreamingContext context) : base(info, context) {
			// A name that maps to another kind of data type yields null through the as-cast; the
			// result is passed to Verify.IsNotNull.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as AndersenForbesSyntaxDataType;
			Verify.IsNotNull(m_dt);
            // Each field is rebuilt from the string its matching ToString call wrote in
            // GetObjectData.
            m_afsGrammaticalLabel = AndersenForbesSyntaxDataType.StringToLabel(info.GetString("GrammatcialLabel"));
            m_afsLabel = AndersenForbesSyntaxDataType.StringToLabel(info.GetString("Label"));
            m_afsSubLabel = AndersenForbesSyntaxDataType.StringToSubLabel(info.GetString("SubLabel"));
            m_afsLicense = AndersenForbesSyntaxDataType.StringToLicense(info.GetString("License"));
		}
		#endregion

		#region Operators (AndersenForbesSyntaxReference)
		/// <summary>
		/// Operators delegate to the shared ObjectImpl and ComparableImpl helpers instead of
		/// comparing fields here.
		/// </summary>
		public static bool operator ==(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ObjectImpl.OperatorEquality(left, right);
		}
		public static bool operator !=(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ObjectImpl.OperatorInequality(left, right);
		}
		public static bool operator <(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ComparableImpl.OperatorLessThan(left, right);
		}
		public static bool operator >(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ComparableImpl.OperatorGreaterThan(left, right);
		}
		public static bool operator <=(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}
		public static bool operator >=(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right) {
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}
		#endregion

		/// <summary>
		/// Lets the base class reach the data type without knowing the concrete type.
		/// </summary>
		protected sealed override DataType DataTypeCore {
			get { return this.DataType; }
		}

		#region Constructor
		/// <summary>
		/// Stores the values as given with no checks; callers in the assembly supply the data type.
		/// </summary>
		internal AndersenForbesSyntaxReference(AndersenForbesSyntaxDataType dt, AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense) {
			m_afsGrammaticalLabel = afsGrammaticalLabel;
			m_afsLabel = afsLabel;
			m_afsSubLabel = afsSubLabel;
			m_afsLicense = afsLicense;
            
            m_dt = dt;
		}
		#endregion

		#region SaveToString()
		public override string SaveToString() {
			// The text form is produced by the owning data type, not by this class.
			return this.DataType.SaveReferenceToString(this);
		}
		#endregion
	    
		/// <summary>
		/// Keeps only the segment between the first and second '.', e.g. "dt.abc" gives "abc" and
		/// "dt.a.b" gives "a"; a string without '.' makes the index throw IndexOutOfRangeException.
		/// </summary>
		private GetBytesResult GetBytes(byte[] aby, int nOffset) {
            string myString = this.SaveToString().Split('.')[1];
            
			// The UTF-8 bytes are copied into aby starting at nOffset by
			// GetBytesUtility.CopyBytes.
			return GetBytesUtility.CopyBytes(System.Text.Encoding.UTF8.GetBytes(myString), aby, nOffset);
		}
	}
	#endregion
}
