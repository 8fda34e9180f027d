/*
 * Catalog group for a single reading progress status; the base receives the reading-status field
 * and the status's display text.
 */
namespace Sytato.DigitalLibrary
{
	public sealed class ReadingStatusLibraryCatalogGroup : LibraryCatalogGroupBase
	{
		public ReadingStatusLibraryCatalogGroup(ReadingProgressStatus status)
			: base(null, LibraryCatalogAdditionalField.ReadingStatus, status.GetDisplayText())
		{
			m_status = status;
		}

		public ReadingProgressStatus Status => m_status;

		private readonly ReadingProgressStatus m_status;
	}
}
