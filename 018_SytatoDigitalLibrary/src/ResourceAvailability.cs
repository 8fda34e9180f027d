/*
 * States a resource's availability; the zero default is Unavailable.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public enum ResourceAvailability
	{
		Unavailable,
		CloudResource,
		Available
	}
}
