using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.LabelEntry;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// An attribute whose values are picked from a list of valid values (see
	/// <see cref="LabelEntryAttribute.CreateListInstance"/>).
	/// </summary>
	public sealed class LabelEntryListInstanceAttribute : LabelEntryAttribute<string>
	{
		public LabelEntryListInstanceAttribute(string name, ReadOnlyCollection<string> stringAttributeValues, bool isRequired, ReadOnlyCollection<string> validValues)
			: base(name, LabelEntryAttributeType.ListInstance, stringAttributeValues, isRequired)
		{
			ValidValues = validValues;
		}

		/// <summary>
		/// The values that may be picked.
		/// </summary>
		public ReadOnlyCollection<string> ValidValues { get; }

		protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(string value)
		{
			return new LabelEntryAttributeStringValue(value);
		}
	}
}
