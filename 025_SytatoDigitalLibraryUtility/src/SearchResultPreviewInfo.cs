using System.Collections.Generic;
using Sytato.DigitalLibrary;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Provides information about a search result.
	/// </summary>
	public class SearchResultPreviewInfo
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SearchResultPreviewInfo"/>.
		/// </summary>
		public SearchResultPreviewInfo()
		{
		}

		/// <summary>
		/// The resource title.
		/// </summary>
		public string ResourceTitle { get; set; }

		/// <summary>
		/// The resource title abbreviation.
		/// </summary>
		public string AbbreviatedResourceTitle { get; set; }

		/// <summary>
		/// The resource title.
		/// </summary>
		public string LongResourceTitle { get; set; }

		/// <summary>
		/// Boolean value for whether the resource title should be visible or not
		/// </summary>
		public bool ShowResourceTitle { get; set; }

		/// <summary>
		/// The resource article hit title.
		/// </summary>
		public IEnumerable<RichTextElement> ArticleTitle { get; set; }

		/// <summary>
		/// The hit preview.
		/// </summary>
		public IEnumerable<RichTextElement> Preview { get; set; }

		/// <summary>
		/// A reference within the resource that describes the part of the resource that was hit.
		/// </summary>
		public string ArticlePosition { get; set; }

		/// <summary>
		/// A reference within the resource that describes the part of the resource that was hit.
		/// </summary>
		public string Reference { get; set; }

		/// <summary>
		/// The position within the resource that the image was hit.
		/// </summary>
		public string ImageHitPosition { get; set; }

		/// <summary>
		/// An image path to show that represents a search result if an image was associated with a hit.
		/// </summary>
		public string ImagePath { get; set; }
	}
}
