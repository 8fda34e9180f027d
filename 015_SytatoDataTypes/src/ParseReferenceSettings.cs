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
			// Nothing in this class ever assigns the field, so Context is null for every instance
			// built here.
			get { return m_context; }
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
		/// A readonly field can be set only by this class's own constructor, and that constructor
		/// leaves it unset.
		/// </summary>
		private readonly object m_context;
	}
}
