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
		/// <summary>
		/// The name the notes' excerpts use for <see cref="Full"/> (both the text and its interlinear lines).
		/// </summary>
		Both = Full,
		TopLine,
		DisplayedLines,
		AllLines,
		/// <summary>
		/// Only the surface text, without the interlinear lines under it (what the reverse interlinear's word counts and
		/// the surface-text settings read): the top line.
		/// </summary>
		RemoveInterlinear = TopLine,
		HideInterlinear = TopLine,
		/// <summary>
		/// The names 025's previews give the same setting: the interlinear lines hidden, only the top line.
		/// </summary>
		Hidden = TopLine,
		InterlinearTop = TopLine,
		/// <summary>
		/// The handouts' name: the interlinear lines ignored, only the surface text (the top line).
		/// </summary>
		Ignore = TopLine
	}
}
