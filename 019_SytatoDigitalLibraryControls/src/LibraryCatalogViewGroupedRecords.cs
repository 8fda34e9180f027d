using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// The records of one group of the library catalog view: the field grouped by (a record field or an
	/// additional field), the group's value and the ids of its records in order.
	/// </summary>
	public sealed class LibraryCatalogViewGroupedRecords
	{
		public LibraryCatalogViewGroupedRecords(ResourceField? groupedResourceField, LibraryCatalogAdditionalField? groupedAdditionalField,
			string strGroupValue, IEnumerable<long> seqRecordIds)
		{
			GroupedResourceField = groupedResourceField;
			GroupedAdditionalField = groupedAdditionalField;
			GroupValue = strGroupValue;
			RecordsIds = seqRecordIds.ToList().AsReadOnly();
		}

		/// <summary>
		/// The view's group of a catalog group (grouped by a record field).
		/// </summary>
		public static LibraryCatalogViewGroupedRecords FromLibraryCatalogGroup(LibraryCatalogGroup group)
		{
			return new LibraryCatalogViewGroupedRecords(group.Field, null, group.DisplayName, group.RecordIds);
		}

		public ResourceField? GroupedResourceField { get; private set; }

		public LibraryCatalogAdditionalField? GroupedAdditionalField { get; private set; }

		public string GroupValue { get; private set; }

		public ReadOnlyCollection<long> RecordsIds { get; private set; }
	}
}
