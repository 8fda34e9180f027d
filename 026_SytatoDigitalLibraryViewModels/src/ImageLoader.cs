using System;
using System.IO;
using System.Windows.Media;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Uris;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	public sealed class ImageLoader
	{
		static readonly string s_strResourceCoverScheme = "bookreader4-resource-cover";

		readonly LibraryCatalog m_libraryCatalog;

		public ImageLoader(LibraryCatalog libraryCatalog)
		{
			m_libraryCatalog = libraryCatalog;
		}

		public ImageSource GetImageFromUri(Uri uri)
		{
			return CreateImageFromUri(uri);
		}

		/// <summary>
		/// Creates a uri that represents the cover image of a resource.
		/// </summary>
		/// <param name="strResourceId">The resource id.</param>
		/// <returns>A uri that represents the cover image of a resource.</returns>
		public static Uri CreateResourceCoverUri(string strResourceId)
		{
			// A resource id becomes the path under a custom scheme with empty host, which
			// CreateImageFromUri recognises and reverses.
			UriBuilder u = new UriBuilder();
				u.Scheme = s_strResourceCoverScheme;
				u.Host = string.Empty;
				u.Path = strResourceId;
			return u.Uri;
		}

		private ImageSource CreateImageFromUri(Uri uri)
		{
			if (uri.Scheme == s_strResourceCoverScheme)
			{
				// The path is unescaped to recover ids that UriBuilder escaped when the cover URI
				// was created.
				string strResourceId = Uri.UnescapeDataString(uri.AbsolutePath);
				ResourceInfo? resourceInfo = m_libraryCatalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.SysTitle));

				if (resourceInfo != null)
				{
					byte[] imageBytes = resourceInfo.Value.Image;
					if (imageBytes != null)
						return BitmapSourceUtility.CreateFromByteArray(imageBytes);
				}

				// Unknown resources and resources without image bytes both get the default cover.
				return BitmapSourceUtility.CreateFromByteArray(DigitalLibraryImages.DefaultCover);
			}

			// Only PNG data URIs are decoded inline; other data URIs fall through to the general
			// loader.
			if (DataUriUtility.IsDataUri(uri) && DataUriUtility.GetMediaType(uri) == "image/png")
			{
				// Decode the bytes from the base64 into a bitmap
				return BitmapSourceUtility.CreateFromBase64(DataUriUtility.GetBase64Data(uri));
			}

			return ImageSourceUtility.CreateImageFromUri(uri);
		}
	}
}
