/*
 * A serializable holder for a single library catalog record id.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Contains a LibraryCatalog record.
	/// </summary>
	[Serializable, ObjectiveCVisible]
	public sealed class LibraryCatalogRecordData
	{
		/// <summary>
		/// This is set only by the constructor.
		/// </summary>
		readonly long m_nRecordId;

		public LibraryCatalogRecordData(long nRecordId)
		{
			m_nRecordId = nRecordId;
		}

		public long RecordId { get { return m_nRecordId; } }
	}
}
