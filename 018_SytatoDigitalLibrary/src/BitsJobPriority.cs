/*
 * Job priority levels, Foreground 0 through Low 3, as fixed integers.
 */
namespace Sytato.DigitalLibrary
{
	enum BitsJobPriority
	{
		Foreground = 0,
		High = 1,
		Normal = 2,
		Low = 3,
	}
}
