/*
 * Lists four schedule kinds; None is 0, so it is the default value.
 */
namespace Sytato.DigitalLibrary.GuidedLearning
{
	public enum GuidedLearningPlanScheduleSettingsKind
	{
		None,
		OwnPace,
		Daily,
		Weekly
	}
}
