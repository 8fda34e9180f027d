using System.Collections.Generic;
using Sytato.DigitalLibrary.LabelEntry;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A label entry attribute value that holds a list of strings.
	/// </summary>
	/// <threadsafety static="true" instance="true" />
	public class LabelEntryAttributeListValue : LabelEntryAttributeValue<IEnumerable<string>>
	{
		/// <summary>
		/// The sequence is kept as given. If it is lazy or the caller changes it, the saved string
		/// follows those changes.
		/// </summary>
		public LabelEntryAttributeListValue(IEnumerable<string> value)
			: base(value)
		{ }

		/// <summary>
		/// Serializes an IEnumerable{string} as a semicolon-delimited string.
		/// </summary>
		public override string SaveToString()
		{
			// Items are joined with ";" and nothing is escaped. An item that contains a semicolon
			// cannot be told apart once saved: ["a;b"] and ["a","b"] both give "a;b".
			return StringUtility.Join(Value, ";");
		}
	}
}
