using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public enum ResourceRichTextInterlinearSetting
	{
		/// <summary>
		/// Default is explicitly zero, the value of an uninitialized field.
		/// </summary>
		Default = 0,
		/// <summary>
		/// All interlinear lines as the resource has them (the default).
		/// </summary>
		Full = Default,
		TopLine,
		DisplayedLines,
		AllLines,
		/// <summary>
		/// No interlinear lines.
		/// </summary>
		Hidden,
		/// <summary>
		/// The interlinear lines above the text.
		/// </summary>
		InterlinearTop
	}
}
