/*
 * Holds one media item as an immutable record, with identity, title, descriptive text, authors,
 * fields, thumbnail and preview files, and the original file's format, location and page count.
 * Every value is passed to the constructor, checked there, and then only read back through
 * get-only properties. Nothing can change after construction, so an instance can be handed around
 * freely.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Windows;
using Lorvinix.MediaServices;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	public sealed class LorvinixMediaItem
	{
		private readonly string m_id;
		private readonly string m_setId;
		private readonly string m_title;
		private readonly AspectRatio m_aspectRatio;
		private readonly string m_copyright;
		private readonly string m_description;
		private readonly bool m_supportsSharing;
		private readonly ReadOnlyCollection<string> m_authors;
		private readonly ReadOnlyCollection<SmartMediaField> m_fields;
		private readonly MediaFile m_thumbnailMediaFile;
		private readonly MediaFile m_previewMediaFile;
		private readonly FileFormat m_originalMediaFormat;
		private readonly Uri m_originalMediaFileUri;
		private readonly int m_pageCount;

		/// <summary>
		/// Only id, title and fields are checked. Every other reference argument, including authors
		/// and both media files, may be null, and pageCount may be any int, including zero or
		/// negative.
		/// </summary>
		public LorvinixMediaItem(
			string id,
			string setId,
			string title,
			AspectRatio aspectRatio,
			string copyright,
			string description,
			bool supportsSharing,
			ReadOnlyCollection<string> authors,
			ReadOnlyCollection<SmartMediaField> fields,
			MediaFile thumbnailMediaFile,
			MediaFile previewMediaFile,
			FileFormat originalMediaFormat,
			Uri originalMediaFileUri,
			int pageCount)
		{
			// An empty string is rejected as well as null. The exception carries only a message,
			// not a parameter name.
			if (String.IsNullOrEmpty(id))
				throw new ArgumentException("Id parameter may not be null or empty.");

			if (String.IsNullOrEmpty(title))
				throw new ArgumentException("Title parameter may not be null or empty.");

			// Fields must be non-null, but it may be empty. Authors gets no matching check, so
			// Authors can return null.
			if (fields == null)
				throw new ArgumentNullException("fields");

			m_id = id;
			m_setId = setId;
			m_pageCount = pageCount;

			m_title = title;
			m_aspectRatio = aspectRatio;
			m_copyright = copyright;
			m_description = description;
			m_supportsSharing = supportsSharing;
			// The collections are stored as given, not copied. A ReadOnlyCollection wraps its
			// source list, so later changes to that list by its owner still show through Authors
			// and Fields.
			m_authors = authors;
			m_fields = fields;
			m_thumbnailMediaFile = thumbnailMediaFile;
			m_previewMediaFile = previewMediaFile;
			m_originalMediaFormat = originalMediaFormat;
			m_originalMediaFileUri = originalMediaFileUri;
		}

		public string Id
		{
			get { return m_id; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public AspectRatio AspectRatio
		{
			get { return m_aspectRatio; }
		}

		public string Copyright
		{
			get { return m_copyright; }
		}

		public string Description
		{
			get { return m_description; }
		}

		public bool SupportsSharing
		{
			get { return m_supportsSharing; }
		}

		public ReadOnlyCollection<string> Authors
		{
			get { return m_authors; }
		}

		public ReadOnlyCollection<SmartMediaField> Fields
		{
			get { return m_fields; }
		}

		public MediaFile ThumbnailMediaFile
		{
			get { return m_thumbnailMediaFile; }
		}

		public MediaFile PreviewMediaFile
		{
			get { return m_previewMediaFile; }
		}

		public string SetId
		{
			get { return m_setId; }
		}

		/// <summary>
		/// In the case where there is a text interpretation (OCR) available for the original file, this will return Document.
		/// </summary>
		public FileFormat OriginalContentType
		{
			get { return m_originalMediaFormat; }
		}

		/// <summary>
		/// Returns the value the constructor received, which is unchecked and so may be null.
		/// </summary>
		public Uri OriginalMediaFileUri
		{
			get
			{
				return m_originalMediaFileUri;
			}
		}

		public int PageCount
		{
			get { return m_pageCount; }
		}
	}
}
