using System.Xml;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Sytato.Utility;
using System.Collections.ObjectModel;

namespace Sytato.DataTypes
{
	#region StandardDataTypeFormatRun
	/// <summary>
	/// Xml structure for a format run.
	/// </summary>
	public struct StandardDataTypeFormatRun
	{
		/// <summary>
		/// Gets or sets the text of the run.
		/// </summary>
		/// <value>The text of the run.</value>
		public string Text
		{
			// This is a struct, so a run read from a ReadOnlyCollection is a copy; setting Text or
			// Formatting on it leaves the stored run unchanged.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the formatting of the run.
		/// </summary>
		/// <value>The formatting of the run.</value>
		public StandardDataTypeFormatRunFormatting Formatting
		{
			// A default run has null Text and the zero value of
			// StandardDataTypeFormatRunFormatting.
			get;
			set;
		}
	}
	#endregion StandardDataTypeFormatRun

	#region StandardDataTypeRenderFormat
	/// <summary>
	/// Xml structure which represents the rendering section of a dataTypes file.
	/// </summary>
	public sealed class StandardDataTypeRenderFormat
	{
		/// <summary>
		/// The specified render context.
		/// </summary>
		public string[] Context;

		/// <summary>
		/// The render style.
		/// </summary>
		public DataTypeRenderStyle Style;

		/// <summary>
		/// The render case.
		/// </summary>
		public string[] Case;

		/// <summary>
		/// The format runs to be rendered.
		/// </summary>
		public ReadOnlyCollection<StandardDataTypeFormatRun> Format;
	}
	#endregion StandardDataTypeRenderFormat

	#region StandardDataTypeDetectPattern

	/// <summary>
	/// Xml structure for detection patterns.
	/// </summary>
	public sealed class StandardDataTypeDetectPattern
	{
		/// <summary>
		/// The expression to match against the parsed data to detect a match.
		/// </summary>
		public Regex Expression;

		/// <summary>
		/// An empty collection of StandardDataTypeDetectPattern objects.
		/// </summary>
		public static readonly StandardDataTypeDetectPattern[] EmptyCollection = new StandardDataTypeDetectPattern[0];
	}
	#endregion StandardDataTypeDetectPattern

	#region StandardDataTypeParsePattern
	/// <summary>
	/// Xml structure for parse patterns.
	/// </summary>
	public sealed class StandardDataTypeParsePattern
	{
		/// <summary>
		/// The context that this pattern is valid in.
		/// </summary>
		public string[] Context;

		/// <summary>
		/// The regular expression to apply to the data.
		/// </summary>
		public Regex Expression;
	}
	#endregion StandardDataTypeParsePattern

	#region StandardDataTypeParseScorer
	/// <summary>
	/// Xml structure for to manage scorers for groups.
	/// </summary>
	public sealed class StandardDataTypeParseScorer
	{
		/// <summary>
		/// The name of the group to attach the scorers to.
		/// </summary>
		public string GroupName;

		/// <summary>
		/// The text scorers to attach to the specified group.
		/// </summary>
		public TextScorer[] TextScorers;
	}
	#endregion StandardDataTypeParseScorer

	#region StandardDataTypeTitles
	/// <summary>
	/// Xml structure which represents a titles section in the dataTypes file.
	/// </summary>
	public sealed class StandardDataTypeTitles
	{
		/// <summary>
		/// The titles to use for rendering.
		/// </summary>
		public StandardDataTypeTitle[] Titles;

		/// <summary>
		/// The value these titles apply to.
		/// </summary>
		public string Value;

		/// <summary>
		/// Only use these titles if the data type is one of these types.
		/// </summary>
		public string[] Types;
	}
	#endregion StandardDataTypeTitles

	#region StandardDataTypeTitle
	/// <summary>
	/// Xml structure which represents a title section in the dataTypes file.
	/// </summary>
	public sealed class StandardDataTypeTitle
	{
		/// <summary>
		/// The string to replace.
		/// </summary>
		public string Text;

		/// <summary>
		/// The string to use to search.
		/// </summary>
		public string TextForScoring;

		/// <summary>
		/// The style of the title.
		/// </summary>
		public DataTypeRenderStyle Style;

		/// <summary>
		/// If set to <c>true</c>, caseless match.
		/// </summary>
		public bool IgnoreCase;

		/// <summary>
		/// If set to <c>true</c>, ignore punctuation and whitespace.
		/// </summary>
		public bool IgnorePunctuation;

		/// <summary>
		/// Score for fuzzy searches.
		/// </summary>
		public int Score;
	}
	#endregion StandardDataTypeTitle
}
