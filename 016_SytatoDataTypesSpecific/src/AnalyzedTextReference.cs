/*
 * Represents a single, non-range reference value made of an analysis, a language, a text and a
 * homograph, tied to the AnalyzedTextDataType that created it. The static loaders and parsers
 * build instances through AnalyzedTextUtility, and rendering and saving go back through the same
 * utility. Parse and Render are both given ':' as the separator character. Equality and ordering
 * only work between references of the same data type instance, and ordering walks the four fields
 * in a fixed order. Because a value is never a range, its past-end point sorts just after the
 * value itself.
 */
using System;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class AnalyzedTextReference : AnalyzedTextReferenceBase, IEquatable<AnalyzedTextReference>, IComparable<AnalyzedTextReference>
	{
		[NotNull]
		internal static AnalyzedTextReference LoadFromStringData([NotNull] AnalyzedTextDataType dataType, [NotNull] string data)
		{
			string analysis;
			LanguageName language;
			string text;
			string homograph;

			// The utility splits the stored string into the four parts. Text or homograph
			// containing ':', the separator character passed to Parse and Render, is rejected with
			// the original data in the message.
			AnalyzedTextUtility.LoadFromStringData(data, out analysis, out language, out text, out homograph);
			if (ContainsHomographSeparator(text))
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));
			if (ContainsHomographSeparator(homograph))
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", data));

			return new AnalyzedTextReference(dataType, analysis, language, text, homograph);
		}

		[NotNull]
		internal static AnalyzedTextReference LoadFromBytes([NotNull] AnalyzedTextDataType dataType, [NotNull] byte[] aby, int offset, out int bytesRead)
		{
			string analysis;
			LanguageName language;
			string text;
			string homograph;

			// bytesRead is assigned by the utility call before the check below runs.
			AnalyzedTextUtility.LoadFromBytes(aby, offset, out bytesRead, out analysis, out language, out text, out homograph);

			// Text containing ':' throws a FormatException with no message.
			if (ContainsHomographSeparator(text))
				throw new FormatException();

			return new AnalyzedTextReference(dataType, analysis, language, text, homograph);
		}

		[CanBeNull]
		internal static AnalyzedTextReference Parse([NotNull] AnalyzedTextDataType dataType, [NotNull] string rendered)
		{
			// The result may be null, as marked. The factory lambda captures dataType so every
			// parsed value belongs to it.
			return AnalyzedTextUtility.Parse(rendered, ':', (analysis, language, text, homograph) => new AnalyzedTextReference(dataType, analysis, language, text, homograph));
		}

		[CanBeNull]
		internal static AnalyzedTextReference Parse([NotNull] AnalyzedTextDataType dataType, string analysis, LanguageName language, [NotNull]string rendered)
		{
			// In this overload the caller fixes analysis and language, so only text and homograph
			// are read from rendered.
			return AnalyzedTextUtility.Parse(analysis, language, rendered, ':', (text, homograph) => new AnalyzedTextReference(dataType, analysis, language, text, homograph));
		}

		[NotNull]
		internal static string Render(AnalyzedTextReference reference, DataTypeRenderStyle style)
		{
			return AnalyzedTextUtility.Render(reference.Analysis, reference.Language, reference.Text, reference.Homograph, ':', style);
		}

		private AnalyzedTextReference([NotNull] AnalyzedTextDataType dataType, string analysis, LanguageName language, string text, string homograph)
			: base(analysis, language, text, homograph)
		{
			this.m_dataType = dataType;
		}

		public bool Equals(AnalyzedTextReference other)
		{
			// References from different data types are unequal even when all four fields match.
			if (other == null || this.m_dataType != other.m_dataType)
				return false;

			return this.Analysis == other.Analysis
				&& this.Language == other.Language
				&& this.Text == other.Text
				&& this.Homograph == other.Homograph;
		}

		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as AnalyzedTextReference);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as AnalyzedTextReference);
		}

		public override int GetHashCode()
		{
			// The hash omits the data type, which stays consistent because equal references always
			// share one.
			return AnalyzedTextUtility.GetHashCode(Analysis, Language, Text, Homograph);
		}

		public int CompareTo(AnalyzedTextReference other)
		{
			if (other == null)
				return 1;
			// Ordering across data types throws instead of returning an order.
			if (this.m_dataType != other.m_dataType)
				throw new WrongDataTypeException(null, "other");

			return s_comparison(this, other);
		}

		public override int CompareTo(DataTypeReference other)
		{
			// CastReference converts other to this type, passing "other" as the parameter name.
			return CompareTo(m_dataType.CastReference(other, "other"));
		}

		public override int CompareTo(object obj)
		{
			return CompareTo(obj as DataTypeReference);
		}

		public override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A null argument or one of another class becomes null via as, which CompareTo ranks
			// below this one (returns 1).
			return new RangeCompare(CompareTo(other as AnalyzedTextReference));
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return AnalyzedTextUtility.GetSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// Since this is not a range, its start key is the same as its full sort key.
			return GetSortKey(aby, nOffset);
		}

		public override string SaveToString()
		{
			// Prefixes the data type's name and a '.' to the utility's string form.
			return m_dataType.Name + "." + AnalyzedTextUtility.GetStringData(Analysis, Language, Text, Homograph);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			return AnalyzedTextUtility.SaveToBytes(aby, nOffset, Analysis, Language, Text, Homograph);
		}

		public override bool IsRange
		{
			get { return false; }
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// A single value serves as both ends of its own range.
			refStart = this;
			refEnd = this;
		}

		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(other as AnalyzedTextReference);
		}

		public int ComparePastEndTo(AnalyzedTextReference other)
		{
			// For example, comparing a value with itself gives 0 and the method returns 1, so the
			// past-end point sorts after that value. Any non-zero result is returned unchanged.
			var nCompare = CompareTo(other);
			if (nCompare != 0)
				return nCompare;

			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(other as AnalyzedTextReference);
		}

		public int ComparePastEndToPastEnd(AnalyzedTextReference other)
		{
			// Two past-end points order exactly as their values do.
			return CompareTo(other);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return AnalyzedTextUtility.GetPastEndSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
		}

		public static bool operator ==(AnalyzedTextReference left, AnalyzedTextReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(AnalyzedTextReference left, AnalyzedTextReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		protected override DataType DataTypeCore
		{
			get { return m_dataType; }
		}

		private static bool ContainsHomographSeparator(string text)
		{
			foreach(char c in text)
			{
				if (c == ':')
					return true;
			}
			return false;
		}

		private readonly AnalyzedTextDataType m_dataType;

		/// <summary>
		/// Compares analysis ordinally, then language, then text by code point, then homograph
		/// ordinally, in that listed order.
		/// </summary>
		private static readonly Func<AnalyzedTextReference, AnalyzedTextReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<AnalyzedTextReference>(
			(left, right) => string.CompareOrdinal(left.Analysis, right.Analysis),
			(left, right) => left.Language.CompareTo(right.Language),
			(left, right) => StringUtility.CompareByCodePoint(left.Text, right.Text),
			(left, right) => string.CompareOrdinal(left.Homograph, right.Homograph)
		);
	}
}
