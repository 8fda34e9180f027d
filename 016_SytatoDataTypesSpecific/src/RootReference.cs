/*
 * Holds one root reference and supplies its equality, ordering, sort keys, and conversions to and
 * from its byte, data and parsable string forms. Two references can be compared only when they
 * share the same RootDataType instance. Each conversion goes back through
 * RootDataType.TryCreateReference, so the same validation applies to every form. The data form
 * encodes periods and spaces in the text so that periods can separate its fields.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	[ObjectiveCVisible]
	public sealed class RootReference : AnalyzedTextReferenceBase, IEquatable<RootReference>, IComparable<RootReference>
	{
        public RootDataType DataType => m_dt;
        private readonly RootDataType m_dt;

		/// <summary>
		/// References are equal only when both belong to the same data type instance and all four
		/// parts match; GetHashCode uses the same four parts.
		/// </summary>
		public bool Equals(RootReference other)
		{
			if (other == null || !ReferenceEquals(this.DataType, other.DataType))
				return false;

			return Analysis == other.Analysis && Language == other.Language && Text == other.Text && Homograph == other.Homograph;
		}
        public override bool Equals(DataTypeReference other) => Equals(other as RootReference);

		public override bool Equals(object? obj) => Equals(obj as RootReference);

		public override int GetHashCode() => AnalyzedTextUtility.GetHashCode(Analysis, Language, Text, Homograph);

        /// <summary>
        /// Orders by analysis (ordinal), then language, then text by code point, then homograph
        /// (ordinal); the first nonzero result decides.
        /// </summary>
        private static readonly Func<RootReference, RootReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<RootReference>(
			(left, right) => string.CompareOrdinal(left.Analysis, right.Analysis),
			(left, right) => left.Language.CompareTo(right.Language),
			(left, right) => StringUtility.CompareByCodePoint(left.Text, right.Text),
			(left, right) => string.CompareOrdinal(left.Homograph, right.Homograph));

		/// <summary>
		/// A null other sorts before this reference, and a reference from another data type
		/// instance throws WrongDataTypeException.
		/// </summary>
		public int CompareTo(RootReference other)
		{
			if (other == null)
				return 1;
			if (!ReferenceEquals(this.DataType, other.DataType))
				throw new WrongDataTypeException(null, nameof(other));

			return s_comparison(this, other);
		}

        public override int CompareTo(DataTypeReference other) => CompareTo(DataType.CastReference(other, "other"));

		public override int CompareTo(object? obj) => ((DataTypeReference)this).CompareTo(obj as DataTypeReference);

		/// <summary>
		/// A non-root argument becomes null, which CompareTo ranks as 1.
		/// </summary>
		public sealed override RangeCompare CompareToRange(DataTypeReference other) => new RangeCompare(CompareTo(other as RootReference));

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return AnalyzedTextUtility.GetSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset) => GetSortKey(aby, nOffset);

		/// <summary>
		/// Writes the analysis, language code, text and homograph as length-prefixed strings, in
		/// the order RootDataType.LoadReferenceFromBytes reads them back.
		/// </summary>
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, null,
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(Analysis, a, n),
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(Language.Language, a, n),
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(Text, a, n),
				(a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(Homograph, a, n));
		}

		public override bool IsRange => false;

		/// <summary>
		/// A root is a single point, so both ends of the range are this reference.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}

		public override int ComparePastEndTo(DataTypeReference other) => ComparePastEndTo(other as RootReference);

		/// <summary>
		/// The past-end position of this reference sorts after an equal reference, so a tie returns
		/// 1 instead of 0.
		/// </summary>
		public int ComparePastEndTo(RootReference other)
		{
			int nCompare = CompareTo(other);
			if (nCompare != 0)
				return nCompare;
			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other) => ComparePastEndToPastEnd(other as RootReference);

		/// <summary>
		/// Two past-end positions tie exactly when the references themselves tie.
		/// </summary>
		public int ComparePastEndToPastEnd(RootReference other) => CompareTo(other);

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return AnalyzedTextUtility.GetPastEndSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
		}

        public override string SaveToString() => DataType.SaveReferenceToString(this);

		public static bool operator ==(RootReference? left, RootReference? right) => ObjectImpl.OperatorEquality(left, right);

        public static bool operator !=(RootReference? left, RootReference? right) => ObjectImpl.OperatorInequality(left, right);

        protected override sealed DataType DataTypeCore => DataType;

        internal RootReference(RootDataType dt, string strAnalysis, LanguageName language, string strText, string strHomograph)
			: base(strAnalysis, language, strText, strHomograph)
		{
			m_dt = dt;
		}

		/// <summary>
		/// Splits into at most three parts, so later periods stay in the text part. For example,
		/// "A.en.run_fast.2" gives analysis "A", language "en" and "run_fast.2", which becomes text
		/// "run fast" and homograph "2". Every error throws FormatException.
		/// </summary>
		internal static RootReference FromData(RootDataType dt, string strData)
		{
			string[] astrData = strData.Split(new[] { '.' }, 3);
			if (astrData.Length != 3)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

			string strAnalysis = astrData[0];
			string strLanguage = astrData[1];
			string strText = astrData[2];
			string strHomograph = string.Empty;

			// text may have a homograph and/or period
			// text can't start with a forward slash and homographs can't contain a forward slash or a colon so this will
			// pull the hommograph off correctly in all cases.
			if (!(strText.Length > 0 && strText[0] == '/'))
			{
				// This runs only for text not starting with '/', and the first period marks the
				// homograph; for text starting with '/', any period makes the check below fail.
				int ichPeriod = strText.IndexOf('.');
				if (ichPeriod != -1)
				{
					// A trailing period would leave an empty homograph, so it is rejected.
					if (ichPeriod == strText.Length - 1)
						throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

					strHomograph = strText.Substring(ichPeriod + 1);
					strText = strText.Substring(0, ichPeriod);
				}
			}

			// There should be no more periods in strText
			if (strText.IndexOf('.') != -1)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

			// normalize the input data
			strText = strText.Replace('·', '.');
			// Both replacements undo ToData's encoding, so "run_fast" becomes "run fast".
			strText = strText.Replace('_', ' ');

			var reference = dt.TryCreateReference(strAnalysis, strLanguage, strText, strHomograph);
			if (reference == null)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

			return reference;
		}

		/// <summary>
		/// Works like FromData but splits the slash form and returns null instead of throwing. For
		/// example, "A/en/run:2" gives text "run" and homograph "2", and any extra slashes stay in
		/// the text.
		/// </summary>
		internal static RootReference? Parse(RootDataType dt, string strData)
		{
			string[] astrData = strData.Split(new[] { '/' }, 3);
			if (astrData.Length != 3)
				return null;

			string strAnalysis = astrData[0];
			string strLanguage = astrData[1];
			string strText = astrData[2];
			string strHomograph = string.Empty;

			// text may have a homograph.  text can't start with a forward slash and homographs can't contain a
			// forward slash or a colon so this will pull the hommograph off correctly in all cases.
			if (!(strText.Length > 0 && strText[0] == '/'))
			{
				int ichColon = strText.IndexOf(':');
				if (ichColon != -1)
				{
					// A trailing colon would leave an empty homograph, so the string is rejected.
					if (ichColon == strText.Length - 1)
						return null;

					strHomograph = strText.Substring(ichColon + 1);
					strText = strText.Substring(0, ichColon);
				}
			}

			return dt.TryCreateReference(strAnalysis, strLanguage, strText, strHomograph);
		}

		/// <summary>
		/// Produces the form FromData reads: periods in the text become '·' and spaces become '_',
		/// so "run fast" with homograph "2" becomes "A.en.run_fast.2".
		/// </summary>
		internal string ToData()
		{
			bool fHomograph = Homograph.Length != 0;

			// Make sure that we encode any special characters
			string strText = Text.Replace('.', '·').Replace(' ', '_');

			return Analysis + "." + Language.Language + "." + strText + (fHomograph ? "." : string.Empty) + (fHomograph ? Homograph : string.Empty);
		}
	}
}
