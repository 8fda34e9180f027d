/*
 * Exposes a read-only object Value together with a SaveToString text form.
 */
namespace Sytato.DigitalLibrary.LabelEntry
{
	public interface ILabelEntryAttributeValue
	{
		string SaveToString();
		object Value { get;  }
	}
}
