/*
 * Adds a GetSortKey extension to CompareInfo whose options argument defaults to None and passes
 * straight through.
 */
namespace System.Globalization
{
	public static class CompareInfoPortableExtensions
	{
		public static SortKey GetSortKey(this CompareInfo compareInfo, string source, CompareOptions options = CompareOptions.None)
		{
			return compareInfo.GetSortKey(source, options);
		}
	}
}
