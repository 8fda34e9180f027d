namespace Sytato.Utility
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Bezier geometry description.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BezierFigureData : FigureData
    {
        /// <summary>
        /// Gets or sets the Bezier segments.
        /// </summary>
        /// <value>The segments.</value>
        public ReadOnlyCollection<BezierSegmentData> Segments { get; set; }
    }
}
