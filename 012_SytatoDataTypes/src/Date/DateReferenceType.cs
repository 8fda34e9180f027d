namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// The one-bit field that opens a date reference's binary form: a point or a range.
	/// </summary>
	internal enum DateReferenceType
	{
		Point = 0,
		Range = 1
	}

	/// <summary>
	/// The one-bit field between a range's start and end points in its binary form; set, as the range flag that
	/// LoadReferenceFromBytes reads after the start point.
	/// </summary>
	internal enum DateReferenceRangeType
	{
		FullRange = 1
	}
}
