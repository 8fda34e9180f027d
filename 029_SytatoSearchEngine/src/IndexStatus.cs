/*
 * Reports whether an index was not found, is locked, or is in its normal state.
 */
namespace Sytato.SearchEngine
{
	public enum IndexStatus
	{
		NotFound = 0,
		Locked,
		Normal
	}
}
