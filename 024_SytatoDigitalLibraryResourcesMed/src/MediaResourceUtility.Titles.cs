using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.Media
{
	public static partial class MediaResourceUtility
	{
		/// <summary>
		/// Gets the best title for a media reference: the metadata's title in the language nearest the current culture, or
		/// else the title of the display article holding the reference in its resource (opened only then); null when neither
		/// is had.
		/// </summary>
		public static ReadOnlyCollection<RichTextElement> GetBestTitle(Func<Resource> fnGetResource, ResourceMediaReference reference, MediaMetadata metadata)
		{
			if (metadata != null && metadata.Titles != null && metadata.Titles.Count != 0)
				return GetBestMatchingForCurrentLanguage(metadata.Titles).ToList().AsReadOnly();

			Resource resource = reference == null ? null : fnGetResource();
			ResourceTextRange range = resource == null ? null : resource.CreateTextRangeFromIndexedOffset(reference.Offset, reference.Length);
			return range == null ? null : range.Position.DisplayArticle.RichTextTitle;
		}
	}
}
