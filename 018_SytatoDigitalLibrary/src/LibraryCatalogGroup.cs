using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A group of catalog records sharing one value of a record field ("--" when they have none), with the ids of
	/// its records in sort order (<see cref="LibraryCatalog.GetGroupedRecordIds"/>).
	/// </summary>
	public sealed class LibraryCatalogGroup : LibraryCatalogGroupBase
	{
		public LibraryCatalogGroup(ResourceField field, string strGroupValue, IEnumerable<long> seqRecordIds)
			: base(field, LibraryCatalogAdditionalField.None, strGroupValue)
		{
			RecordIds = seqRecordIds.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<long> RecordIds { get; }
	}
}
