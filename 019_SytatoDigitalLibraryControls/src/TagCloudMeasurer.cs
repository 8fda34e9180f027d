/*
 * Renders a word as bold white text into an offscreen bitmap, then samples that bitmap into a
 * BitGrid in which a cell is set when any nonzero byte lies inside its sample block widened by the
 * padding. The method is an iterator of AsyncAction steps. It first yields a switch to a
 * background dispatcher, where the WPF drawing and bitmap copy run. It then yields a switch to the
 * thread pool, where the pixel scan runs. The caller must run the yielded actions in order for
 * each stretch of code to run on its intended thread.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.ViewModels;

using FontFamily = System.Windows.Media.FontFamily;

namespace Sytato.DigitalLibrary.Controls
{
    public sealed class TagCloudMeasurer : ITagCloudMeasurer
    {
        public IEnumerable<AsyncAction> BuildBitGridFromWordRender(
          BitGrid grid, string strText, string strFontFamily,
          int nSampleDensity, int nRenderWidth, int nRenderHeight,
          int nPadding)
        {
            yield return DispatcherAsyncActions.SwitchToBackgroundDispatcher;
        
            // The requested height doubles as the font size in pixels, and padding is then added
            // on every side. For example, a height of 40 with padding 2 gives font size 40 and a
            // bitmap 44 pixels tall.
            int nFontSize = nRenderHeight;
            nRenderHeight += nPadding * 2;
            nRenderWidth += nPadding * 2;

            int nBytesPerPixel = PixelFormats.Pbgra32.BitsPerPixel / 8;
            // The stride is the bytes per row, rounded up to whole bytes. For Pbgra32 with width
            // 100 it is (3200 + 7) / 8 = 400, which is width × 4, so rows are tightly packed and
            // the offset formula in the scan below matches the buffer layout.
            int nStride = (nRenderWidth * PixelFormats.Pbgra32.BitsPerPixel + 7) / 8;
            var rgba = new byte[nRenderWidth * nRenderHeight * nBytesPerPixel];

            // Perform the drawing off of the UI thread since this can take a while.
            var dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                TextScript script = TextScriptUtility.GetTextScript(strText);
                var fRightToLeft = TextScriptUtility.IsRightToLeft(script);
                var uriRelative = new Uri("pack://application:,,,/");
                // A family name containing '#' is resolved relative to the application's pack URI
                // base; any other name gets a null base.
                var ff = new FontFamily(strFontFamily.Contains('#') ? uriRelative : null, strFontFamily);
                var ft = new FormattedText(strText, CultureInfo.CurrentUICulture,
                  fRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                  new Typeface(ff, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal), nFontSize,
                  System.Windows.Media.Brushes.White);
                // Right-to-left text is laid out leftward from its origin, so placing the origin
                // at the text width keeps the glyphs inside the bitmap rather than past its left
                // edge.
                dc.DrawText(ft, new Point(fRightToLeft ? ft.Width : 0, 0));
            }

            RenderTargetBitmap bmp = RenderTargetBitmapUtility.Create(nRenderWidth, nRenderHeight);
            // Clearing leaves every byte zero, so any byte above zero found in the scan counts as
            // ink.
            bmp.Clear();
            bmp.Render(dv);
            bmp.CopyPixels(rgba, nStride, 0);

            yield return Sytato.Utility.Threading.AsyncActions.SwitchToThreadPool;

            int yCurrent = 0;
            // Grid size uses integer division, and the loops stop at the last full sample block,
            // so a trailing partial block is dropped. Width 44 with density 4 gives 11 columns,
            // and xPixel runs 0, 4, …, 40, which is 11 steps.
            grid.Resize(nRenderWidth / nSampleDensity, nRenderHeight / nSampleDensity);
            for (int yPixel = 0; yPixel <= nRenderHeight - nSampleDensity; yPixel += nSampleDensity)
            {
                int xCurrent = 0;
                for (int xPixel = 0; xPixel <= nRenderWidth - nSampleDensity; xPixel += nSampleDensity)
                {
                    bool fExit = false;
                    // The kernel spans density + 2 × padding pixels on each axis, clipped at the
                    // bitmap edges. A cell is therefore also set when ink lies within nPadding
                    // pixels of it, which inflates the word's footprint.
                    for (int xInc = -nPadding; xInc < nSampleDensity + nPadding; ++xInc)
                    {
                        int xKernel = xPixel + xInc;
                        if (xKernel < 0 || xKernel >= nRenderWidth)
                            continue;
                        for (int yInc = -nPadding; yInc < nSampleDensity + nPadding; ++yInc)
                        {
                            int yKernel = yPixel + yInc;
                            if (yKernel < 0 || yKernel >= nRenderHeight)
                                continue;
                            int offset = nBytesPerPixel * (xKernel + nRenderWidth * yKernel);
                            for (int cElement = offset; cElement < offset + nBytesPerPixel; ++cElement)
                            {
                                // Any nonzero byte in a pixel, whether alpha or colour, counts as
                                // a hit. The first hit ends all three kernel loops through fExit.
                                if (cElement < rgba.Length && rgba[cElement] > 0)
                                {
                                    fExit = true;
                                    break;
                                }
                            }
                            if (fExit)
                                break;
                        }
                        if (fExit)
                            break;
                    }
                    if (fExit)
                        grid.SetBitAt(xCurrent, yCurrent);
                    xCurrent++;
                }
                yCurrent++;
            }

            // ShrinkWrapToFit is called on the grid only after every cell has been filled.
            grid.ShrinkWrapToFit();
        }
    }
}
