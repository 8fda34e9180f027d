namespace Sytato.RichText
{
	/// <summary>
	/// What a reader does on unsupported content; zero value throws.
	/// </summary>
	public enum RichTextUnsupportedReadBehavior
	{
		Throw = 0,
		Skip = 1,
	}
}
