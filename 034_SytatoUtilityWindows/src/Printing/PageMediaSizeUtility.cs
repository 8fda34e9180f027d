/*
 * Gets localized names for page media sizes and tests two sizes for equality: by name when known,
 * by width and height when both are Unknown.
 */
using System.Printing;

namespace Sytato.Utility.Windows.Printing
{
	public static class PageMediaSizeUtility
	{
		public static string GetDisplayName(PageMediaSizeName name)
		{
			// The resource key is "PageMediaSizeName_" followed by the enum member name.
			return OurResources.ResourceManager.GetString("PageMediaSizeName_" + name.ToString());
		}

		/// <summary>
		/// Checks if <paramref name="left"/> and <paramref name="right"/> are the same size.
		/// </summary>
		public static bool SizeIsEqual(PageMediaSize left, PageMediaSize right)
		{
			// Two nulls compare equal; a single null compares unequal.
			if (left == null || right == null)
				return left == right;

			if (left.PageMediaSizeName == PageMediaSizeName.Unknown &&
				right.PageMediaSizeName == PageMediaSizeName.Unknown)
			{
				return left.Width == right.Width && left.Height == right.Height;
			}

			// A named size never matches an Unknown one, whatever their dimensions.
			return left.PageMediaSizeName == right.PageMediaSizeName;
		}
	}
}
