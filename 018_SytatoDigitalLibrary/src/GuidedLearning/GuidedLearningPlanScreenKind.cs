/*
 * Lists seven screen kinds; None is 0 and the default, and it is a separate value from Unknown.
 */
namespace Sytato.DigitalLibrary.GuidedLearning
{
	public enum GuidedLearningPlanScreenKind
	{
		None,
		Command,
		Reference,
		TextRange,
		Unknown,
		Video,
		Web
	}
}
