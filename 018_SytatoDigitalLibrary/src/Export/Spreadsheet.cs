using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Export
{
	/// <summary>
	/// Immutable header row plus data rows. The rows are copied at construction, so the source
	/// sequence is enumerated once and later changes to it do not show.
	/// </summary>
	public sealed class Spreadsheet
	{
		private readonly ReadOnlyCollection<SpreadsheetRow> m_listRows;
		private readonly SpreadsheetRow m_rowHeader;

		/// <summary>
		/// Initializes a new instance of the <see cref="Spreadsheet"/> class.
		/// </summary>
		/// <param name="rowHeader">The string that becomes the header.</param>
		/// <param name="seqRows">The rows.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="rowHeader"/> is null.</exception>
		/// <exception cref="ArgumentNullException">if <paramref name="seqRows"/> is null.</exception>
		public Spreadsheet(SpreadsheetRow rowHeader, IEnumerable<SpreadsheetRow> seqRows)
		{
			if (rowHeader == null)
				throw new ArgumentNullException("rowHeader");

			if (seqRows == null)
				throw new ArgumentNullException("seqRows");

			m_rowHeader = rowHeader;
			// An empty sequence is allowed and gives a spreadsheet with only the header. Nothing
			// checks that rows have as many cells as the header.
			m_listRows = seqRows.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the rows.
		/// </summary>
		/// <value>The rows.</value>
		public ReadOnlyCollection<SpreadsheetRow> Rows
		{
			get { return m_listRows; }
		}

		/// <summary>
		/// Gets the row header.
		/// </summary>
		/// <value>The string that is used as the first row.</value>
		public SpreadsheetRow Header
		{
			get { return m_rowHeader; }
		}
	}
}
