/*
 * Holds a string value paired with an integer count, as returned by
 * InterlinearDocument.GetCountedValues.
 */
namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	public sealed class InterlinearCountedValue
	{
		private readonly string m_value;
		private readonly int m_count;

		public InterlinearCountedValue(string value, int count)
		{
			m_value = value;
			m_count = count;
		}

		public string Value { get { return m_value; } }

		public int Count { get { return m_count; } }
	}
}
