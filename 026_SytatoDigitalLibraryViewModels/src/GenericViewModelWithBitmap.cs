using System;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Windows.Media.Imaging;
using System.Windows;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// A generic viewModel whose bitmap is supplied by the handlers of <see cref="NeedsBitmap"/>.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class GenericViewModelWithBitmap : IViewModelWithBitmap
    {
        /// <summary>
        /// Raises <see cref="NeedsBitmap"/> and returns the bitmap it produced.
        /// </summary>
        /// <returns>The generated bitmap.</returns>
        public BitmapSource GetBitmap()
        {
            // The quality is fixed at HighQualityRead; the returned bitmap is whatever a handler
            // assigned to e.Bitmap.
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
