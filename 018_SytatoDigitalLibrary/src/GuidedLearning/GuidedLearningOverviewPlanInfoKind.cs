/*
 * Lists four plan-info kinds; None is 0, so an unset value reads as None.
 */
namespace Sytato.DigitalLibrary.GuidedLearning
{
	public enum GuidedLearningOverviewPlanInfoKind
	{
		None,
		CompletedPlan,
		StartedPlan,
		Template
	}
}
