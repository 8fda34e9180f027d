/*
 * Attached properties let a WPF Image switch between an enabled picture and a disabled one. All
 * three properties share one change callback, UpdateImage, which recomputes the Image's Source and
 * OpacityMask whenever any of them is set. Without an explicit disabled picture, a bitmap enabled
 * picture is shown in grayscale instead.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows
{
	public static class ImageElementUtility
	{
		public static readonly DependencyProperty EnabledImageSourceProperty = DependencyProperty.RegisterAttached(
			"EnabledImageSource", typeof(ImageSource), typeof(ImageElementUtility),
			new PropertyMetadata(null, UpdateImage));

		public static ImageSource GetEnabledImageSource(DependencyObject obj)
		{
			return (ImageSource)obj.GetValue(EnabledImageSourceProperty);
		}

		public static void SetEnabledImageSource(DependencyObject obj, ImageSource value)
		{
			obj.SetValue(EnabledImageSourceProperty, value);
		}

		public static readonly DependencyProperty DisabledImageSourceProperty = DependencyProperty.RegisterAttached(
			"DisabledImageSource", typeof(ImageSource), typeof(ImageElementUtility),
			new PropertyMetadata(null, UpdateImage));

		public static ImageSource GetDisabledImageSource(DependencyObject obj)
		{
			return (ImageSource)obj.GetValue(DisabledImageSourceProperty);
		}

		public static void SetDisabledImageSource(DependencyObject obj, ImageSource value)
		{
			obj.SetValue(DisabledImageSourceProperty, value);
		}

		/// <summary>
		/// Defaults to true, so setting only an enabled source shows it unchanged.
		/// </summary>
		public static readonly DependencyProperty UseEnabledImageProperty = DependencyProperty.RegisterAttached(
			"UseEnabledImage", typeof(bool), typeof(ImageElementUtility),
			new PropertyMetadata(true, UpdateImage));
		
		public static bool GetUseEnabledImage(DependencyObject obj)
		{
			return (bool)obj.GetValue(UseEnabledImageProperty);
		}

		public static void SetUseEnabledImage(DependencyObject obj, bool value)
		{
			obj.SetValue(UseEnabledImageProperty, value);
		}

		private static void UpdateImage(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var image = dependencyObject as System.Windows.Controls.Image;
			if (image == null)
				return;

			var enabledImage = GetEnabledImageSource(image);
			// A disabled source alone leaves the Image untouched until an enabled source is set.
			if (enabledImage == null)
				return;

			if (GetUseEnabledImage(image))
			{
				image.Source = enabledImage;
				// Clears any mask left from an earlier grayscale state.
				image.OpacityMask = null;
				return;
			}

			var disabledImage = GetDisabledImageSource(image);
			if (disabledImage != null)
			{
				image.Source = disabledImage;
				image.OpacityMask = null;
				return;
			}

			var enabledBitmap = enabledImage as BitmapSource;
			if (enabledBitmap != null)
			{
				// Gray32Float has no alpha channel, so the original image is used as the opacity
				// mask to restore its transparent areas.
				image.Source = new FormatConvertedBitmap(enabledBitmap, PixelFormats.Gray32Float, null, 0.0);
				image.OpacityMask = new ImageBrush(enabledImage);
				return;
			}

			// Non-bitmap sources cannot be format-converted, so nothing is shown.
			image.Source = null;
			image.OpacityMask = null;
		}
	}
}
