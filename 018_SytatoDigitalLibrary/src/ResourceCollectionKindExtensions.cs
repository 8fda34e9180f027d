/*
 * Maps a resource collection kind to the localized field name used when searching.
 */
using System;

namespace Sytato.DigitalLibrary
{
	public static class ResourceCollectionKindExtensions
	{
		public static string ToSearchFieldName(this ResourceCollectionKind kind)
		{
			switch (kind)
			{
				case ResourceCollectionKind.Rating:
					return OurResources.RatingFieldName;

				case ResourceCollectionKind.Series:
					return OurResources.SeriesFieldName;

				case ResourceCollectionKind.Tag:
					return OurResources.TagFieldName;

				// Every other kind, including numeric values outside the enum, throws an
				// ArgumentException that names the kind.
				default:
					throw new ArgumentException(Utility.StringUtility.FormatInvariant("Conversion to search field is not supported for ResourceKind '{0}'.", kind), "kind");
			}
		}
	}
}
