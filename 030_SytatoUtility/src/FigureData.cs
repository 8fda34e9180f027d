namespace Sytato.Utility
{
	/// <summary>
	/// Base of figure geometry descriptions: where the figure starts and whether it is closed and filled.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class FigureData
	{
		protected FigureData()
		{
			IsFilled = true;
		}

		/// <summary>
		/// Gets or sets the x coordinate of the start point.
		/// </summary>
		public double StartX { get; set; }

		/// <summary>
		/// Gets or sets the y coordinate of the start point.
		/// </summary>
		public double StartY { get; set; }

		/// <summary>
		/// Gets or sets whether the last segment joins the start point.
		/// </summary>
		public bool IsClosed { get; set; }

		/// <summary>
		/// Gets or sets whether the figure is filled (the default).
		/// </summary>
		public bool IsFilled { get; set; }
	}
}
