using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Selects which populations of data types will be looked at in the process of analyzing a string to see
	/// if it is a valid reference.
	/// </summary>
	[ObjectiveCVisible]
	public class ParseReferenceSettings
	{
		/// <summary>
		/// Gets or sets whether parsing is flexible.
		/// </summary>
		public bool? IsFlexible { get; set; }

		/// <summary>
		/// Provides a context object for context parsing.
		/// </summary>
		public object Context { get; set; }

		/// <summary>
		/// Settings with no options set.
		/// </summary>
		public static readonly ParseReferenceSettings None = new ParseReferenceSettings();

		/// <summary>
		/// Settings with flexible parsing enabled.
		/// </summary>
		public static readonly ParseReferenceSettings Flexible = new ParseReferenceSettings() { IsFlexible = true };
	}
}
