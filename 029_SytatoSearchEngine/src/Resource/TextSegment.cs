using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.SearchEngine.Resource;

/// <summary>Defines a segment of text</summary>
[DebuggerDisplay("Offset={Offset} Length={Length}")]
public readonly struct TextSegment : IEquatable<TextSegment>, IComparable<TextSegment>
{
	/// <summary>Creates a new instance</summary>
	public TextSegment(int offset, int length)
	{
		if (offset < 0) throw new ArgumentOutOfRangeException(nameof(offset));
		// Zero length is rejected, so default(TextSegment), with offset 0 and length 0, can never
		// come from this constructor.
		if (length <= 0) throw new ArgumentOutOfRangeException(nameof(length));
		Offset = offset;
		Length = length;
	}

	/// <summary>The offset in characters of the start of the text segment within the resource</summary>
	public int Offset { get; }

	/// <summary>The length in characters of the text segment</summary>
	public int Length { get; }

	/// <summary>True if the text segment includes the specified offset</summary>
	public bool Includes(int offset)
	{
		// The range is half-open: (10, 5) includes offsets 10 through 14 but not 15.
		return Offset <= offset && Offset + Length > offset;
	}

	/// <summary>True if the text segment has the same offset and length as the other one.</summary>
	public bool Equals(TextSegment other) => Offset == other.Offset && Length == other.Length;

	/// <summary>True if the text segment has the same offset and length as the other one.</summary>
	public override bool Equals(object obj) => obj is TextSegment segment && Equals(segment);

	/// <summary>Gets the hash code for the text segment</summary>
	public override int GetHashCode() => HashCodeUtility.CombineHashCodes(Offset, Length);

	/// <summary>Returns a string representation of the text segment</summary>
	public override string ToString() => StringUtility.FormatInvariant("O:{0},L:{1}", Offset, Length);

	/// <summary>Returns true if left equals right</summary>
	public static bool operator ==(TextSegment left, TextSegment right) => left.Equals(right);

	/// <summary>Returns true if left does not equal right</summary>
	public static bool operator !=(TextSegment left, TextSegment right) => !left.Equals(right);

	/// <summary>Returns -1, 0, or 1 to indicate the relative ordering of the two text segments</summary>
	public int CompareTo(TextSegment other)
	{
		// Orders by offset, then by length. The result is a difference rather than -1/0/1, so
		// callers must test only its sign. Both values are non-negative, so the subtraction cannot
		// overflow.
		if (Offset != other.Offset) return Offset - other.Offset;
		return Length - other.Length;
	}

	/// <summary>Returns true if left is less than to right</summary>
	public static bool operator <(TextSegment left, TextSegment right) => left.CompareTo(right) < 0;

	/// <summary>Returns true if left is less than or equal to right</summary>
	public static bool operator <=(TextSegment left, TextSegment right) => left.CompareTo(right) <= 0;

	/// <summary>Returns true if left is greater than to right</summary>
	public static bool operator >(TextSegment left, TextSegment right) => left.CompareTo(right) > 0;

	/// <summary>Returns true if left is greater than or equal to right</summary>
	public static bool operator >=(TextSegment left, TextSegment right) => left.CompareTo(right) >= 0;

	/// <summary>Creates a text segment from a range of offsets where <c>PastEnd</c> is exclusive.</summary>
	public static TextSegment FromOffsetAndPastEnd((int offset, int pastEnd) tuple)
		=> new(tuple.offset, tuple.pastEnd - tuple.offset);
}
