/*
 * Lists the four outcomes of one review, which MemorizeItem turns into box changes.
 */
namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public enum MemorizationResult
	{
		Correct,
		Incorrect,
		Skipped,
		AlreadyMemorized
	}
}
