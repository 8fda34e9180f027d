using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// This ViewModel provides state related to the root word family table
	/// The table is the UI for the Root Section (as of 4/9/2013)
	/// </summary>
	[ObjectiveCVisible]
	public class RootWordFamilyTable : NotifyPropertyChangedBase
	{
		public static readonly string ShowMoreLinkProperty = ExpressionUtility.GetPropertyName<RootWordFamilyTable, bool>( x => x.ShowMoreLink );
		public static readonly string TableEntriesProperty = ExpressionUtility.GetPropertyName<RootWordFamilyTable, ReadOnlyCollection<RootSectionRowEntryModel>>( x => x.TableEntries );

		/// <summary>
		/// With 11 as the limit, a root plus 11 derivatives (12 entries) gets the link and shows 11
		/// rows, while 11 entries in total are shown in full with no link.
		/// </summary>
		private const int c_minEntriesToShow = 11;

		private bool m_showMoreLink;
		private readonly ReadOnlyCollection<RootSectionRowEntryModel> m_tableEntries;

		public RootWordFamilyTable( RootSectionRowEntryModel root, IEnumerable<RootSectionRowEntryModel> derivatives )
		{
			// The root always comes first, so the collapsed view always includes it.
			var entries = new List<RootSectionRowEntryModel> { root };
			entries.AddRange( derivatives );
			m_tableEntries = entries.ToReadOnlyCollection();
			// The link is shown only when at least one entry would be hidden.
			m_showMoreLink = m_tableEntries.CountIsAtLeast( c_minEntriesToShow + 1 );
		}

		/// <summary>
		/// This is the minimum number of entries the table shows
		/// If there are more entries than this, we show a link to expand the table
		/// </summary>
		public int MinEntriesToShow
		{
			get { return c_minEntriesToShow; }
		}

		/// <summary>
		/// Bool value whether to show a link to expand the table
		/// </summary>
		public bool ShowMoreLink
		{
			get { return m_showMoreLink; }
		}

		/// <summary>
		/// Collection of RootSectionRowEntryModel entries to be shown to the user in the root word family table
		/// </summary>
		public ReadOnlyCollection<RootSectionRowEntryModel> TableEntries
		{
			get
			{
				// This builds a new truncated collection on each get, so the collapsed list is
				// never cached.
				return m_showMoreLink
					       ? m_tableEntries.Take( c_minEntriesToShow ).ToReadOnlyCollection()
					       : m_tableEntries;
			}
		}

		/// <summary>
		/// Manage the ViewModel's state by showing more entries in the table and not the link
		/// </summary>
		public void ShowAllEntries()
		{
			// Both properties change together, so listeners are notified once for each, after the
			// flag flips. The table cannot collapse again after this.
			using( ScopedPropertyChange( TableEntriesProperty, ShowMoreLinkProperty ) )
				m_showMoreLink = false;
		}
	}
}
