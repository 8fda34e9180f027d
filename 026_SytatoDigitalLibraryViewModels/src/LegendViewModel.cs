using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// A view model for data that appears in a legend.
	/// </summary>
	/// <remarks>
	/// For this version, the 'legend' contains only plain text for cells,
	/// with alignment options for headings and each column.
	/// </remarks>
	[ObjectiveCVisible]
	public sealed class LegendViewModel
	{
		readonly ReadOnlyCollection<LegendColumnDefinition> m_collColumnDefinitions;
		readonly ReadOnlyCollection<LegendRow> m_collRows;

		public LegendViewModel(IList<LegendColumnDefinition> listColumnDefinitions, IList<LegendRow> listRows)
		{
			if (listColumnDefinitions == null) throw new ArgumentNullException("listColumnDefinitions");
			if (listRows == null) throw new ArgumentNullException("listRows");

			// Every row must have exactly one cell per column, or construction fails.
			foreach (LegendRow row in listRows)
				if (row.Count != listColumnDefinitions.Count) throw new ArgumentException("Each row should have exactly as many cells as there are columns.");

			// Both collections are wrapped read-only over the caller's lists, so later changes to
			// those lists still show through.
			m_collRows = listRows.AsReadOnly();
			m_collColumnDefinitions = listColumnDefinitions.AsReadOnly();
		}

		public ReadOnlyCollection<LegendColumnDefinition> ColumnDefinitions
		{
			get { return m_collColumnDefinitions; }
		}

		public ReadOnlyCollection<LegendRow> Rows
		{
			get { return m_collRows; }
		}
	}
}
