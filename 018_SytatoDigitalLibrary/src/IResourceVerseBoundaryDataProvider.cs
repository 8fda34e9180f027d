using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Gives the verse ranges of an article (see <see cref="ResourceVerseBoundaryDataProvider"/>).
	/// </summary>
	public interface IResourceVerseBoundaryDataProvider
	{
		ReadOnlyCollection<ResourceVerseBoundaryData> GetVerseBoundaryData(int nArticle);
	}

	/// <summary>
	/// A verse's characters within an article, from Start to End inclusive.
	/// </summary>
	public sealed class ResourceVerseBoundaryData
	{
		public int Start { get; set; }

		public int End { get; set; }
	}

	/// <summary>
	/// A resource whose display articles can be listed by number.
	/// </summary>
	public interface ICanEnumerateAllArticles
	{
		ResourceDisplayArticle GetArticle(int nArticle);
	}

	/// <summary>
	/// Handed by the application to a resource display, which passes it on to its display elements
	/// (the column layout of the display).
	/// </summary>
	public interface IResourceDisplayColumnLayoutEvaluator
	{
	}

	/// <summary>
	/// Handed by the application to a resource display, which passes it on to its display elements
	/// (whether linked resources are available).
	/// </summary>
	public interface IResourceAvailabilityEvaluator
	{
	}

	/// <summary>
	/// Handed by the application to a resource display, which passes it on to its display elements
	/// (whether expandable parts start expanded).
	/// </summary>
	public interface IResourceExpandedToggleEvaluator
	{
	}
}
