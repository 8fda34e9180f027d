/*
 * Tells the caller whether a token is kept or removed once its attributes are processed.
 */
namespace Sytato.SearchEngine.Parser
{
	internal enum ProcessAttributesResult
	{
		KeepToken,
		RemoveToken,
	}
}
