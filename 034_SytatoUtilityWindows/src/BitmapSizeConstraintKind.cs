namespace Sytato.Utility.Windows
{
	/// <summary>
	/// How a BitmapSizeConstraint scales a bitmap (BitmapSourceUtility): DesiredSize scales it to fit the size,
	/// MaxSize only shrinks it to fit, MinSize only enlarges it to cover. The other names are the spellings callers
	/// use for those three.
	/// </summary>
	public enum BitmapSizeConstraintKind
	{
		DesiredSize,
		MaxSize,
		MinSize,
		ExactlyFit = DesiredSize,
		FitBoth = DesiredSize,
		ScaleWithNearestNeighbor = DesiredSize,
		AspectRatio = MaxSize,
		Uniform = MaxSize,
		Thumbnail = MaxSize,
		BoundsConstraint = MaxSize,
		MustContain = MaxSize,
		NoMoreThan = MaxSize,
		Maximum = MaxSize,
		ShrinkOnly = MaxSize,
		Fill = MinSize,
		UniformToFill = MinSize,
	}
}
