/*
 * Lists six plan entry kinds; None is 0, so it is the default value.
 */
namespace Sytato.DigitalLibrary.GuidedLearning
{
	public enum GuidedLearningPlanEntryKind
	{
		None,
		Start,
		Heading,
		Screen,
		SessionEnd,
		End
	}
}
