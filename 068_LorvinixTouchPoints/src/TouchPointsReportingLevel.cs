/*
 * Selects whether uploads run and whether events are marked anonymous.
 */
namespace Lorvinix.TouchPoints
{
	public enum TouchPointsReportingLevel
	{
		All,
		AllAnonymous,
		None,
	}
}
