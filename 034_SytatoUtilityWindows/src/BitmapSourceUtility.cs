namespace Sytato.Utility.Windows
{
   using System.Xml;
   using Sytato.Utility.Invariant;
   // using Sytato.Utility.NDoc; (nothing of that namespace is used here, and no part defines it)
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Imaging;
   using System.IO;
   using System.IO.Packaging;
   using System.Linq;
   using System.Runtime.InteropServices;
   using System.Windows;
   using System.Windows.Interop;
   using System.Windows.Media;
   using System.Windows.Media.Imaging;
   using System.Windows.Threading;
   using System.Xml.XPath;
   using ImageFormat = System.Drawing.Imaging.ImageFormat;

   using Graphics = System.Drawing.Graphics;
   using Std = System.Math;
   using System.Windows.Forms;
   using JetBrains.Annotations;
   using Sytato.Utility.IfNotNull;
   using Sytato.Utility.Logging;
   using Icon = System.Drawing.Icon;
   using Size = System.Windows.Size;
   using Point = System.Windows.Point;
   using Brush = System.Windows.Media.Brush;
   using Brushes = System.Windows.Media.Brushes;
   using PixelFormat = System.Windows.Media.PixelFormat;

   /// <summary>Provides some common utility methods for working with or creating <see cref="BitmapSource"/> objects.</summary>
   public static class BitmapSourceUtility
   {
      public static readonly string DefaultImageFileExtension = ".png";

      /// <summary>Value expected in a range of percentages (1-100) that sets an image quality level when saving images as JPEG format.</summary>
      public static readonly int DefaultJpegEncodingQualityLevel = 75;

      private static readonly Logger Log = LogManager.GetLogger("BitmapSourceUtility");

      /// <summary>DPI of the high resolution in dots/pixels per inch, typically used for print.</summary>
      const int c_nPrintDpi = 300;
      /// <summary>DPI of the medium resolution in dots/pixels per inch.</summary>
      const int c_nMiddleDpi = 150;
      /// <summary>DPI of the low resolution in dots/pixels per inch, typically used for screens displaying images.</summary>
      const int c_nScreenDpi = 96;

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified base64-encoded string.
      /// </summary>
      /// <param name="str">a base64-encoded string.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromBase64([NotNull] string str)
      {
         if (str == null) throw new ArgumentNullException("str");
         return NullIfOutOfMemory(() => CreateFromByteArray(Convert.FromBase64String(str)));
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified byte array.
      /// </summary>
      /// <param name="aby">a byte array containing binary data.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromByteArray([NotNull] byte[] aby)
      {
         if (aby == null) throw new ArgumentNullException("aby");
         using (MemoryStream stream = new MemoryStream(aby, false))
            return CreateFromStream(stream);
      }

      /// <summary>
      ///    Creates a <see cref="BitmapSource"/> from the specified byte array with size contraints.
      /// </summary>
      /// <param name="aby">a byte array containing binary data.</param>
      /// <param name="sizeConstraint">size to scale the image to.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateSizeContrainedFromByteArray(byte[] aby, BitmapSizeConstraint sizeConstraint)
      {
         if (aby == null) throw new ArgumentNullException("aby");
         using (MemoryStream stream = new MemoryStream(aby))
            return CreateFromStream(stream, sizeConstraint);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified stream.
      /// </summary>
      /// <param name="stream">The source stream.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromCopyOfStream([NotNull]Stream stream)
      {
         using (MemoryStream copy = StreamUtility.CopyToMemoryStream(stream))
            return CreateFromStream(copy);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified stream.
      /// </summary>
      /// <param name="stream">The source stream.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromStream([NotNull] Stream stream)
      {
         return CreateFromStream(stream, 0, 0);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified stream.
      /// </summary>
      /// <param name="stream">The source stream.</param>
      /// <param name="nDecodePixelWidth">Desired width in pixels. Specify <c>0</c> to use the intrinsic value.</param>
      /// <param name="nDecodePixelHeight">Desired height in pixels. Specify <c>0</c> to use the intrinsic value.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromStream([NotNull] Stream stream, int nDecodePixelWidth, int nDecodePixelHeight)
      {
         if (stream == null) throw new ArgumentNullException("stream");
         if (nDecodePixelWidth < 0) throw new ArgumentException("nDecodePixelWidth");
         if (nDecodePixelHeight < 0) throw new ArgumentException("nDecodePixelHeight");

         BitmapSource image = NullIfFailedCreation(() =>
         {
            // RebasedStream wraps the caller's stream. Disposing this wrapper at the end of the
            // block happens only after OnLoad decoding has finished reading the data.
            using (Stream rebased = new RebasedStream(stream))
            {
               var bitmap = new BitmapImage();
               bitmap.BeginInit();
               bitmap.StreamSource = rebased;
               bitmap.CreateOptions = BitmapCreateOptions.None; // BitmapCacheOption.OnLoad guarantees allowing the close of the source stream
               bitmap.CacheOption = BitmapCacheOption.OnLoad;   // By default, BitmapCacheOption.OnDemand won't cache the source stream for later reading
               bitmap.DecodePixelWidth = nDecodePixelWidth;
               bitmap.DecodePixelHeight = nDecodePixelHeight;
               return EndInitHandlingDecodeFailure(bitmap);
            }
         });

         // The decoded image is frozen, or copied, so it can be handed to other threads.
         if (image != null)
            image = MakeThreadSafe(image);

         return image;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified stream with size contraints.
      /// </summary>
      /// <param name="stream">The source stream.</param>
      /// <param name="constraint"> Image size constraints. </param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromStream([NotNull] Stream stream, BitmapSizeConstraint constraint)
      {
         if (stream == null) throw new ArgumentNullException("stream");
         if (constraint.Width < 0) throw new ArgumentException("constraint.Width");
         if (constraint.Height < 0) throw new ArgumentException("constraint.Height");

         // DesiredSize, or a constraint of 0 by 0, maps directly onto decode-time sizing, where 0
         // means intrinsic. The other kinds need the full image first, because the scale ratio
         // depends on its pixel size.
         if (constraint.Kind == BitmapSizeConstraintKind.DesiredSize || (constraint.Height == 0 && constraint.Width == 0))
         {
            return CreateFromStream(stream, constraint.Width, constraint.Height);
         }
         else
         {
            BitmapSource image = CreateFromStream(stream);
            if (image == null)
               return null;

            return ScaleToUniformlyFitOrFill(image, constraint);
         }
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified local filesystem/web server/pack URI.
      /// </summary>
      /// <param name="uri">The path of the file.</param>
      /// <returns>A new <see cref="BitmapSource"/>, or <c>null</c> if loading at the specified path failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromLocalUri([NotNull] Uri uri)
      {
         // A file or pack URI is loaded, frozen and then checked for leftover thread affinity.
         return CreateThreadAffinedFromLocalUri(uri)
            .IfNotNull(BitmapSourceUtility.MakeThreadSafe);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified local filesystem/web server/pack URI.
      /// </summary>
      /// <remarks>Local means file: or pack: URIs, remote means http:, etc. URIs.</remarks>
      /// <param name="uri">The path of the file.</param>
      /// <returns>A new <see cref="BitmapSource"/>, or <c>null</c> if loading at the specified path failed.</returns>
      [CanBeNull]
      public static BitmapSource CreateThreadAffinedFromLocalUri([NotNull] Uri uri)
      {
         if (uri == null) throw new ArgumentNullException("uri");
         // appbundle URIs are recognised only so they can return null. Every other scheme except
         // file and pack is rejected with an exception.
         if (uri.Scheme == "appbundle")
         {
            // Ignore appbundle: prefix uris because they don't have a value associated
            Log.Info("Returning null for appbundle uri: {0}", uri);
            return null;
         }
         if (uri.Scheme != Uri.UriSchemeFile && uri.Scheme != PackUriHelper.UriSchemePack)
            throw new ArgumentException(StringUtility.FormatInvariant("Scheme must be 'file', 'pack', or 'appbundle': Scheme={0}, Uri={1}", uri.Scheme, uri), "uri");

         // OnLoad reads the whole file during Create, so the file is not held open after this
         // returns.
         BitmapSource image = NullIfFailedCreation(() => BitmapFrame.Create(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
         if (image != null)
         {
            return image.Frozen<BitmapSource>();
         }

         return null;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified <see cref="ImageSource"/>, duplicated if necessary.
      /// </summary>
      /// <param name="image">The <see cref="ImageSource"/> to create from.</param>
      /// <param name="qualityDesired">The quality of the returned bitmap.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation cannot create the bitmap itself, e.g., out of memory.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromImageSourceWithBestQuality([NotNull]this ImageSource image, BitmapRenderQuality qualityDesired = BitmapRenderQuality.Screen)
      {
         if (image == null) throw new ArgumentNullException("image");

         // An existing BitmapSource is reused after freezing. Any other ImageSource, such as a
         // drawing, is rasterized at its 96-DPI Width and Height.
         var bitmap = image as BitmapSource;
         if (bitmap != null)
         {
            // Ensure thread affinity for the bitmap if it is not the current thread
            bitmap = bitmap.MakeThreadSafe();
         }
         else
         {
            // Otherwise render into an empty visual
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
               context.DrawImage(image, new Rect(0, 0, image.Width, image.Height));

            return CreateFromDrawingVisualWithBestQuality(visual, image.Width, image.Height, qualityDesired);
         }

         return bitmap;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified <see cref="DrawingVisual"/>, duplicated if necessary.
      /// </summary>
      /// <param name="drawingVisual">The drawing context to draw.</param>
      /// <param name="f96DpiWidth">The width of the drawing context at 96 DPI.</param>
      /// <param name="f96DpiHeight">The height of the drawing context at 96 DPI.</param>
      /// <param name="qualityDesired">The quality of the returned bitmap.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if operation cannot create the bitmap itself, e.g., out of memory.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromDrawingVisualWithBestQuality([NotNull]DrawingVisual drawingVisual, double f96DpiWidth, double f96DpiHeight, BitmapRenderQuality qualityDesired)
      {
         return CreateFromVisualWithBestQuality(drawingVisual, f96DpiWidth, f96DpiHeight, qualityDesired);
      }
      
      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified <see cref="Visual"/>, duplicated if necessary.
      /// </summary>
      /// <param name="visual">The visual to render.</param>
      /// <param name="f96DpiWidth">The width of the visual at 96 DPI.</param>
      /// <param name="f96DpiHeight">The height of the visual at 96 DPI.</param>
      /// <param name="qualityDesired">The quality of the returned bitmap.</param>
      /// <returns>A new <see cref="BitmapSource"/> object, or <c>null</c> if failed to create bitmap.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromVisualWithBestQuality([NotNull]Visual visual, double f96DpiWidth, double f96DpiHeight, BitmapRenderQuality qualityDesired)
      {
         if (visual == null) throw new ArgumentNullException("visual");

         // Each out-of-memory failure retries one step lower: Print at 300 DPI, then Middle at
         // 150, then Screen at 96. Null is returned only when Screen also fails.
         while (true)
         {
            int nTargetDpi = GetDpiForQuality(qualityDesired);

            // The pixel size scales with DPI relative to 96 and is truncated. Example: a width of
            // 200 at Print gives 200 * 300 / 96 = 625 pixels.
            int nTargetWidth = (int)(f96DpiWidth * nTargetDpi / 96);
            int nTargetHeight = (int) (f96DpiHeight * nTargetDpi / 96);


            var bitmap = NullIfOutOfMemory(() =>
            {
               var bmp = RenderTargetBitmapUtility.Create(nTargetWidth, nTargetHeight, nTargetDpi, PixelFormats.Default);
               bmp.Render(visual);
               return bmp.MakeThreadSafe();
            });

            if (bitmap != null)
               return bitmap;

            // Try again with a lesser quality
            var next = GetNextBestQuality(qualityDesired);
            if (next == null)
               break;
            qualityDesired = next.Value;
         }

         return null;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified element, layout, rendered, and converted.
      /// </summary>
      /// <param name="element">The element.</param>
      /// <param name="quality">The quality of the returned bitmap.</param>
      /// <returns>The bitmap, or <c>null</c> if failed to create bitmap.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromUIElement([NotNull]UIElement element, BitmapRenderQuality quality)
      {
         return CreateFromUIElement(element, quality, Brushes.White);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified element, layout, rendered, and converted.
      /// </summary>
      /// <param name="element">The element.</param>
      /// <param name="quality">The quality of the returned bitmap.</param>
      /// <param name="fill">The background fill brush.</param>
      /// <returns>The bitmap, or <c>null</c> if failed to create bitmap.</returns>
      [CanBeNull]
      public static BitmapSource CreateFromUIElement([NotNull]UIElement element, BitmapRenderQuality quality, [NotNull]Brush fill)
      {
         if (element == null) throw new ArgumentNullException("element");
         if (fill == null) throw new ArgumentNullException("fill");

         // Measuring with infinite space lets the element take its natural size, which then
         // becomes the arrange rectangle and the bitmap size.
         element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
         element.Arrange(new Rect(element.DesiredSize));
         element.UpdateLayout();

         return CreateFromPrerenderedUIElement(element, quality, fill);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified element.
      /// </summary>
      /// <param name="element"> The element. </param>
      /// <returns> The bitmap, or null if failed to create bitmap. </returns>
      [CanBeNull]
      public static BitmapSource CreateFromUIElementWithBestQuality([NotNull]UIElement element, BitmapRenderQuality qualityDesired)
      {
         while (true)
         {
            BitmapSource bitmap = NullIfOutOfMemory(() =>
            {
               // An element that has never been measured is laid out here first. Already measured
               // elements are rendered at their current layout so the visible tree is not
               // re-arranged.
               if (!element.IsMeasureValid)
               {
                  // Legacy backward compatibility behavior for non-measured elements
                  return BitmapSourceUtility.CreateFromUIElement(element, qualityDesired);
               }

               // Create bitmap based on prerendered element
               return BitmapSourceUtility.CreateFromPrerenderedUIElement(element, qualityDesired);
            });

            if (bitmap != null)
               return bitmap;

            // Try again with a lesser quality
            var next = GetNextBestQuality(qualityDesired);
            if (next == null)
               break;
            qualityDesired = next.Value;
         }

         return null;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified element.
      /// </summary>
      /// <param name="element"> The element. </param>
      /// <returns> The bitmap, or null if failed to create bitmap. </returns>
      [CanBeNull]
      public static BitmapSource CreateFromPrerenderedUIElement([NotNull]UIElement element, BitmapRenderQuality quality)
      {
         return CreateFromPrerenderedUIElement(element, quality, Brushes.White);
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> from the specified element.
      /// </summary>
      /// <remarks> This function requires element to have been laid out, arranged, and rendered prior. </remarks>
      /// <param name="element"> The element. </param>
      /// <param name="brushFill"> Use to fill the background of the bitmap. </param>
      /// <returns> The bitmap, or null if failed to create bitmap. </returns>
      [CanBeNull]
      public static BitmapSource CreateFromPrerenderedUIElement([NotNull]UIElement element, BitmapRenderQuality quality, [NotNull]Brush brushFill)
      {
         if (element == null) throw new ArgumentNullException("element");
         if (brushFill == null) throw new ArgumentNullException("brushFill");

         // Dimensions
         int nTargetDpi = GetDpiForQuality(quality);
         // The element is drawn into a bitmap whose pixel size is the RenderSize multiplied by
         // DPI/96. Example: 150 DPI gives a scale of 1.5625, so 192 wide becomes 300 px.
         double fScale = nTargetDpi / 96.0;
         double fScaleReciprocal = 1.0 / fScale;
         int nWidth = (int)Std.Round(element.RenderSize.Width * fScale);
         int nHeight = (int)Std.Round(element.RenderSize.Height * fScale);

         // If both render dimensions are zero, the element was measured but not arranged, so
         // DesiredSize is used instead.
         if (element.RenderSize.Height == 0 && element.RenderSize.Width == 0)
         {
            // The element has not been rendered yet, so use the desired size for the image
            nWidth = (int)Std.Round(element.DesiredSize.Width * fScale);
            nHeight = (int)Std.Round(element.DesiredSize.Height * fScale);
         }

         // A render target with a zero dimension cannot be created, so an empty element returns
         // null.
         if (nWidth == 0 || nHeight == 0)
            return null;



         BitmapSource source = NullIfFailedCreation(() =>
         {
            // Create a render target the size of the element
            var bmp = RenderTargetBitmapUtility.Create(nWidth, nHeight, nTargetDpi, PixelFormats.Default);

            // Redraw the element into the target
            var visModified = new DrawingVisual();
            using (DrawingContext context = visModified.RenderOpen())
            {
               var rect = new Rect(0, 0, nWidth, nHeight);
               context.DrawRectangle(brushFill, null, rect);

               // A pixel-sized rectangle is drawn on a bitmap whose DPI is above 96, so the
               // reciprocal scale maps the brush back into device-independent units that cover the
               // whole target.
               var vis = new VisualBrush(element)
               {
                  Transform = new ScaleTransform
                  {
                     ScaleX = fScaleReciprocal,
                     ScaleY = fScaleReciprocal
                  },
                  Stretch = Stretch.Uniform
               };
               context.DrawRectangle(vis, null, rect);
            }
            bmp.Render(visModified);


            return bmp.MakeThreadSafe();
         });

         return source;
      }

      /// <summary>
      /// Creates a <see cref="BitmapSource"/> that represents the content of the application's windows.
      /// </summary>
      /// <returns>The screenshot as an image, or <c>null</c> if failed to create the image.</returns>
      [CanBeNull]
      public static BitmapSource CreateApplicationScreenshot(Size sizeScreenshot)
      {
         Log.Info("CreateApplicationScreenshot called for size ({0})", sizeScreenshot);

         // Create the visual to render, using z-order from bottom to top
         var dv = new DrawingVisual();
         var bHaveWindowInBounds = false;
         using (var context = dv.RenderOpen())
         {
            // GetWindowsInZOrder is reversed so the bottom window is drawn first and windows
            // higher in the z-order paint over it.
            foreach (var window in WindowsApplicationUtility.GetWindowsInZOrder().Reverse())
            {
               if (window.WindowState == WindowState.Minimized)
                  continue;

               var element = window.Content as FrameworkElement;
               if (element == null)
                  continue;

               var ptElement = element.PointToWpfScreen(new Point());
               var sizeElement = new Size(element.ActualWidth, element.ActualHeight);
               var rectElement = new Rect(ptElement, sizeElement);
               Log.Info("Drawing window content into context at ({0})", rectElement);
               context.DrawRectangle(new VisualBrush(element) { Stretch = Stretch.Uniform }, null, rectElement);
               bHaveWindowInBounds = true;
            }
         }

         // Scale the content to fit the screenshot size
         var fScale = dv.ContentBounds.Width / sizeScreenshot.Width > dv.ContentBounds.Height / sizeScreenshot.Height ?
            sizeScreenshot.Width / dv.ContentBounds.Width :
            sizeScreenshot.Height / dv.ContentBounds.Height;
         // The size is at least 1 pixel, and at most 4800x3600 content units after scaling. With
         // no visible window the bitmap is 1x1.
         int nBitmapWidth = bHaveWindowInBounds ? (int)Std.Min(Std.Max(1, dv.ContentBounds.Width * fScale), 4800 * fScale) : 1;
         int nBitmapHeight = bHaveWindowInBounds ? (int)Std.Min(Std.Max(1, dv.ContentBounds.Height * fScale), 3600 * fScale) : 1;

         var transform = new TransformGroup();
         var transforms = transform.Children;
         // The content is translated so its top-left corner is at the origin before scaling.
         // Windows on monitors with negative coordinates would otherwise render outside the
         // bitmap.
         transforms.Add(new TranslateTransform(-dv.ContentBounds.TopLeft.X, -dv.ContentBounds.TopLeft.Y));
         transform.Children.Add(new ScaleTransform(fScale, fScale));
         dv.Transform = transform;

         Log.Info("Rendering bitmap of width {0} and height {1}, content bounds ({2}), scale {3}", nBitmapWidth, nBitmapHeight, dv.ContentBounds, fScale);

         // Create the screenshot image based on the desired size
         return NullIfOutOfMemory(() =>
         {
            var bmp = RenderTargetBitmapUtility.Create(nBitmapWidth, nBitmapHeight);
            bmp.Render(dv);

            return bmp.MakeThreadSafe();
         });
      }

      /// <summary>
      /// Scales the bitmap to uniformly fit in contrained width and height or fill contrained width and height.
      /// </summary>
      /// <param name="bitmap">The bitmap.</param>
      /// <param name="constraint">Image size constraints.</param>
      /// <returns>scaled copy of the bitmap or <c>null</c> if failed to create the copy.</returns>
      [CanBeNull]
      public static BitmapSource ScaleToUniformlyFitOrFill([NotNull] this BitmapSource bitmap, BitmapSizeConstraint constraint)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         if (constraint.Width == 0 && constraint.Height == 0)
         {
            return bitmap.MakeThreadSafe();
         }

         // A zero constraint dimension gives a ratio of 0 on that axis. DesiredSize and MaxSize
         // treat zero as unconstrained, but MinSize takes the maximum ratio, so the zero axis is
         // ignored there too.
         var xratio = (double)constraint.Width / (double)bitmap.PixelWidth;
         var yratio = (double)constraint.Height / (double)bitmap.PixelHeight;

         double ratio;
         bool bUseScale;

         switch (constraint.Kind)
         {
            case BitmapSizeConstraintKind.DesiredSize:
               if (constraint.Width == 0)
               {
                  ratio = yratio;
               }
               else if (constraint.Height == 0)
               {
                  ratio = xratio;
               }
               else
               {
                  ratio = Math.Min(xratio, yratio);
               }
               // Ratios within 0.0001 of 1 count as no change, which avoids resampling that would
               // not change the size.
               bUseScale = Math.Abs(ratio - 1) > 0.0001;
               break;

            case BitmapSizeConstraintKind.MaxSize:
               if (constraint.Width == 0)
               {
                  ratio = yratio;
               }
               else if (constraint.Height == 0)
               {
                  ratio = xratio;
               }
               else
               {
                  ratio = Math.Min(xratio, yratio);
               }
               // MaxSize only shrinks, and MinSize only enlarges. Images that already meet the
               // limit are returned unscaled.
               bUseScale = ratio < 1;
               break;

            case BitmapSizeConstraintKind.MinSize:
               ratio = Math.Max(xratio, yratio); 
               bUseScale = ratio > 1;
               break;

            default:
               throw new ArgumentOutOfRangeException();
         }

         BitmapSource image;
         if (bUseScale)
         {
            var transformed = new TransformedBitmap(bitmap, new ScaleTransform(ratio, ratio));
            image = CreateThreadSafeCopyWithDpi(transformed, transformed.DpiX, transformed.DpiY);
         }
         else
         {
            image = bitmap.MakeThreadSafe();
         }

         return image;
      }

      [CanBeNull]
      public static BitmapSource CropCenter([NotNull] BitmapSource bitmap, int nPixelWidth, int nPixelHeight)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         if (nPixelWidth > bitmap.PixelWidth) throw new ArgumentOutOfRangeException("nPixelWidth", "Crop size is wider than the bitmap.");
         if (nPixelHeight > bitmap.PixelHeight) throw new ArgumentOutOfRangeException("nPixelHeight", "Crop size is taller than the bitmap.");

         // Integer division leaves any odd leftover pixel on the right or bottom. Example:
         // cropping 101 px to 50 puts the left edge at 25.
         int nLeftCoord = (bitmap.PixelWidth - nPixelWidth) / 2;
         int nTopCoord = (bitmap.PixelHeight - nPixelHeight) / 2;

         return Crop(bitmap, nLeftCoord, nTopCoord, nPixelWidth, nPixelHeight);
      }

      /// <summary>
      /// Crops the bitmap to the specified pixel size.
      /// </summary>
      /// <param name="bitmap">The bitmap to crop.</param>
      /// <param name="nLeftCoord">The x-coordinate of the left edge of the crop square.</param>
      /// <param name="nTopCoord">The y-coordinate of the top edge of the crop square.</param>
      /// <param name="nPixelWidth">The pixel width of the crop square.</param>
      /// <param name="nPixelHeight">The pixel height of the crop square.</param>
      /// <returns>A cropped copy of the source bitmap, or <c>null</c> if failed to create the copy.</returns>
      [CanBeNull]
      public static BitmapSource Crop([NotNull] BitmapSource bitmap, int nLeftCoord, int nTopCoord, int nPixelWidth, int nPixelHeight)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         if (nLeftCoord< 0 || nLeftCoord > bitmap.PixelWidth) throw new ArgumentOutOfRangeException("nLeftCoord", "Left start point is not within the bitmap.");
         if (nTopCoord < 0 || nTopCoord> bitmap.PixelHeight) throw new ArgumentOutOfRangeException("nTopCoord", "Top start point is not within the bitmap.");
         if (nPixelWidth > bitmap.PixelWidth) throw new ArgumentOutOfRangeException("nPixelWidth", "Crop size is wider than the bitmap.");
         if (nPixelHeight > bitmap.PixelHeight) throw new ArgumentOutOfRangeException("nPixelHeight", "Crop size is taller than the bitmap.");


         var cropped = new CroppedBitmap(bitmap, new Int32Rect(nLeftCoord, nTopCoord, nPixelWidth, nPixelHeight));
         return CreateThreadSafeCopyWithDpi(cropped, cropped.DpiX, cropped.DpiY);
      }

      /// <summary>
      /// Creates a copy of the source bitmap at a specified resolution, point in time based on image's DPI=96.
      /// </summary>
      /// <param name="bitmap">The source bitmap.</param>
      /// <param name="quality">The the quality to target.</param>
      /// <returns>A copy of the source bitmap at a DPI, or <c>null</c> if failed to create the copy.</returns>
      [CanBeNull]
      public static BitmapSource ChangeDpi([NotNull] BitmapSource bitmap, BitmapRenderQuality quality)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // Only the DPI metadata changes. The pixel data is copied unchanged, so the physical size
         // becomes pixels / DPI.
         double f = GetDpiForQuality(quality);
         return CreateThreadSafeCopyWithDpi(bitmap, f, f);
      }

      /// <summary>
      /// Converts the WinFX image to a <see cref="System.Drawing.Bitmap"/> object.
      /// </summary>
      /// <param name="bitmap">The bitmap to convert.</param>
      /// <returns>The converted bitmap, or <c>null</c> if failed to convert.</returns>
      [CanBeNull]
      public static Bitmap ConvertToGdiPlusBitmap([NotNull] BitmapSource bitmap)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // Ensure bitmap format compatible with conversion
         return NullIfFailedCreation(() =>
         {
            // Pbgra32 has the same premultiplied BGRA byte layout as GDI+ Format32bppPArgb, so the
            // pixels can be copied directly into the locked bits.
            BitmapSource converted = ConvertBitmapFormat(bitmap, PixelFormats.Pbgra32);
            if (converted == null)
               return null;

            var ret = new Bitmap(converted.PixelWidth, converted.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var r = new System.Drawing.Rectangle(System.Drawing.Point.Empty, ret.Size);
            BitmapData data = ret.LockBits(r, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole image. The buffer size is Height * Stride of the
            // locked GDI+ bits, which allows for GDI+ row padding.
            converted.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            ret.UnlockBits(data);
            return ret;
         });
      }

      [CanBeNull]
      public static byte[] ConvertToJpegEncodedBytes([NotNull] BitmapSource bitmap)
      {
         return ConvertToJpegEncodedBytes(bitmap, BitmapSourceUtility.DefaultJpegEncodingQualityLevel);
      }

      [CanBeNull]
      public static byte[] ConvertToJpegEncodedBytes([NotNull] BitmapSource bitmap, int quality)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         // JpegBitmapEncoder accepts QualityLevel only from 1 to 100.
         if (quality < 1 || quality > 100) throw new ArgumentException("Parameter outside range 1-100", "quality");

         return NullIfFailedCreation(() =>
         {
            using (var memory = new MemoryStream())
            {
               BitmapEncoder encoder = new JpegBitmapEncoder { QualityLevel = quality };
               encoder.Frames.Add(BitmapFrame.Create(bitmap));
               encoder.Save(memory);
               return memory.ToArray();
            }
         });
      }

      [CanBeNull]
      public static byte[] ConvertToPngEncodedBytes([NotNull] this BitmapSource bitmap)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         return NullIfFailedCreation(() =>
         {
            using (var memory = new MemoryStream())
            {
               BitmapEncoder encoder = new PngBitmapEncoder();
               encoder.Frames.Add(BitmapFrame.Create(bitmap));
               encoder.Save(memory);
               return memory.ToArray();
            }
         });
      }

      [CanBeNull]
      public static string ConvertToPngEncodedHexString([NotNull] BitmapSource bitmap)
      {
         byte[] by = ConvertToPngEncodedBytes(bitmap);
         return by == null ? null : NullIfOutOfMemory(() => ByteUtility.ToString(by));
      }

      [CanBeNull]
      public static string ConvertToPngEncodedBase64String([NotNull] this BitmapSource bitmap)
      {
         byte[] by = ConvertToPngEncodedBytes(bitmap);
         return by == null ? null : NullIfOutOfMemory(() => Convert.ToBase64String(by));
      }

      [CanBeNull]
      public static string ConvertToRtf([NotNull] BitmapSource bitmap, double? fWidth, double? fHeight)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // Width and Height are device-independent units at 96 DPI, converted to twips for the RTF
         // goal size. picw and pich get the raw pixel dimensions.
         int nTwipWidth = (int)LengthUtility.PixelsToTwips(fWidth ?? bitmap.Width);
         int nTwipHeight = (int)LengthUtility.PixelsToTwips(fHeight ?? bitmap.Height);

         return NullIfOutOfMemory(() =>
         {
            // Encode the PNG bits
            var strPngHex = ConvertToPngEncodedHexString(bitmap);
            if (strPngHex == null)
               return null;

            const char cBeginGroup = '{';
            const char cEndGroup = '}';
            const char cInstructionLineSeparator = '\n'; // for readability
            // Format arguments 5 to 7 supply the braces and newline, so literal braces never need
            // escaping inside the format string.
            return StringUtility.FormatInvariant("{5}\\pict" +
                       "\\picscalex100\\picscaley100" +
                       "\\piccropl0\\piccropr0\\piccropt0\\piccropb0" +
                       "\\picw{0}\\pich{1}" +
                       "\\picwgoal{2}\\pichgoal{3}" +
                       "\\pngblip" +
                       "{7}{4}{7}" +
                       "{6}{7}",
                       bitmap.PixelWidth, bitmap.PixelHeight,
                       nTwipWidth, nTwipHeight,
                       strPngHex,
                       cBeginGroup, cEndGroup, cInstructionLineSeparator);
         });
      }

      [CanBeNull]
      public static string ConvertToHtml([NotNull] BitmapSource bitmap, string strImageLocalPath, string strImageFullPath, double? fWidth, double? fHeight, string strAltText)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // The PNG is written to the full path, while the markup references the local path. This
         // lets the file location and the link form differ, for example an absolute path and a
         // relative one.
         if (strImageFullPath != null)
            WriteBitmapToFile(bitmap, strImageFullPath, BitmapFileFormat.Png);

         // Without a local path, the image is embedded inline as a base64 data URI.
         if (strImageLocalPath != null)
         {
            const string MarkupTemplate =
                    @"<img width=""{0}"" height=""{1}"" border=""0"" alt=""{3}"" src=""{2}""/>";
            return StringUtility.FormatInvariant(
                MarkupTemplate,
                fWidth ?? bitmap.Width,
                fHeight ?? bitmap.Height,
                XmlUtility.EncodeAttributeValue(strImageLocalPath), XmlUtility.EncodeAttributeValue(strAltText ?? ""));
         }
         else
         {
            return NullIfOutOfMemory(() =>
            {
               // Encode the Png bits
               var strPngBase64 = ConvertToPngEncodedBase64String(bitmap);
               if (strPngBase64 != null)
               {
                  const string MarkupTemplate =
                     "<img width=\"{0}\" height=\"{1}\" border=\"0\" alt=\"{3}\" src=\"data:image/png;base64,\n{2}\n\" />";
                  return StringUtility.FormatInvariant(MarkupTemplate,
                                     fWidth ?? bitmap.Width,
                                     fHeight ?? bitmap.Height,
                                     strPngBase64, XmlUtility.EncodeAttributeValue(strAltText ?? ""));
               }
               else
               {
                  return null;
               }
            });
         }
      }

      /// <summary>
      /// Writes the specified bitmap to the specified XML writer as an XAML, and optionally writes the associated bitmap to an output path.
      /// </summary>
      /// <param name="bitmap">The bitmap to convert.</param>
      /// <param name="xmlWriter">The XML output.</param>
      /// <param name="strBaggagePath">The physical path of a folder, or <c>null</c> to use the temporary folder.</param>
      /// <param name="fWidth">same as Width</param>
      /// <param name="fHeight">same as Height</param>
      public static void WriteAsXamlToXml([NotNull] BitmapSource bitmap, [NotNull] XmlWriter xmlWriter, string strBaggagePath, double? fWidth, double? fHeight)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         if (xmlWriter == null) throw new ArgumentNullException("xmlWriter");

         // The image is saved as a separate PNG with a unique name, and the XAML refers to it by
         // path. OnLoad in the markup lets that file be read fully when the XAML is loaded.
         string strUriSource = WriteBitmapToTemporaryFile(bitmap, strBaggagePath, BitmapFileFormat.Png);

         using (XmlWriterUtility.WriteScopedElement(xmlWriter, "Image", "Width", Sytato.Utility.Invariant.InvariantConvert.ToInvariantString(fWidth ?? bitmap.Width), "Height", Sytato.Utility.Invariant.InvariantConvert.ToInvariantString(fHeight ?? bitmap.Height)))
         using (XmlWriterUtility.WriteScopedElement(xmlWriter, "Image.Source"))
         {
            XmlWriterUtility.WriteElement(xmlWriter, "BitmapImage",
                              "UriSource", strUriSource,
                              "CreateOptions", "None",
                              "CacheOption", "OnLoad");
         }
      }

      public static void WriteBitmapToFile([NotNull]BitmapSource bitmap, [NotNull] string strFullPath, [NotNull]BitmapFileFormat format)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         if (strFullPath == null) throw new ArgumentNullException("strFullPath");
         if (format == null) throw new ArgumentNullException("format");

         // FileMode.Create overwrites any existing file at this path.
         using (Stream file = new FileStream(strFullPath, FileMode.Create))
         {
            BitmapEncoder encoder = format.CreateEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(file);
         }
      }

      public static string WriteBitmapToTemporaryFile([NotNull]BitmapSource bitmap, string strPath, [NotNull]BitmapFileFormat format)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");
         if (format == null) throw new ArgumentNullException("format");

         // A GUID-based name avoids collisions within the folder. The first listed extension of
         // the format is used.
         string strFileName = Path.Combine(strPath ?? Path.GetTempPath(), Guid.NewGuid().ToString("N") + '.' + format.Extensions.First());
         WriteBitmapToFile(bitmap, strFileName, format);
         return strFileName;
      }

      public static void SaveImageAs([NotNull]BitmapSource bitmap)
      {
         SaveImageAs(bitmap, null);
      }

      public static void SaveImageAs([NotNull]BitmapSource bitmap, string fileName)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         using (var saveFileDlg = new SaveFileDialog())
         {
            if (fileName != null)
               saveFileDlg.FileName = fileName;

            var formats = new FileFormat[] { BitmapFileFormat.Png, BitmapFileFormat.Bmp, BitmapFileFormat.Jpeg, BitmapFileFormat.Tiff, BitmapFileFormat.Gif };
            saveFileDlg.SetFileFormats(formats, BitmapFileFormat.Png);

            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
               // Determine the selected format for the user-provided file name
               var format = saveFileDlg.GetSelectedFileFormat(formats) as BitmapFileFormat ?? BitmapFileFormat.Png;

               // Ensure the output file is the correct format and write it
               WriteBitmapToFile(bitmap, saveFileDlg.FileName, format);
            }
         }
      }

      /// <summary>
      /// Gets the DPI for the specified render quality.
      /// </summary>
      public static int GetDpiForQuality(BitmapRenderQuality quality)
      {
         switch (quality)
         {
            case BitmapRenderQuality.Print:
               return c_nPrintDpi;
            case BitmapRenderQuality.Middle:
               return c_nMiddleDpi;
            case BitmapRenderQuality.Screen:
               return c_nScreenDpi;
            default:
               throw new ArgumentOutOfRangeException("quality");
         }
      }

      /// <summary>
      /// This sets the fallback order used by the retry loops. Screen is the lowest quality, and
      /// its null result ends the retries.
      /// </summary>
      public static BitmapRenderQuality? GetNextBestQuality(BitmapRenderQuality quality)
      {
         switch (quality)
         {
            case BitmapRenderQuality.Print:
               return BitmapRenderQuality.Middle;
            case BitmapRenderQuality.Middle:
               return BitmapRenderQuality.Screen;
            case BitmapRenderQuality.Screen:
               return null;
            default:
               throw new ArgumentOutOfRangeException("quality");
         }
      }

      /// <summary>Gets the stride, i.e., the number of bytes for an entire row of pixels.</summary>
      /// <param name="bitmap">The source bitmap.</param>
      public static int GetStride([NotNull]BitmapSource bitmap)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // This rounds per pixel, not per row. Example: 24 bpp gives 3 bytes per pixel, and a
         // width of 10 gives a stride of 30. Formats below 8 bpp count one byte per pixel.
         return bitmap.PixelWidth * ((bitmap.Format.BitsPerPixel + 7) / 8);
      }

      /// <summary>
      /// Gets the associated dispatcher object for the specified bitmap, if any.
      /// </summary>
      /// <param name="bitmap">The bitmap. Check this, then call <see cref="MakeThreadSafe"/>.</param>
      /// <returns>The dispatcher object.</returns>
      [CanBeNull]
      public static Dispatcher GetDispatcher([NotNull]this BitmapSource bitmap)
      {
         // A frozen object can still reach a dispatcher through its palette, metadata, decoder,
         // thumbnail or destination palette. Each one is probed, because IsThreadSafe and
         // MakeThreadSafe treat any dispatcher found here as thread affinity.
         Dispatcher dispImage = bitmap.Dispatcher;

         if (dispImage == null)
         {
            BitmapPalette palette = bitmap.Palette;
            if (palette != null)
               dispImage = palette.Dispatcher;
         }

         // BitmapImage is a tricky case. The .Metadata property does not reveal its underlying Dispatcher anywhere after it's been frozen
         if (dispImage == null && !(bitmap is BitmapImage))
         {
            ImageMetadata metaData = bitmap.Metadata;
            if (metaData != null)
               dispImage = metaData.Dispatcher;
         }


         var bf = bitmap as BitmapFrame;
         if (bf != null)
         {
            if (dispImage == null)
            {
               BitmapDecoder decoder = bf.Decoder;
               if (decoder != null)
                  dispImage = decoder.Dispatcher;
            }

            if (dispImage == null)
            {
               BitmapSource thumbnail = bf.Thumbnail;
               if (thumbnail != null)
                  dispImage = thumbnail.GetDispatcher();
            }
         }

         var fcb = bitmap as FormatConvertedBitmap;
         if (dispImage == null && fcb != null)
         {
            BitmapPalette palette = fcb.DestinationPalette;

            if (palette != null)
               dispImage = palette.Dispatcher;
         }
         return dispImage;
      }

      /// <summary>
      /// Checks if the bitmap source is immutable and thread-safe to across thread usage.
      /// </summary>
      public static bool IsThreadSafe([NotNull]this BitmapSource bitmap)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         return bitmap.GetDispatcher() == null && bitmap.IsFrozen;
      }

      /// <summary>
      /// Ensures the <see cref="BitmapSource"/> is associated with the calling thread and freezes it.
      /// </summary>
      /// <returns>Returns <c>null</c> if memory usage is too high to make the bitmap thread safe.</returns>
      [CanBeNull]
      public static BitmapSource MakeThreadSafe([NotNull]this BitmapSource bitmap)
      {
         if (bitmap == null) throw new ArgumentNullException("bitmap");

         // A bitmap still bound to another thread's dispatcher cannot be frozen or read here, so
         // this fails fast instead of throwing later from inside WPF.
         Dispatcher disp = bitmap.GetDispatcher();
         if (disp != null && !disp.CheckAccess())
            throw new ArgumentException("The bitmap was created on a different thread and still has an associated dispatcher.");

         // Freeze first: a frozen bitmap usually drops its dispatcher. If a dispatcher is still
         // reachable afterwards, for example through a palette, decoder or metadata, a raw pixel
         // copy is the only way to get an object with no thread affinity.
         bitmap.Freeze();

         if (bitmap.GetDispatcher() != null)
            return CreateThreadSafeCopyWithDpi(bitmap, bitmap.DpiX, bitmap.DpiY);

         return bitmap;
      }

      [CanBeNull]
      public static BitmapSource CreateIconForFile([NotNull] string strPath)
      {
         if (strPath == null) throw new ArgumentNullException("strPath");

         Icon icon;
         // Files use their associated icon. Directories have no associated icon through that API,
         // so the shell is asked for one instead.
         if ((File.GetAttributes(strPath) & FileAttributes.Directory) != FileAttributes.Directory)
         {
            icon = Icon.ExtractAssociatedIcon(strPath);
         }
         else
         {
            var info = default(ShellFileInfo);
            ShellUtility.SHGetFileInfo(strPath, 0, ref info, Marshal.SizeOf(info), 256); // SHGFI_ICON
            icon = Icon.FromHandle(info.hIcon);
         }

         if (icon != null)
         {
            using (icon)
            using (Bitmap bitmap = icon.ToBitmap())
            {
               // Int32Rect.Empty with empty options converts the whole HBITMAP at its own size.
               IntPtr hBitmap = bitmap.GetHbitmap();
               try
               {
                  return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
               }
               finally
               {
                  UnsafeNativeMethods.DeleteObject(hBitmap);
               }
            }
         }

         return null;
      }

      [CanBeNull]
      private static BitmapSource CreateThreadSafeCopyWithDpi([NotNull]BitmapSource bitmap, double fDpiX, double fDpiY)
      {
         // Convert indexed formats to converted bitmap sources for easy copying later
         return NullIfOutOfMemory(() =>
         {
            // Indexed formats are converted to Pbgra32 so the copy below can be created with a
            // null palette. A palette object would bring its own dispatcher back with it.
            if (bitmap.Palette != null)
            {
               BitmapSource converted = ConvertBitmapFormat(bitmap, PixelFormats.Pbgra32);
               if (converted == null)
                  return null;
               Verify.IsNull(converted.Palette);
               bitmap = converted;
            }

            // The stride comes from rounding bits per pixel up to whole bytes per pixel. Example:
            // 100 px wide at 32 bpp gives 400 bytes per row, so the buffer is 400 * PixelHeight
            // bytes.
            int nStride = GetStride(bitmap);
            var by = new byte[nStride * bitmap.PixelHeight];
            bitmap.CopyPixels(by, nStride, 0);

            BitmapSource bmp = BitmapSource.Create(bitmap.PixelWidth, bitmap.PixelHeight,
               fDpiX, fDpiY,
               bitmap.Format,
               null, // custom palette,
               by, nStride);
            // Freezing a BitmapSource created from a managed array gives an object with no
            // dispatcher, which the Verify call below checks.
            bmp.Freeze();
            Verify.IsTrue(bmp.IsThreadSafe());
            return bmp;
         });
      }

      [CanBeNull]
      private static BitmapSource ConvertBitmapFormat([NotNull] BitmapSource bitmap, PixelFormat pixelFormat)
      {
         var converted = new FormatConvertedBitmap();
         converted.BeginInit();
         converted.Source = bitmap;
         converted.DestinationFormat = pixelFormat;
         return EndInitHandlingDecodeFailure(converted);
      }

      /// <summary>
      /// EndInit on these types reports decode errors through DecodeFailed rather than by throwing,
      /// so the handler records the failure and the caller gets null instead of a half-initialized
      /// image. The handler is detached right after EndInit so the returned image keeps no
      /// reference to this closure.
      /// </summary>
      [CanBeNull]
      private static BitmapSource EndInitHandlingDecodeFailure<TBitmapSource>(TBitmapSource image) where TBitmapSource : BitmapSource, ISupportInitialize
      {
         // .NET Framework: BitmapImage doesn't actually throw exceptions

         // Internally, EndInit actually just catches exceptions silently;
         // the occurence of the exception is caught via this event
         bool bDecodeFailed = false;
         EventHandler<ExceptionEventArgs> eh = ((sender, e) =>
         {
            // Log if it is available
            if (e.ErrorException != null)
               ApplicationUtility.LogException(e.ErrorException, "Failed to decode image.");
            bDecodeFailed = true;
         });
         image.DecodeFailed += eh;
         image.EndInit();
         // Unsubscribe before returning so that later decode events on a cached image cannot write
         // to this method's local flag.
         image.DecodeFailed -= eh;

         return bDecodeFailed ? null : image;
      }

      [CanBeNull]
      private static T NullIfOutOfMemory<T>(Func<T> fn) where T : class
      {
         try
         {
            // Only OutOfMemoryException becomes null here. Every other exception propagates to the
            // caller.
            return fn();
         }
         catch (OutOfMemoryException e)
         {
            Log.Error(e.Message);
         }
         return null;
      }

      [CanBeNull]
      private static T NullIfFailedCreation<T>(Func<T> fn) where T : class
      {
         Exception exToLog;

         // Decoding, encoding and I/O failures of the listed kinds are logged and turned into
         // null, so callers only need to check for null. Exceptions of other types still
         // propagate.
         try
         {
            return fn();
         }
         catch (ArgumentException e) { exToLog = e; }
         catch (FileFormatException e) { exToLog = e; }
         catch (InvalidOperationException e) { exToLog = e; }
         catch (NotSupportedException e) { exToLog = e; }
         catch (UnauthorizedAccessException e) { exToLog = e; }
         catch (COMException e) { exToLog = e; }
         catch (IOException e)
         {
            // The command icon is known to be missing; fail silently
            if (e.Message.IndexOf("'images/commandicon.png'", StringComparison.OrdinalIgnoreCase) != -1)
               return null;

            exToLog = e;
         }
         catch (OutOfMemoryException e) { exToLog = e; }
         catch (InvalidCastException e) { exToLog = e; }
         catch (ArithmeticException e) { exToLog = e; }
         catch (System.Security.SecurityException e) { exToLog = e; }

         // fall-through only if exception caught above
         ApplicationUtility.LogException(exToLog, "Failed to create {0}.", typeof(T).Name);
         return null;
      }
   }
}
