using System.Collections.ObjectModel;
using Torbevex.GuidedLearningApi.v1;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// A started plan as the home page shows it: its title and kind, whether it is complete, and if not, the next
	/// screen and the completed screens.
	/// </summary>
	public sealed class HomePageCourseCardInfo
	{
		/// <summary>
		/// The plan's id.
		/// </summary>
		public string Id { get; set; }

		public GuidedLearningTemplateKind? Kind { get; set; }

		public string Title { get; set; }

		public bool IsComplete { get; set; }

		/// <summary>
		/// The first incomplete, loadable screen; null for a complete plan.
		/// </summary>
		public GuidedLearningPlanScreenInfo NextScreen { get; set; }

		/// <summary>
		/// Whether each screen is completed, by screen index; null for a complete plan.
		/// </summary>
		public ReadOnlyCollection<bool> CompletedScreens { get; set; }
	}
}
