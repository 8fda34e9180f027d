using System;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Where the two images of a stereo pair lie within a media item's bitmap, read from its stereo
	/// attributes (see <see cref="MediaMetadata.StereoWidthAttribute"/> and the keys beside it).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class MediaMetadataStereoInfo
	{
		/// <summary>
		/// Reads the stereo attributes of the media item; null if it has no stereo size.
		/// </summary>
		public static MediaMetadataStereoInfo CreateRelativeTo(MediaMetadata metadata)
		{
			double? fWidth = metadata.GetAttributeAsDouble(MediaMetadata.StereoWidthAttribute);
			double? fHeight = metadata.GetAttributeAsDouble(MediaMetadata.StereoHeightAttribute);
			if (fWidth == null || fHeight == null)
				return null;

			return new MediaMetadataStereoInfo
			{
				PixelWidth = metadata.GetAttributeAsInt(MediaMetadata.StereoPixelWidthAttribute) ?? (int) fWidth.Value,
				PixelHeight = metadata.GetAttributeAsInt(MediaMetadata.StereoPixelHeightAttribute) ?? (int) fHeight.Value,
				Width = (int) Math.Round(fWidth.Value),
				Height = (int) Math.Round(fHeight.Value),
				LeftOrigin = new Point(metadata.GetAttributeAsDouble(MediaMetadata.StereoLeftXAttribute) ?? 0, metadata.GetAttributeAsDouble(MediaMetadata.StereoLeftYAttribute) ?? 0),
				RightOrigin = new Point(metadata.GetAttributeAsDouble(MediaMetadata.StereoRightXAttribute) ?? fWidth.Value, metadata.GetAttributeAsDouble(MediaMetadata.StereoRightYAttribute) ?? 0),
				Displacement = metadata.GetAttributeAsDouble(MediaMetadata.StereoDisplacementAttribute) ?? 0,
			};
		}

		public int PixelWidth { get; private set; }
		public int PixelHeight { get; private set; }

		/// <summary>
		/// The size of one eye's image.
		/// </summary>
		public int Width { get; private set; }
		public int Height { get; private set; }

		public Point LeftOrigin { get; private set; }
		public Point RightOrigin { get; private set; }

		/// <summary>
		/// The left and right images' origins in whole pixels, as the stereoscopic control takes them.
		/// </summary>
		public int LeftX => (int) Math.Round(LeftOrigin.X);
		public int LeftY => (int) Math.Round(LeftOrigin.Y);
		public int RightX => (int) Math.Round(RightOrigin.X);
		public int RightY => (int) Math.Round(RightOrigin.Y);

		/// <summary>
		/// The horizontal shift between the two images.
		/// </summary>
		public double Displacement { get; private set; }

		private MediaMetadataStereoInfo()
		{
		}
	}
}
