/*
 * Lists two markup styles, Normal (0, the default) and Bubble.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public enum TextInsertResourceMarkupStyle
	{
		Normal,
		Bubble
	}
}
