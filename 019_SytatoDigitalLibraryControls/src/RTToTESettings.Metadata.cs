/*
 * Turns a rich-text inline object into a WPF inline. Bitmaps that already hold image data become
 * an Image inside an InlineUIContainer; any other object is handed to the default in
 * RichTextToTextElementsSettings together with the same image-loading function.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls
{
	public static class RichTextToTextElementsSettingsUtility
	{
		/// <summary>
		/// Same as the two-argument overload, with no function for loading images from a Uri.
		/// </summary>
		public static Inline CreateDefaultInlineObjectInline(RichTextInlineObject inlineObject)
		{
			return CreateDefaultInlineObjectInline(inlineObject, null);
		}

		public static Inline CreateDefaultInlineObjectInline(RichTextInlineObject inlineObject, Func<Uri, ImageSource> fnGetImageFromUri)
		{
			RichTextBitmap inlineBitmap = inlineObject as RichTextBitmap;
			
			if (inlineBitmap != null && inlineBitmap.Bitmap != null)
			{
				var image = new Image { Source = inlineBitmap.Bitmap };
				
				// A width or height given in the rich text wins; otherwise the bitmap's own size
				// is used.
				image.Width = inlineBitmap.Width ?? inlineBitmap.Bitmap.Width;
				image.Height = inlineBitmap.Height ?? inlineBitmap.Bitmap.Height;
				
				// Only Left and Right floats set an alignment; any other value leaves the image's
				// default.
				switch (inlineObject.Float)
				{
					case RichTextFloat.Left:
						image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
						break;
					case RichTextFloat.Right:
						image.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
						break;
				}
				
				return new InlineUIContainer(image);
			}
			
			return RichTextToTextElementsSettings.CreateDefaultInlineObjectInline(inlineObject, fnGetImageFromUri);
		}
	}
}
