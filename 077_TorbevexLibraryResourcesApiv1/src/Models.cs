#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Describes how a TextRange should be operated on.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(TextRangeOperationKindJsonConverter))]
	public struct TextRangeOperationKind : System.IEquatable<TextRangeOperationKind>
	{
		/// <summary>
		/// Creates a new TextRangeOperationKind.
		/// </summary>
		public TextRangeOperationKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of the enum.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the TextRangeOperationKind values are equal.
		/// </summary>
		public bool Equals(TextRangeOperationKind other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the TextRangeOperationKind values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is TextRangeOperationKind && Equals((TextRangeOperationKind) obj);

		/// <summary>
		/// Returns the hash code for this value.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true if the TextRangeOperationKind values are equal.
		/// </summary>
		public static bool operator ==(TextRangeOperationKind left, TextRangeOperationKind right) => left.Equals(right);

		/// <summary>
		/// Returns true if the TextRangeOperationKind values are not equal.
		/// </summary>
		public static bool operator !=(TextRangeOperationKind left, TextRangeOperationKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if this is a known value; false if it is a value unknown to this version of the library.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the collection of known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<TextRangeOperationKind> GetValues() => s_values;

		/// <summary>
		/// Collapses the range to its start.
		/// </summary>
		public static readonly TextRangeOperationKind CollapseStart = new TextRangeOperationKind("collapseStart");

		/// <summary>
		/// Collapses the range to its end.
		/// </summary>
		public static readonly TextRangeOperationKind CollapseEnd = new TextRangeOperationKind("collapseEnd");

		/// <summary>
		/// Adjusts range endpoints so that they align on specified text boundaries.
		/// </summary>
		public static readonly TextRangeOperationKind Expand = new TextRangeOperationKind("expand");

		/// <summary>
		/// Adjusts the range's start so that it aligns on the specified text boundaries.
		/// </summary>
		public static readonly TextRangeOperationKind ExpandStart = new TextRangeOperationKind("expandStart");

		/// <summary>
		/// Adjusts the range's end so that it aligns on the specified text boundaries.
		/// </summary>
		public static readonly TextRangeOperationKind ExpandEnd = new TextRangeOperationKind("expandEnd");

		/// <summary>
		/// Adjusts both endpoints by repeatedly moving to the next text boundary.
		/// </summary>
		public static readonly TextRangeOperationKind Move = new TextRangeOperationKind("move");

		/// <summary>
		/// Adjusts the range's start by repeatedly moving to the next text boundary.
		/// </summary>
		public static readonly TextRangeOperationKind MoveStart = new TextRangeOperationKind("moveStart");

		/// <summary>
		/// Adjusts the range's end by repeatedly moving to the next text boundary.
		/// </summary>
		public static readonly TextRangeOperationKind MoveEnd = new TextRangeOperationKind("moveEnd");

		/// <summary>
		/// Adjusts both endpoints by moving them some number of text boundaries toward each other.
		/// </summary>
		public static readonly TextRangeOperationKind Truncate = new TextRangeOperationKind("truncate");

		/// <summary>
		/// ServiceJsonConverter for TextRangeOperationKind.
		/// </summary>
		public sealed class TextRangeOperationKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<TextRangeOperationKind>
		{
			/// <summary>
			/// Creates the object based on the string representation.
			/// </summary>
			protected override TextRangeOperationKind CreateCore(string value) => new TextRangeOperationKind(value);
		}

		static readonly System.Collections.ObjectModel.ReadOnlyCollection<TextRangeOperationKind> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<TextRangeOperationKind>(new[] { CollapseStart, CollapseEnd, Expand, ExpandStart, ExpandEnd, Move, MoveStart, MoveEnd, Truncate });

		readonly string m_value;
	}
}

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Describes how two TextRanges should be transformed.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(TextRangeTransformKindJsonConverter))]
	public struct TextRangeTransformKind : System.IEquatable<TextRangeTransformKind>
	{
		/// <summary>
		/// Creates a new TextRangeTransformKind.
		/// </summary>
		public TextRangeTransformKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of the enum.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the TextRangeTransformKind values are equal.
		/// </summary>
		public bool Equals(TextRangeTransformKind other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the TextRangeTransformKind values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is TextRangeTransformKind && Equals((TextRangeTransformKind) obj);

		/// <summary>
		/// Returns the hash code for this value.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true if the TextRangeTransformKind values are equal.
		/// </summary>
		public static bool operator ==(TextRangeTransformKind left, TextRangeTransformKind right) => left.Equals(right);

		/// <summary>
		/// Returns true if the TextRangeTransformKind values are not equal.
		/// </summary>
		public static bool operator !=(TextRangeTransformKind left, TextRangeTransformKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if this is a known value; false if it is a value unknown to this version of the library.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the collection of known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<TextRangeTransformKind> GetValues() => s_values;

		/// <summary>
		/// Merges two ranges into one.
		/// </summary>
		public static readonly TextRangeTransformKind Merge = new TextRangeTransformKind("merge");

		/// <summary>
		/// Makes one range cover another range. The overlapping text remains unchanged, while the range being surrounded will have new text inserted before and after it.
		/// </summary>
		public static readonly TextRangeTransformKind Surround = new TextRangeTransformKind("surround");

		/// <summary>
		/// Intersects two ranges, optionally exposing extra text added before and after.
		/// </summary>
		public static readonly TextRangeTransformKind Intersect = new TextRangeTransformKind("intersect");

		/// <summary>
		/// Returns the first range with the overlapping text deleted (unless exposing behavior is used). The second range is unchanged.
		/// </summary>
		public static readonly TextRangeTransformKind Subtract = new TextRangeTransformKind("subtract");

		/// <summary>
		/// ServiceJsonConverter for TextRangeTransformKind.
		/// </summary>
		public sealed class TextRangeTransformKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<TextRangeTransformKind>
		{
			/// <summary>
			/// Creates the object based on the string representation.
			/// </summary>
			protected override TextRangeTransformKind CreateCore(string value) => new TextRangeTransformKind(value);
		}

		static readonly System.Collections.ObjectModel.ReadOnlyCollection<TextRangeTransformKind> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<TextRangeTransformKind>(new[] { Merge, Surround, Intersect, Subtract });

		readonly string m_value;
	}
}

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Describes the unit to use to navigate between location boundaries while creating or changing a TextRange.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(TextRangeUnitJsonConverter))]
	public struct TextRangeUnit : System.IEquatable<TextRangeUnit>
	{
		/// <summary>
		/// Creates a new TextRangeUnit.
		/// </summary>
		public TextRangeUnit(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of the enum.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the TextRangeUnit values are equal.
		/// </summary>
		public bool Equals(TextRangeUnit other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the TextRangeUnit values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is TextRangeUnit && Equals((TextRangeUnit) obj);

		/// <summary>
		/// Returns the hash code for this value.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true if the TextRangeUnit values are equal.
		/// </summary>
		public static bool operator ==(TextRangeUnit left, TextRangeUnit right) => left.Equals(right);

		/// <summary>
		/// Returns true if the TextRangeUnit values are not equal.
		/// </summary>
		public static bool operator !=(TextRangeUnit left, TextRangeUnit right) => !left.Equals(right);

		/// <summary>
		/// Returns true if this is a known value; false if it is a value unknown to this version of the library.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the collection of known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<TextRangeUnit> GetValues() => s_values;

		/// <summary>
		/// Navigates between individual directly-adjacent letters.
		/// </summary>
		public static readonly TextRangeUnit Character = new TextRangeUnit("character");

		/// <summary>
		/// Navigates between word boundaries, with the start searching backwards and the end searching forwards (which may lead to a different result for either point than navigation using the other unit types).
		/// </summary>
		public static readonly TextRangeUnit Word = new TextRangeUnit("word");

		/// <summary>
		/// Navigates between block boundaries, with the start searching backwards and the end searching forwards (which may lead to a different result for either point than navigation using the other unit types).
		/// </summary>
		public static readonly TextRangeUnit Block = new TextRangeUnit("block");

		/// <summary>
		/// ServiceJsonConverter for TextRangeUnit.
		/// </summary>
		public sealed class TextRangeUnitJsonConverter : Facility.Core.ServiceEnumJsonConverter<TextRangeUnit>
		{
			/// <summary>
			/// Creates the object based on the string representation.
			/// </summary>
			protected override TextRangeUnit CreateCore(string value) => new TextRangeUnit(value);
		}

		static readonly System.Collections.ObjectModel.ReadOnlyCollection<TextRangeUnit> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<TextRangeUnit>(new[] { Character, Word, Block });

		readonly string m_value;
	}
}

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Describes part of speech associated with a sense.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(WordSensePartOfSpeechJsonConverter))]
	public struct WordSensePartOfSpeech : System.IEquatable<WordSensePartOfSpeech>
	{
		/// <summary>
		/// Creates a new WordSensePartOfSpeech.
		/// </summary>
		public WordSensePartOfSpeech(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of the enum.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the WordSensePartOfSpeech values are equal.
		/// </summary>
		public bool Equals(WordSensePartOfSpeech other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the WordSensePartOfSpeech values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is WordSensePartOfSpeech && Equals((WordSensePartOfSpeech) obj);

		/// <summary>
		/// Returns the hash code for this value.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true if the WordSensePartOfSpeech values are equal.
		/// </summary>
		public static bool operator ==(WordSensePartOfSpeech left, WordSensePartOfSpeech right) => left.Equals(right);

		/// <summary>
		/// Returns true if the WordSensePartOfSpeech values are not equal.
		/// </summary>
		public static bool operator !=(WordSensePartOfSpeech left, WordSensePartOfSpeech right) => !left.Equals(right);

		/// <summary>
		/// Returns true if this is a known value; false if it is a value unknown to this version of the library.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the collection of known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<WordSensePartOfSpeech> GetValues() => s_values;

		/// <summary>
		/// sense is a noun
		/// </summary>
		public static readonly WordSensePartOfSpeech Noun = new WordSensePartOfSpeech("noun");

		/// <summary>
		/// sense is an adjective
		/// </summary>
		public static readonly WordSensePartOfSpeech Adjective = new WordSensePartOfSpeech("adjective");

		/// <summary>
		/// sense is an adjective satellite
		/// </summary>
		public static readonly WordSensePartOfSpeech AdjectiveSatellite = new WordSensePartOfSpeech("adjectiveSatellite");

		/// <summary>
		/// sense is an adverb
		/// </summary>
		public static readonly WordSensePartOfSpeech Adverb = new WordSensePartOfSpeech("adverb");

		/// <summary>
		/// sense is a verb
		/// </summary>
		public static readonly WordSensePartOfSpeech Verb = new WordSensePartOfSpeech("verb");

		/// <summary>
		/// ServiceJsonConverter for WordSensePartOfSpeech.
		/// </summary>
		public sealed class WordSensePartOfSpeechJsonConverter : Facility.Core.ServiceEnumJsonConverter<WordSensePartOfSpeech>
		{
			/// <summary>
			/// Creates the object based on the string representation.
			/// </summary>
			protected override WordSensePartOfSpeech CreateCore(string value) => new WordSensePartOfSpeech(value);
		}

		static readonly System.Collections.ObjectModel.ReadOnlyCollection<WordSensePartOfSpeech> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<WordSensePartOfSpeech>(new[] { Noun, Adjective, AdjectiveSatellite, Adverb, Verb });

		readonly string m_value;
	}
}
#pragma warning restore 1591
