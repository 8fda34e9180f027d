namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// An article preview in the results of a collapsable resource search.
	/// </summary>
	public interface ICollapsableArticlePreviewSearchResult
	{
		string ResourceId { get; }

		int ArticleIndex { get; }

		int HitCount { get; }
	}
}
