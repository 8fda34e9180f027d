namespace Sytato.RichText
{
	/// <summary>
	/// What a reader does on unsupported content; zero value throws.
	/// </summary>
	public enum RichTextUnsupportedReadBehavior
	{
		Throw = 0,
		Skip = 1,
		/// <summary>Same as Skip: the unsupported content is logged as a warning.</summary>
		ConvertToWarning = Skip,
	}
}
