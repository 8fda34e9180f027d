/*
 * Text alignment sync item content, adding no members to its base.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
	public sealed class TextAlignmentContent : SyncItemContentBase<TextAlignmentContent>
	{
	}
}
