using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// A column in a Library Catalog view.
	/// </summary>
	[ObjectiveCVisible]
	public struct LibraryCatalogViewColumn
	{
		/// <summary>
		/// Shared default columns: title, author, publication date and two word counts, all sized
		/// automatically.
		/// </summary>
		public static readonly ReadOnlyCollection<LibraryCatalogViewColumn> DefaultColumns = ListUtility.CreateReadOnlyCollection(
			new LibraryCatalogViewColumn[]
			{
				new LibraryCatalogViewColumn(LibraryCatalogColumnHeader.Create(ResourceField.SysTitle), null),
				new LibraryCatalogViewColumn(LibraryCatalogColumnHeader.Create(ResourceField.AuthorName), null),
				new LibraryCatalogViewColumn(LibraryCatalogColumnHeader.Create(ResourceField.OriginalPublicationDate), null),
				new LibraryCatalogViewColumn(LibraryCatalogColumnHeader.Create(ResourceField.StrongsSearchedMobyWordsCount), null),
				new LibraryCatalogViewColumn(LibraryCatalogColumnHeader.Create(ResourceField.DistinctStrongsSearchedMobyWordsCount), null),
			});

		readonly LibraryCatalogColumnHeader m_columnHeader;
		/// <summary>
		/// Null width means the width is calculated automatically.
		/// </summary>
		readonly double? m_fWidth;

		/// <summary>
		/// Constructs a column with the specified field, sized automatically.
		/// </summary>
		public LibraryCatalogViewColumn(LibraryCatalogColumnHeader columnHeader)
			: this(columnHeader, null)
		{
		}

		/// <summary>
		/// Constructs a column with the specified field and the width null to indicate that the width
		/// should be calculated automatically.
		/// </summary>
		public LibraryCatalogViewColumn(LibraryCatalogColumnHeader columnHeader, double? fWidth)
		{
			m_columnHeader = columnHeader;
			m_fWidth = fWidth;
		}

		/// <summary>
		/// Gets the field of the column.
		/// </summary>
		public LibraryCatalogColumnHeader ColumnHeader
		{
			get { return m_columnHeader; }
		}

		/// <summary>
		/// Gets the width of the column. <c>null</c> indicates that the width should be calculated automatically.
		/// </summary>
		public double? Width
		{
			get { return m_fWidth; }
		}
	}
}
