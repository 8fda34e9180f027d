/*
 * Chooses whether an index is opened for reading only, created new, or merged into.
 */
namespace Sytato.SearchEngine
{
	public enum IndexMode
	{
		ReadOnly = 0,
		Create,
		Merge
	}
}
