using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Describes an object that is to be altered by some kind of markup, as well as the
	/// condition under which that markup will be applied.
	/// </summary>
	/// <remarks>This works like CSS style rules except that there's no property/value distinction.</remarks>
	[ObjectiveCVisible]
	public sealed class ResourceMarkupTarget
	{
		/// <summary>
		/// Starts with empty range and property collections, which callers fill in after
		/// construction.
		/// </summary>
		public ResourceMarkupTarget(ResourceTextRange textRange)
		{
			m_textRange = textRange;
			m_markupTextRanges = new Collection<ResourceMarkupTextRange>();
			m_properties = new Dictionary<string, object>();
		}

		/// <summary>
		/// Gets the text range to which the target applies.
		/// </summary>
		/// <value>The text range to which the target applies.</value>
		public ResourceTextRange TextRange => m_textRange;

		/// <summary>
		/// Gets the optional collection of concatenated ranges (see remarks).
		/// </summary>
		/// <value>
		/// The collection of concatenated ranges.
		/// It does not have to consist of overlapping ranges.
		/// </value>
		/// <remarks>
		/// The purpose of this collection is to match a markup condition that includes a list of
		/// ResourcePlaces. The user can then see all of the ranges that contain the matched
		/// ResourcePlaces all in one window. This is useful for something like a concordance.
		/// The client can also use this if the user wants to see all of the comments (for instance),
		/// without having the text that matched the target in the main window.
		/// </remarks>
		public Collection<ResourceMarkupTextRange> MarkupTextRanges => m_markupTextRanges;

		/// <summary>
		/// Gets the target conditions.
		/// </summary>
		/// <value>A dictionary of name-value pairs.</value>
		/// <remarks>
		/// This represents a set of name-value pairs that must be present in the Properties member of a ResourceMarkupResult.
		/// This is basically a set of conditions that can be used to match a wide variety of targets in a very flexible way.
		/// Setting one property value to null will match all records containing a property value with the specified name.
		/// </remarks>
		public Dictionary<string, object> Properties => m_properties;

		private readonly ResourceTextRange m_textRange;
		private readonly Collection<ResourceMarkupTextRange> m_markupTextRanges;
		private readonly Dictionary<string, object> m_properties;
	}
}
