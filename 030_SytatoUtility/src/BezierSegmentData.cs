namespace Sytato.Utility
{
    /// <summary>
    /// Data representing a single bezier spline shape.
    /// </summary>
    [ObjectiveCVisible]
    public class BezierSegmentData
    {
        /// <summary>
        /// Gets or sets the 1st x coordinate.
        /// </summary>
        /// <value>The 1st x coordinate.</value>
        public double X1 { get; set; }

        /// <summary>
        /// Gets or sets the 1st y coordinate.
        /// </summary>
        /// <value>The 1st y coordinate.</value>
        public double Y1 { get; set; }

        /// <summary>
        /// Gets or sets the 2nd x coordinate.
        /// </summary>
        /// <value>The 2nd x coordinate.</value>
        public double X2 { get; set; }

        /// <summary>
        /// Gets or sets the 2nd y coordinate.
        /// </summary>
        /// <value>The 2nd y coordinate.</value>
        public double Y2 { get; set; }

        /// <summary>
        /// Gets or sets the 3rd x coordinate.
        /// </summary>
        /// <value>The 3rd x coordinate.</value>
        public double X3 { get; set; }

        /// <summary>
        /// Gets or sets the 3rd y coordinate.
        /// </summary>
        /// <value>The 3rd y coordinate.</value>
        public double Y3 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if segment is stroked.
        /// </summary>
        /// <value><c>true</c> if stroked; otherwise, <c>false</c>.</value>
        public bool IsStroked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if segment is smooth join.
        /// </summary>
        /// <value><c>true</c> if smooth join; otherwise, <c>false</c>.</value>
        public bool IsSmoothJoin { get; set; }
    }
}
