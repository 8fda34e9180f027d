/*
 * Direction for moving through text; the zero default is Forward.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public enum TextDirection
	{
		Forward,
		Backward,
	}
}
