using Sytato.Utility;

namespace Sytato.DigitalLibrary.PanelFeedback
{
	/// <summary>
	/// The service behind the panels' feedback, one of the digital-library services of a user (nothing in the tree asks
	/// it for more than being created and disposed).
	/// </summary>
	public sealed class PanelFeedbackManager : DisposableService
	{
	}
}
