/*
 * Lists four query range types, from the entire library down to a resource list.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	[ObjectiveCVisible]
	public enum QueryRangeType
	{
		EntireLibrary,
		AllBibles,
		SingleResource,
		ResourceList
	}
}
