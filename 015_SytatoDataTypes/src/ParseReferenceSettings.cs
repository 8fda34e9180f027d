namespace Sytato.DataTypes
{
	/// <summary>
	/// Settings for reference parsing and rendering.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	public class ParseReferenceSettings
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ParseReferenceSettings()
		{
		}

		/// <summary>
		/// Any settings that the specified handler may care about. Used by subtextual type
		/// handlers to provide context to the type handler providing the core implementation.
		/// </summary>
		public object Context
		{
			// Context is null unless a caller assigns it.
			get { return m_context; }
			set { m_context = value; }
		}

		/// <summary>
		/// When strict only the specific format should be parsed. When flexible, formats with
		/// different separators are allowed (e.g. Jeremiah 1:1 instead of Jeremiah 1.1).
		/// When unspecified, the default set by the application should be used.
		/// </summary>
		public bool? IsFlexible { get; set; }

		/// <summary>
		/// Strict reference parsing.
		/// </summary>
		public static readonly ParseReferenceSettings None = new ParseReferenceSettings();

		/// <summary>
		/// Flexible reference parsing.
		/// </summary>
		public static readonly ParseReferenceSettings Flexible = new ParseReferenceSettings { IsFlexible = true };

		/// <summary>
		/// Backing field for Context.
		/// </summary>
		private object m_context;
	}
}
