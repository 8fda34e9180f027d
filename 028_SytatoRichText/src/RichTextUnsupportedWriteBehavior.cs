/*
 * Declares three write behaviors; Demote is zero, so it is the enum's default value.
 */
namespace Sytato.RichText
{
	public enum RichTextUnsupportedWriteBehavior
	{
		Demote = 0,
		Throw = 1,
		Write = 2,
	}
}
