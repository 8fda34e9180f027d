/*
 * Lists two format inheritance modes; Normal is 0, so it is the default value.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public enum TextInsertResourceMarkupFormatInheritance
	{
		Normal,
		ResourceDefault
	}
}
