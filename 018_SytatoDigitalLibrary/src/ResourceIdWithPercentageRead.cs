/*
 * Immutable pair of a resource id and how much of it has been read, held as a double.
 */
namespace Sytato.DigitalLibrary
{
	public sealed class ResourceIdWithPercentageRead
	{
		private readonly string m_resourceId;
		private readonly double m_percentageRead;

		public ResourceIdWithPercentageRead(string resourceId, double percentageRead)
		{
			m_resourceId = resourceId;
			m_percentageRead = percentageRead;
		}

		public double PercentageRead => m_percentageRead;
        public string ResourceId => m_resourceId;
    }
}
