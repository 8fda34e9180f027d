/*
 * Exposes a text segment index manager from any object that implements it.
 */
namespace Sytato.SearchEngine.Resource
{
	public interface IHasTextSegmentIndexManager
	{
		TextSegmentIndexManager TextSegmentIndexManager { get; }
	}
}
