/*
 * Lists three library search kinds; Any is 0, so it is the default value.
 */
namespace Sytato.DigitalLibrary.Searching
{
	public enum LibrarySearchKind
	{
		Any,
		None,
		Select
	}
}
