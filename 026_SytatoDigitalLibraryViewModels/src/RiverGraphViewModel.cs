using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// A <see cref="IViewModelWithBitmap"/> that renders a graphic showing how the values in
    /// Data change over time, with a text label for each line.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class RiverGraphViewModel : IViewModelWithBitmap
    {
        // Labels[i] stores the string for the text to be shown for Data[i].
        private readonly ReadOnlyCollection<ReadOnlyCollection<double>> m_collData;
        /// <summary>
        /// Same length as m_collData, as the constructor enforces.
        /// </summary>
        private readonly ReadOnlyCollection<RiverGraphLabel> m_collLabels;

        /// <param name="collLabels">List of strings for the text to be shown for <paramref name="collData"/>.</param>
        /// <param name="collData">List of double data, can be multiple lines of data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="collLabels"/> or <paramref name="collData"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">These two parameters are not the same length.</exception>
        public RiverGraphViewModel(IList<RiverGraphLabel> collLabels, IList<ReadOnlyCollection<double>> collData)
        {
            if (collLabels == null)
            {
                throw new ArgumentNullException("collLabels");
            }
            if (collData == null)
            {
                throw new ArgumentNullException("collData");
            }
            // Only the outer counts are compared here; the inner collections are not inspected.
            if (collLabels.Count != collData.Count)
            {
                throw new ArgumentException("collLabels and collData must be of the same length.");
            }

            // Both lists are kept as read-only collections, and index i in Labels pairs with index
            // i in Data. For example, three labels must come with three data series.
            m_collLabels = ListUtility.AsReadOnly(collLabels);
            m_collData = ListUtility.AsReadOnly(collData);
        }

        /// <summary>
        /// Strings used to tag each line of connected data being displayed in the river graph.
        /// </summary>
        /// <remarks>
        /// <para>Each item in the collection corresponds to the data at the same index in the
        /// <see cref="Data"/> collection.</para>
        /// </remarks>
        public ReadOnlyCollection<RiverGraphLabel> Labels
        {
            get
            {
                return m_collLabels;
            }
        }

        /// <summary>
        /// Double data values to graph.
        /// </summary>
        /// <remarks>
        /// <para>Each item in the collection is a separate color line in the river graph.
        /// Each item must be a non-<see langword="null"/> collection of equal size;
        /// each item in each collection corresponds to a single data point in the river
        /// graph, at a specific position in the overall river.</para>
        /// <para>A good source of values for this is the
        /// <see cref="ResourceInfo.UsageInformation"/> property, which is a table of usage
        /// information for a user's Library.</para>
        /// </remarks>
        public ReadOnlyCollection<ReadOnlyCollection<double>> Data
        {
            get
            {
                return m_collData;
            }
        }

        /// <summary>
        /// Renders the graph to a bitmap.
        /// </summary>
        /// <returns>The generated bitmap.</returns>
        public BitmapSource GetBitmap()
        {
            // This class draws nothing itself. The result is whatever a NeedsBitmap handler
            // assigns to e.Bitmap, always requested at HighQualityRead.
            var e = new NeedsBitmapEventArgs(BitmapRenderQuality.HighQualityRead);
            EventHandlerUtility.Raise(NeedsBitmap, this, e);
            return e.Bitmap;
        }

        /// <summary>
        /// Event that is raised whenever this view model needs to have a bitmap generated.
        /// </summary>
        public event EventHandler<NeedsBitmapEventArgs> NeedsBitmap;
    }
}
