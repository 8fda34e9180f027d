namespace Sytato.DigitalLibrary.PanelFeedback
{
	/// <summary>
	/// The service that collects feedback on panels; 025's IDigitalLibraryServices hands it out (its callers use no member yet).
	/// </summary>
	public sealed class PanelFeedbackManager
	{
	}
}
