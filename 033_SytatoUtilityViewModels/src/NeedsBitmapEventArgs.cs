/*
 * Event data that carries a requested render quality to a handler, which hands back a bitmap
 * through Bitmap. Bitmap stays null if no handler sets it.
 */
using System;
using System.Windows.Media.Imaging;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    public class NeedsBitmapEventArgs : EventArgs
    {
        public NeedsBitmapEventArgs(BitmapRenderQuality renderQuality)
        {
            m_renderQuality = renderQuality;
        }

        public BitmapSource Bitmap { get; set; }

        public BitmapRenderQuality RenderQuality
        {
            get { return m_renderQuality; }
        }

        private readonly BitmapRenderQuality m_renderQuality;
    }
}
