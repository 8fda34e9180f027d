/*
 * Describes file types for dialogs. Each has a title and a read-only list of extensions.
 * BitmapFileFormat adds an encoder factory and is limited to five static instances, because its
 * constructor is private. All yields them in the order Png, Bmp, Jpeg, Tiff, Gif, which differs
 * from the order they are declared in. CreateEncoder calls the stored factory each time.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using System.Collections.ObjectModel;
using System;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows
{
	[ObjectiveCVisible(ObjectiveCWrapperKind.Struct)]
	public class FileFormat
	{
		private readonly string m_strTitle;
		private readonly ReadOnlyCollection<string> m_listExtensions;

		public FileFormat(string strTitle, params string[] seqExtensions)
		{
			// Only the first extension is checked. For example, ("Images", "png", "") passes,
			// while ("Images", "") or no extensions at all throw.
			if (string.IsNullOrEmpty(seqExtensions.FirstOrDefault()))
				throw new ArgumentException("At least one extension must be specified.", "seqExtensions");

			m_strTitle = strTitle;
			// ToArray copies the caller's array, so later changes to that array do not reach
			// Extensions.
			m_listExtensions = seqExtensions.ToArray().AsReadOnly();
		}

		/// <summary>Title to use in FileDialog.Filter.</summary>
		public string Title { get { return m_strTitle; } }

		/// <summary>A sequence of possible extensions, not including the period, no wildcards</summary>
		public ReadOnlyCollection<string> Extensions { get { return m_listExtensions; } }
	}

	public class BitmapFileFormat : FileFormat
	{
		public static readonly BitmapFileFormat Png = new BitmapFileFormat(OurResources.FileFormatFilterTitleImagePng, () => new PngBitmapEncoder(), "png");
		public static readonly BitmapFileFormat Bmp = new BitmapFileFormat(OurResources.FileFormatFilterTitleImageBmp, () => new BmpBitmapEncoder(), "bmp");
		public static readonly BitmapFileFormat Tiff = new BitmapFileFormat(OurResources.FileFormatFilterTitleImageTiff, () => new TiffBitmapEncoder(), "tif", "tiff");
		public static readonly BitmapFileFormat Jpeg = new BitmapFileFormat(OurResources.FileFormatFilterTitleImageJpeg, () => new JpegBitmapEncoder(), "jpg", "jpeg");
		public static readonly BitmapFileFormat Gif = new BitmapFileFormat(OurResources.FileFormatFilterTitleImageGif, () => new GifBitmapEncoder(), "gif");

		public static IEnumerable<BitmapFileFormat> All { get { return EnumerableUtility.Enumerate(Png, Bmp, Jpeg, Tiff, Gif); } }

		private readonly Func<BitmapEncoder> m_fnCreateEncoder;

		private BitmapFileFormat(string strTitle, Func<BitmapEncoder> fnCreateEncoder, params string[] seqExtensions)
			: base(strTitle, seqExtensions)
		{
			m_fnCreateEncoder = fnCreateEncoder;
		}

		public BitmapEncoder CreateEncoder()
		{
			// Each call runs the factory lambda, which constructs a new encoder, so callers do not
			// share encoder state.
			return m_fnCreateEncoder();
		}
	}
}
