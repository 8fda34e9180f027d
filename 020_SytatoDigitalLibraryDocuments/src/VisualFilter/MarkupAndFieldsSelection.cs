using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Searching;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.VisualFilter
{
	/// <summary>
	/// The visual markup styles (by name) and the fields a visual filter is limited to.
	/// </summary>
	public sealed class MarkupAndFieldsSelection
	{
		public MarkupAndFieldsSelection(IEnumerable<string> styleNames, IEnumerable<NamedField> fields)
		{
			StyleNames = styleNames.ToReadOnlyCollection();
			Fields = fields.ToReadOnlyCollection();
		}

		public ReadOnlyCollection<string> StyleNames { get; }

		public ReadOnlyCollection<NamedField> Fields { get; }
	}
}
