/*
 * Shows a library catalog's records in either a tile list or a details grid, and rebuilds that
 * list whenever the catalog, device manager, filter, exclusions, sort or view mode changes. The
 * sort array, the grouping flag, the filter list and the excluded ids are shared state.
 * RefreshRecordsWork snapshots them on the UI thread, builds a loader function on the thread pool,
 * then fills the item collection back on the UI thread and restores selection, scroll position,
 * focus and the record count. Selection flows both ways: list selection writes SelectedRecordId(s)
 * through UpdateSelectedRecords, while setting SelectedRecordId from outside is coerced into a
 * list selection. Scoped flags keep these paths, and the two-way sync between Columns and the
 * grid's columns, from feeding back into each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using OurResources = Sytato.DigitalLibrary.ViewModels.OurResources;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Interaction logic for LibraryCatalogView.xaml
	/// </summary>
	public partial class LibraryCatalogView : UserControl
	{
		#region Dependency Properties

		/// <summary>
		/// When a menu is assigned, ItemContextMenuChanged makes this view its DataContext, so menu
		/// bindings resolve against the view.
		/// </summary>
		public static readonly DependencyProperty ItemContextMenuProperty =
			DependencyPropertyUtility.Register("ItemContextMenu", (ContextMenu)null,
				(LibraryCatalogView instance) => instance.ItemContextMenuChanged);

		/// <summary>
		/// Defaults to Tile and binds two-way by default. Each change goes through ModeChanged to
		/// SetViewMode, which swaps the visible list box and may re-sort.
		/// </summary>
		public static readonly DependencyProperty ModeProperty =
			DependencyPropertyUtility.Register("Mode", LibraryCatalogViewMode.Tile, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				(LibraryCatalogView view) => view.ModeChanged);

		public static readonly DependencyProperty IsSingleResourceSelectorProperty =
			DependencyPropertyUtility<LibraryCatalogView>.Register(view => view.IsSingleResourceSelector, false);

		public static readonly DependencyProperty KeepScrollPositionProperty =
			DependencyPropertyUtility<LibraryCatalogView>.Register(x => x.KeepScrollPosition, false);

		/// <summary>
		/// A new catalog re-runs SelectedRecordId coercion and refreshes the list, keeping the
		/// previous selection where those records still exist.
		/// </summary>
		public static readonly DependencyProperty CatalogProperty =
			DependencyPropertyUtility.Register("Catalog", (LibraryCatalog)null,
				(LibraryCatalogView view) => view.CatalogChanged);

		public static readonly DependencyProperty DeviceResourceManagerProperty =
			DependencyPropertyUtility.Register("DeviceResourceManager", (DeviceResourceManager)null,
				(LibraryCatalogView view) => view.DeviceResourceManagerChanged);

		/// <summary>
		/// Values set from outside pass through CoerceSelectedRecordId, which moves the list
		/// selection to match and may reject the value.
		/// </summary>
		public static readonly DependencyProperty SelectedRecordIdProperty =
			DependencyPropertyUtility.Register<long?, LibraryCatalogView>("SelectedRecordId", null,
				(LibraryCatalogView view) => view.CoerceSelectedRecordId);

		/// <summary>
		/// Written by UpdateSelectedRecords as a read-only list of distinct ids. It is read to
		/// restore selection after a refresh and is passed to OpenRecordsCommand.
		/// </summary>
		public static readonly DependencyProperty SelectedRecordIdsProperty =
			DependencyPropertyUtility.Register<IList<long>, LibraryCatalogView>("SelectedRecordIds", null);

		/// <summary>
		/// Set only at the end of RefreshRecordsWork, from the distinct record ids in the item
		/// collection.
		/// </summary>
		private static readonly DependencyPropertyKey DisplayedResourceCountPropertyKey =
			DependencyPropertyUtility<LibraryCatalogView>.RegisterReadOnly(v => v.DisplayedResourceCount, 0);

		public static readonly DependencyProperty DisplayedResourceCountProperty = DisplayedResourceCountPropertyKey.DependencyProperty;

		/// <summary>
		/// Changes are handled by FilterItemsSourceChanged. The list order defines each record's
		/// rank, starting at 1.
		/// </summary>
		public static readonly DependencyProperty FilterItemsSourceProperty =
			DependencyPropertyUtility.Register<IEnumerable<ResourceInfo>, LibraryCatalogView>("FilterItemsSource", null,
				(LibraryCatalogView view) => view.FilterItemsSourceChanged);

		public static readonly DependencyProperty ExcludedItemsProperty =
			DependencyPropertyUtility.Register<ReadOnlyCollection<long>, LibraryCatalogView>("ExcludedItems", null,
				(LibraryCatalogView view) => view.ExcludedItemsChanged);

		public static readonly DependencyProperty HideRankColumnProperty =
			DependencyPropertyUtility.Register<bool, LibraryCatalogView>("HideRankColumn", false);

		/// <summary>
		/// While true, an Open request is stored in m_bDeferredOpen and carried out when the next
		/// refresh completes.
		/// </summary>
		public static readonly DependencyProperty IsPreparingToFilterProperty =
			DependencyPropertyUtility<LibraryCatalogView>.Register(v => v.IsPreparingToFilter, false);


		/// <summary>
		/// Coerced to the default column set when null. The constructor invalidates this property
		/// so the coercion runs before any column code reads it.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty =
			DependencyPropertyUtility.Register("Columns", (ObservableCollection<LibraryCatalogViewColumn>)null,
				(LibraryCatalogView view) => view.ColumnsChanged, (LibraryCatalogView view) => view.CoerceColumns);

		/// <summary>
		/// Flipped by m_sbIsWorking's callback while a refresh is running its thread-pool section.
		/// </summary>
		private static readonly DependencyPropertyKey IsWorkingPropertyKey =
			DependencyPropertyUtility.RegisterReadOnly<bool, LibraryCatalogView>("IsWorking", false);

		public static readonly DependencyProperty IsWorkingProperty = IsWorkingPropertyKey.DependencyProperty;


		#endregion


		#region Events

		/// <summary>
		/// Bubbles up from this view. It carries a record id when a record tooltip opens and has no
		/// id when the mouse leaves the list.
		/// </summary>
		public static readonly RoutedEvent RecordHoverEvent =
			RoutedEventUtility.RegisterRoutedEvent<RecordHoverEventArgs, LibraryCatalogView>("RecordHover", RoutingStrategy.Bubble);

		#endregion

		#region Converters

		public static readonly IValueConverter RecordHoverEventArgsConverter =
			TypedValueConverter.Create<RecordHoverEventArgs, RecordHoverEventArgs>((RecordHoverEventArgs args) => args);

		/// <summary>
		/// Turns Down, Up and Return from an associated text box into Next, Previous and Open
		/// requests. Each of those keys is marked handled so the text box does not act on it, and
		/// any other key maps to None.
		/// </summary>
		public static readonly IValueConverter AssociatedTextBoxKeyEventArgsConverter =
			TypedValueConverter.Create<KeyEventArgs, LibraryCatalogViewRecordSelectionRequest>((KeyEventArgs args) =>
			{
				LibraryCatalogViewRecordSelectionRequest request = LibraryCatalogViewRecordSelectionRequest.None;

				switch (args.Key)
				{
					case Key.Down:
						request = LibraryCatalogViewRecordSelectionRequest.Next;
						args.Handled = true;
						break;
					case Key.Up:
						request = LibraryCatalogViewRecordSelectionRequest.Previous;
						args.Handled = true;
						break;
					case Key.Return:
						request = LibraryCatalogViewRecordSelectionRequest.Open;
						args.Handled = true;
						break;
				}

				return request;
			});

		/// <summary>
		/// Tries the localized field-name key first, then the header key, then the raw enum name.
		/// For a Title header it looks up "LibraryCatalogFieldNameTitle", then
		/// "LibraryCatalogHeaderTitle", and finally returns "Title".
		/// </summary>
		public static readonly IValueConverter ResourceFieldNameConverter =
			TypedValueConverter.Create((LibraryCatalogColumnHeader columnHeader) =>
			{
				string strKeyRoot = columnHeader.ResourceField != null
					? columnHeader.ResourceField.ToString()
					: columnHeader.AdditionalField.ToString();

				return OurResources.ResourceManager.GetString("LibraryCatalogFieldName" + strKeyRoot) ??
					   OurResources.ResourceManager.GetString("LibraryCatalogHeader" + strKeyRoot) ??
					   strKeyRoot;
			});

		/// <summary>
		/// The labels for each age bucket that LastUpdatedDateConverter passes to the friendly date
		/// renderer.
		/// </summary>
		private static readonly FriendlyDateFormat s_lastUpdatedFriendlyDateFormat =
			new FriendlyDateFormat(OurResources.LibraryCatalogFriendlyDateToday, OurResources.LibraryCatalogFriendlyDateThisWeek,
				OurResources.LibraryCatalogFriendlyDateYesterday, OurResources.LibraryCatalogFriendlyDateThisWeek,
				OurResources.LibraryCatalogFriendlyDateThisYear, OurResources.LibraryCatalogFriendlyDateOld);

		/// <summary>
		/// A null date gives an empty string. Otherwise the offset's DateTime part is compared with
		/// today and rendered in the current format culture.
		/// </summary>
		public static readonly IValueConverter LastUpdatedDateConverter =
			TypedValueConverter.Create((DateTimeOffset? dtUpdated) =>
			{
				if (dtUpdated.HasValue)
				{
					return DateTimeUtility.RenderFriendlyText(dtUpdated.Value.DateTime, false, DateTime.Today,
						Culture.Current.FormatCultureInfo, s_lastUpdatedFriendlyDateFormat);
				}

				return "";
			});

		/// <summary>
		/// Uses only the header resource key, then falls back to the raw enum name.
		/// </summary>
		public static readonly IValueConverter ResourceFieldHeaderConverter =
			TypedValueConverter.Create((LibraryCatalogColumnHeader columnHeader) =>
			{
				string name = columnHeader.ResourceField != null
							   ? columnHeader.ResourceField.ToString()
							   : columnHeader.AdditionalField.ToString();
				return OurResources.ResourceManager.GetString("LibraryCatalogHeader" + name) ?? name;
			});

		public static readonly IValueConverter LanguageNameStringConverter =
			TypedValueConverter.Create<string, string>((language) => GetCurrentCultureLanguageTitle(language));

		/// <summary>
		/// Localizes each language name and joins the titles with "; ".
		/// </summary>
		public static readonly IValueConverter LanguageNameCollectionConverter =
			TypedValueConverter.Create<IEnumerable<LanguageName>, string>(languages =>
				StringUtility.Join(languages.Select(
					lang => Culture.Current.GetLanguageTitle(lang)),
					"; "));

		public static readonly IValueConverter ResourceTypeLocalizedStringConverter =
			TypedValueConverter.Create<string, string>((type) => LibraryCatalog.GetResourceTypeDisplayName(type));

		public static readonly IValueConverter EditionKindConverterNoSuffix =
			TypedValueConverter.Create<BookEdition, string>(
				(bookEdition) => ResourceInfoUtility.GetBookEditionDisplayNameWithoutSuffix(bookEdition));

		public static readonly IValueConverter ResourceFieldToColumnHeaderConverter =
			TypedValueConverter.Create<ResourceField, LibraryCatalogColumnHeader>(
				(field) => LibraryCatalogColumnHeader.Create(field));

		public static readonly IValueConverter AdditionalFieldToColumnHeaderConverter =
			TypedValueConverter.Create<LibraryCatalogAdditionalField, LibraryCatalogColumnHeader>(
				(field) => LibraryCatalogColumnHeader.Create(field));

		#endregion

		#region Commands

		/// <summary>
		/// Carries a collection of record ids as its parameter. No class binding is registered for
		/// it here, so an ancestor must handle it.
		/// </summary>
		public static readonly RoutedCommand OpenRecordsCommand =
			new RoutedCommand("OpenRecordsCommand", typeof(LibraryCatalogView));

		public static readonly RoutedCommand ViewDetailsByTitleCommand =
			new RoutedCommand("ViewDetailsByTitleCommand", typeof(LibraryCatalogView));

		public static readonly RoutedCommand ViewDetailsByAuthorCommand =
			new RoutedCommand("ViewDetailsByAuthorCommand", typeof(LibraryCatalogView));

		public static readonly RoutedCommand ViewDetailsBySubjectCommand =
			new RoutedCommand("ViewDetailsBySubjectCommand", typeof(LibraryCatalogView));

		public static readonly RoutedCommand SetViewModeCommand =
			new RoutedCommand("SetViewModeCommand", typeof(LibraryCatalogView));


		/// <summary>
		/// Class-level bindings make every instance handle these commands without per-instance
		/// setup.
		/// </summary>
		static LibraryCatalogView()
		{
			// Register default callbacks
			CommandManager.RegisterClassCommandBinding(typeof(LibraryCatalogView),
				new CommandBinding(ViewDetailsByTitleCommand, (instance, args) => ((LibraryCatalogView)instance).ViewDetailsByField(ResourceField.Title)));

			CommandManager.RegisterClassCommandBinding(typeof(LibraryCatalogView),
				new CommandBinding(ViewDetailsByAuthorCommand, (instance, args) => ((LibraryCatalogView)instance).ViewDetailsByField(ResourceField.Authors)));

			CommandManager.RegisterClassCommandBinding(typeof(LibraryCatalogView),
				new CommandBinding(ViewDetailsBySubjectCommand, (instance, args) => ((LibraryCatalogView)instance).ViewDetailsByField(ResourceField.Topics)));

			// The command parameter is cast straight to LibraryCatalogViewMode, so it must carry a
			// value of that type.
			CommandManager.RegisterClassCommandBinding(typeof(LibraryCatalogView),
				new CommandBinding(SetViewModeCommand, (instance, args) => ((LibraryCatalogView)instance).Mode = (LibraryCatalogViewMode)args.Parameter));

		}


		#endregion

		public LibraryCatalogView()
		{
			// XAML elements such as DetailsView and TilesView must exist before the code below
			// touches them.
			InitializeComponent();

			m_bLoaded = false;
			m_sbUpdatingList = new Scoped<bool>();
			m_sbUpdatingColumns = new Scoped<bool>();
			m_sbInternalSelectedRecordUpdate = new Scoped<bool>();
			// Each Set/dispose pair on this shared flag toggles IsWorking through the callback,
			// running on this view's Dispatcher.
			m_sbIsWorking = new SharedBoolean(Dispatcher, () => IsWorking = !IsWorking);
			// The sort array must hold at least one entry before any refresh; Title ascending is
			// the starting order.
			m_asortDescriptions = new[] { GetDefaultSort() };
			// Forces CoerceColumns to run so Columns holds the default set rather than null.
			InvalidateProperty(ColumnsProperty);

			var gridViewDetails = (GridView)DetailsView.View;
			// Reorders made by the user in the grid reach GridViewColumns_CollectionChanged and
			// are written back to Columns.
			gridViewDetails.Columns.CollectionChanged += GridViewColumns_CollectionChanged;

			// The views bind only to the read-only wrapper; this class alone edits m_collItems.
			m_collItems = new ObservableCollection<DataModel>();
			m_collItemsReadOnly = new ReadOnlyObservableCollection<DataModel>(m_collItems);
			// Must come after the collections are created, because SetViewMode binds the active
			// list to m_collItemsReadOnly.
			SetViewMode(Mode);

			Unloaded += (sender, e) =>
			{
				// m_workgroup is passed by ref, and RefreshRecords creates a new group whenever
				// the field is null. m_bLoaded is cleared so coercion stops touching the list.
				DisposableUtility.Dispose(ref m_workgroup);
				m_bLoaded = false;
			};

			Loaded += (sender, e) =>
			{
				// m_bWorkStarted stays true until a refresh finishes filling the list. If one was
				// started but nothing is running now, the refresh is restarted with the previous
				// selection kept.
				if (m_bWorkStarted && !m_sbIsWorking.IsSet)
				{
					RefreshRecords(SelectionBehavior.Persist);
				}
			};
		}

		#region Properties
		
		public ContextMenu ItemContextMenu
		{
			get { return (ContextMenu)GetValue(ItemContextMenuProperty); }
			set { SetValue(ItemContextMenuProperty, value); }
		}

		public LibraryCatalogViewMode Mode
		{
			get { return (LibraryCatalogViewMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		public bool IsSingleResourceSelector
		{
			get { return (bool)GetValue(IsSingleResourceSelectorProperty); }
			set { SetValue(IsSingleResourceSelectorProperty, value); }
		}

		public bool KeepScrollPosition
		{
			get { return (bool)GetValue(KeepScrollPositionProperty); }
			set { SetValue(KeepScrollPositionProperty, value); }
		}

		public LibraryCatalog Catalog
		{
			get { return (LibraryCatalog)GetValue(CatalogProperty); }
			set { SetValue(CatalogProperty, value); }
		}

		public DeviceResourceManager DeviceResourceManager
		{
			get { return (DeviceResourceManager)GetValue(DeviceResourceManagerProperty); }
			set { SetValue(DeviceResourceManagerProperty, value); }
		}

		public long? SelectedRecordId
		{
			get { return (long?)GetValue(SelectedRecordIdProperty); }
			set { SetValue(SelectedRecordIdProperty, value); }
		}

		public IList<long> SelectedRecordIds
		{
			get { return (IList<long>)GetValue(SelectedRecordIdsProperty); }
			set { SetValue(SelectedRecordIdsProperty, value); }
		}

		///<summary>
		///The number of distinct records currently displayed.
		///</summary>
		public int DisplayedResourceCount
		{
			get { return (int)GetValue(DisplayedResourceCountProperty); }
			private set { SetValue(DisplayedResourceCountPropertyKey, value); }
		}

		///<summary>
		///If set, search results will be filtered down to this collection.  Setting this property clears and resets the SelectedRecordId property.
		///</summary>
		public IEnumerable<ResourceInfo> FilterItemsSource
		{
			get { return (IEnumerable<ResourceInfo>)GetValue(FilterItemsSourceProperty); }
			set { SetValue(FilterItemsSourceProperty, value); }
		}

		///<summary>
		///If set, these records will be removed from search results.
		///</summary>
		public ReadOnlyCollection<long> ExcludedItems
		{
			get { return (ReadOnlyCollection<long>)GetValue(ExcludedItemsProperty); }
			set { SetValue(ExcludedItemsProperty, value); }
		}

		///<summary>
		///If true, the rank column in the details pane will be hidden
		///</summary>
		public bool HideRankColumn
		{
			get { return (bool)GetValue(HideRankColumnProperty); }
			set { SetValue(HideRankColumnProperty, value); }
		}

		public bool IsPreparingToFilter
		{
			get { return (bool)GetValue(IsPreparingToFilterProperty); }
			set { SetValue(IsPreparingToFilterProperty, value); }
		}

		public ObservableCollection<LibraryCatalogViewColumn> Columns
		{
			get { return (ObservableCollection<LibraryCatalogViewColumn>)GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}
		
		public bool IsWorking
		{
			get { return (bool)GetValue(IsWorkingProperty); }
			private set { SetValue(IsWorkingPropertyKey, value); }
		}

		#endregion

		#region Public events

		public event RoutedEventHandler<RecordHoverEventArgs> RecordHover
		{
			add { AddHandler(RecordHoverEvent, value); }
			remove { RemoveHandler(RecordHoverEvent, value); }
		}

		/// <summary>
		/// Builds a new Behavior on every read. It wraps RequestRecordSelectionChange and pairs
		/// with AssociatedTextBoxKeyEventArgsConverter.
		/// </summary>
		public Behavior<LibraryCatalogViewRecordSelectionRequest> RequestRecordSelectionChangeBehavior
		{
			get
			{
				return new Behavior<LibraryCatalogViewRecordSelectionRequest>(RequestRecordSelectionChange);
			}
		}

		#endregion

		#region Public members

		/// <summary>
		/// Each call first clears any deferred open. Previous and Next move by one and stop at the
		/// ends, so Previous at index 0 does nothing. Open either defers, while a filter is being
		/// prepared, or runs OpenRecordsCommand on the current selection. Afterwards the selection
		/// is scrolled into view unless KeepScrollPosition is set. A None request returns before
		/// the scroll.
		/// </summary>
		private void RequestRecordSelectionChange(LibraryCatalogViewRecordSelectionRequest request)
		{
			m_bDeferredOpen = false;
			if (request == LibraryCatalogViewRecordSelectionRequest.None)
			{
				return;
			}

			if (request == LibraryCatalogViewRecordSelectionRequest.Previous && m_listboxActiveView.SelectedIndex > 0)
			{
				m_listboxActiveView.SelectedIndex--;
			}
			else if (request == LibraryCatalogViewRecordSelectionRequest.Next && m_listboxActiveView.SelectedIndex < m_listboxActiveView.Items.Count - 1)
			{
				m_listboxActiveView.SelectedIndex++;
			}
			else if (request == LibraryCatalogViewRecordSelectionRequest.Open)
			{
				if (IsPreparingToFilter)
				{
					m_bDeferredOpen = true;
				}
				else if (SelectedRecordId != null)
				{
					this.ExecuteCommand(OpenRecordsCommand, SelectedRecordIds);
				}
			}

			if (!KeepScrollPosition)
			{
				m_listboxActiveView.ScrollIntoView(m_listboxActiveView.SelectedItem);
			}
		}

		#endregion

		#region Views

		/// <summary>
		/// Only record items produce drag data; group header rows are skipped. The payload carries
		/// the record id and allows copy or link.
		/// </summary>
		private void Record_DragStart(object sender, DragStartEventArgs e)
		{
			var mdl = ((ListBoxItem)sender).Content as ResourceInfoModel;
			if (mdl == null)
			{
				return;
			}

			e.Data = new DataObject(new LibraryCatalogRecordData(mdl.RecordId));
			e.Effects = DragDropEffects.Copy | DragDropEffects.Link;

			e.Handled = true;
		}

		/// <summary>
		/// Hides and unbinds all three item controls, then shows the one for the new mode; any mode
		/// other than Details or Tile throws. Tile mode re-sorts only when the sort actually
		/// changes: by rank when a filter is active, otherwise back to the ungrouped Title order.
		/// Details mode rebuilds the grid columns.
		/// </summary>
		private void SetViewMode(LibraryCatalogViewMode modeNew)
		{
			ResetItemsControls();
			switch (modeNew)
			{
				case LibraryCatalogViewMode.Details:
					m_listboxActiveView = DetailsView;
					break;
				case LibraryCatalogViewMode.Tile:
					m_listboxActiveView = TilesView;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			m_listboxActiveView.Visibility = Visibility.Visible;
			m_listboxActiveView.ItemsSource = m_collItemsReadOnly;
			if (!KeepScrollPosition)
			{
				m_listboxActiveView.ScrollIntoView(m_listboxActiveView.SelectedItem);
			}

			if (modeNew == LibraryCatalogViewMode.Tile)
			{
				if (m_collFilterRecordIds != null)
				{
					// Reads the first sort entry, so the sort array must not be empty when the
					// mode changes.
					if (m_asortDescriptions[0].FieldAdditional != LibraryCatalogAdditionalField.Rank)
					{
						m_asortDescriptions = new[] { new LibraryCatalogViewSortDescription(null, LibraryCatalogAdditionalField.Rank, LibraryCatalogSortDirection.Ascending) };
						RefreshRecords(SelectionBehavior.Persist);
					}
				} 
				else if (!m_asortDescriptions.SequenceEqual(new[] { GetDefaultSort() }))
				{
					m_bGrouping = false;
					m_asortDescriptions = new[] { GetDefaultSort() };
					RefreshRecords(SelectionBehavior.Persist);
				}
			}
			else if (modeNew == LibraryCatalogViewMode.Details)
			{
				UpdateGridViewColumns();
			}
		}

		/// <summary>
		/// Rebuilds the grid under m_sbUpdatingColumns, so the collection-changed and width
		/// handlers do not write the rebuild back into Columns. Width handlers are detached from
		/// the old columns first so removed columns stop reporting.
		/// </summary>
		private void UpdateGridViewColumns()
		{
			using (m_sbUpdatingColumns.SetValue(true))
			{
				var gridViewDetails = (GridView)DetailsView.View;

				foreach (GridViewColumn col in gridViewDetails.Columns)
				{
					((INotifyPropertyChanged)col).PropertyChanged -= GridViewColumn_WidthChanged;
				}
				gridViewDetails.Columns.Clear();

				// The rank column leads the grid only while a filter is active and HideRankColumn
				// is false.
				if (m_collFilterRecordIds != null && !HideRankColumn)
				{
					GridViewColumn columnRank = (GridViewColumn)FindResource(LibraryCatalogAdditionalField.Rank);
					gridViewDetails.Columns.Add(columnRank);

					if (m_asortDescriptions[0].FieldAdditional == LibraryCatalogAdditionalField.Rank)
					{
						UpdateColumnHeaderTemplate(columnRank, LibraryCatalogSortDirection.Ascending);
						// Setting 50 and then NaN guarantees a real Width change, so the auto-size
						// width is recalculated even when the width was already NaN.
						columnRank.Width = 50;
						columnRank.Width = double.NaN;
						m_columnLast = columnRank;
					}
				}

				var sort = m_asortDescriptions.FirstOrDefault();
				// Entries whose header is not in AllColumnFields are skipped. Column objects come
				// from resources keyed by the field enum value.
				foreach (var colField in Columns.Where(col => AllColumnFields.Contains(col.ColumnHeader)))
				{
					var column = colField.ColumnHeader.ResourceField != null
									 ? (GridViewColumn)FindResource(colField.ColumnHeader.ResourceField)
									 : (GridViewColumn)FindResource(colField.ColumnHeader.AdditionalField);

					((INotifyPropertyChanged)column).PropertyChanged += GridViewColumn_WidthChanged;

					if (colField.Width != null)
					{
						column.Width = (double)colField.Width;
					}

					gridViewDetails.Columns.Add(column);

					// The column matching the primary sort, by resource field or by additional
					// field, gets the arrow template and becomes m_columnLast.
					if (sort != null && ((sort.Field != null && sort.Field == colField.ColumnHeader.ResourceField) ||
										 (sort.FieldAdditional != null && sort.FieldAdditional == colField.ColumnHeader.AdditionalField)))
					{
						UpdateColumnHeaderTemplate(column, sort.SortDirection);
						m_columnLast = column;
					}
				}
			}
		}

		/// <summary>
		/// Clicking the current primary sort column flips its direction in place, except for Rank.
		/// Any other column clears grouping and builds a new sort through the field-specific
		/// helper, which may turn grouping back on. For example, clicking Authors while sorted by
		/// Title gives Authors ascending then Title, with grouping on. Clicking Rank again rebuilds
		/// it as ascending instead of flipping it.
		/// </summary>
		private void SortDetailsView(LibraryCatalogColumnHeader columnHeader)
		{
			LibraryCatalogViewSortDescription primarySort = m_asortDescriptions.FirstOrDefault();
			// Cleared on every click; only choosing Rank sets it again, through
			// UpdateSortAndGroupStateForAdditionalField.
			m_bPreferRankSortInDetailsView = false;
			if (primarySort != null && primarySort.Field == columnHeader.ResourceField && primarySort.FieldAdditional == columnHeader.AdditionalField &&
				primarySort.FieldAdditional != LibraryCatalogAdditionalField.Rank)
			{
				primarySort.SortDirection = LibraryCatalog.ToggleSortDirection(primarySort.SortDirection);
			}
			else
			{
				m_bGrouping = false;

				if (columnHeader.ResourceField != null)
				{
					UpdateSortAndGroupStateForResourceField(columnHeader.ResourceField.Value);
				}
				else
				{
					Verify.IsNotNull(columnHeader.AdditionalField);
					UpdateSortAndGroupStateForAdditionalField(columnHeader.AdditionalField.Value);
				}
			}

			var columnPredicate = new Func<GridViewColumnHeader, bool>(
				c =>
					{
						var header = c.Content as LibraryCatalogColumnHeader;
						return header != null &&
							   header.ResourceField == columnHeader.ResourceField && header.AdditionalField == columnHeader.AdditionalField;
					});

			// Searches the visual tree for the header showing this field. If no such header is
			// realized, column is null and m_columnLast becomes null.
			var column = ((ListView)m_listboxActiveView).FindDescendant<GridViewColumnHeader>(TreeTraversal.BreadthFirst, columnPredicate)
							 .IfNotNull(h => h.Column);
			if (column != null)
			{
				UpdateColumnHeaderTemplate(column, m_asortDescriptions[0].SortDirection);
				if (m_asortDescriptions[0].FieldAdditional == LibraryCatalogAdditionalField.Rank)
				{
					column.Width = 50;
					column.Width = double.NaN;
				}
			}

			// The previously sorted column goes back to the plain header template so only one
			// arrow is shown.
			if (m_columnLast != null && m_columnLast != column)
			{
				m_columnLast.HeaderTemplate = (DataTemplate)Resources["HeaderTemplate"];
			}

			m_columnLast = column;

			// Keeps the selection only when exactly one record was selected; otherwise the first
			// record is selected.
			RefreshRecords(SelectionBehavior.PersistSingle);
		}


		/// <summary>
		/// Marks a refresh as started (cleared when the list is filled) and starts the iterator in
		/// the shared work group. The token field is passed by ref so Start can track the current
		/// refresh.
		/// </summary>
		private void RefreshRecords(SelectionBehavior behavior)
		{
			m_bWorkStarted = true;
			DispatcherAsyncWorker.Start(m_workgroup ?? (m_workgroup = new AsyncWorkGroup()),
				RefreshRecordsWork(this, behavior), ref m_tokenRefreshRecords);
		}

		/// <summary>
		/// Persist restores every previously selected record that is still listed. PersistSingle
		/// restores it only when exactly one matches. Reset, and any case not restored, selects the
		/// first record row.
		/// </summary>
		private enum SelectionBehavior
		{
			Persist,
			PersistSingle,
			Reset
		}

		/// <summary>
		/// Runs as a sequence of async steps. State is captured on the UI thread, the loader is
		/// chosen on the thread pool, and then the list, selection, scroll, focus and count are
		/// updated back on the UI thread.
		/// </summary>
		private static IEnumerable<AsyncAction> RefreshRecordsWork(LibraryCatalogView view, SelectionBehavior behavior)
		{
			// Without a catalog or device manager the list is only emptied; selection and
			// DisplayedResourceCount are left as they were.
			if (view.Catalog == null || view.DeviceResourceManager == null)
			{
				view.m_collItems.Clear();
				yield break;
			}

			if (view.m_asortDescriptions.Length == 0)
			{
				throw new InvalidOperationException("RefreshRecords should not be called with an empty sort descriptions list.");
			}

			// Captured before the list is cleared, because clearing changes the list selection.
			var recordIdsSelected = view.SelectedRecordIds.EmptyIfNull().ToList();

			if (!view.KeepScrollPosition)
			{
				view.m_collItems.Clear();
			}

			if (!view.KeepScrollPosition && view.Mode == LibraryCatalogViewMode.Details)
			{
				// In Details mode, a null entry stands in the list while the work runs. It is
				// removed by the second Clear or by ReplaceItems.
				view.m_collItems.Add(null);
			}

			// Read before the list changes, so focus can be put back on a record afterwards.
			bool focusWasInParent = view.m_listboxActiveView.IsKeyboardFocusWithin;

			var catalog = view.Catalog;
			bool bGrouping = view.m_bGrouping;
			DeviceResourceManager deviceResourceManager = view.DeviceResourceManager;
			// The array is cloned so sort changes on the UI thread during the work do not change
			// this run. The entries themselves are shared.
			var sortDescriptions = (LibraryCatalogViewSortDescription[])view.m_asortDescriptions.Clone();

			Func<LibraryCatalog, IEnumerable<DataModel>> fnLoadUnsortedData;
			// Only resource-field sorts go to the catalog; additional-field sorts are dropped. For
			// example, {Rank, Title} becomes [Title].
			var listSortDescriptions =
				view.m_asortDescriptions.Where(d => d.Field != null)
					.Select(d => new LibraryCatalogSortDescription(d.Field.Value, d.SortDirection))
					.ToList().AsReadOnly();

			var listFilter = view.m_collFilterRecordIds != null ? view.m_collFilterRecordIds.ToArray() : null;
			var excludedRecordIds = view.m_excludedRecordIds;

			LibraryCatalogViewSortDescription primarySort = sortDescriptions.First();

			// IsWorking stays raised for the thread-pool section. The switch back to the UI thread
			// happens inside this scope, so the flag is cleared on the UI thread.
			using (view.m_sbIsWorking.Set())
			{
				yield return AsyncActions.SwitchToThreadPool;

				if (listFilter != null && !excludedRecordIds.IsNullOrEmpty())
				{
					listFilter = listFilter.Where(item => !excludedRecordIds.Contains(item.RecordId)).ToArray();
				}

				// With a filter and a rank sort, records keep the filter order, and ranks are
				// handed out 1, 2, 3 as the loader is enumerated. A filter of ids [42, 7, 19] gets
				// ranks 1, 2 and 3.
				if (listFilter != null && primarySort.FieldAdditional == LibraryCatalogAdditionalField.Rank)
				{
					int nRank = 1;
					fnLoadUnsortedData = lc => GetRecords(listFilter, nRecordId => nRank++, lc, view.DeviceResourceManager);
				}
				else
				{
					Func<long, int?> fnGetRank;
					if (listFilter == null)
					{
						fnGetRank = nRecordId => null;
					}
					else
					{
						// Rank is the record's position in the filter. Each filter record id must
						// be unique, since Add throws on a repeat. Without a filter, every rank is
						// null.
						var dictRank = new SortedDictionary<long, int?>();
						int nRank = 1;
						foreach (var info in listFilter)
						{
							dictRank.Add(info.RecordId, nRank++);
						}

						fnGetRank = nRecordId => dictRank[nRecordId];
					}

					// Resource-field grouping asks the catalog for the groups, with the first sort
					// as the group key and the rest ordering records inside each group.
					if (bGrouping && primarySort.Field != null)
					{
						var recordIdsByGroup = catalog.GetGroupedRecordIds(listSortDescriptions[0],
							listSortDescriptions.Skip(1), listFilter, excludedRecordIds);
						var ourGroupedRecords = recordIdsByGroup.Select(LibraryCatalogViewGroupedRecords.FromLibraryCatalogGroup).ToList()
							.AsReadOnly();

						Func<LibraryCatalogViewGroupedRecords, string> fnGroupDisplayName = null;
						if (listSortDescriptions[0].Field == ResourceField.Type)
						{
							fnGroupDisplayName = lcg => LibraryCatalog.GetResourceTypeDisplayName(lcg.GroupValue);
						} else if (listSortDescriptions[0].Field == ResourceField.Language)
						{
							fnGroupDisplayName = lcg => GetCurrentCultureLanguageTitle(lcg.GroupValue);
						}

						// Type and Language groups are reordered by their localized display name,
						// descending when the primary sort is descending.
						if (fnGroupDisplayName != null)
						{
							var orderedGroupedRecords = listSortDescriptions[0].Direction == LibraryCatalogSortDirection.Descending
								? ourGroupedRecords.OrderByDescending(fnGroupDisplayName)
								: ourGroupedRecords.OrderBy(fnGroupDisplayName);
							ourGroupedRecords = orderedGroupedRecords.ToList().AsReadOnly();
						}

						fnLoadUnsortedData = lc => view.GetGroupedRecords(ourGroupedRecords, fnGetRank, lc, view.DeviceResourceManager);
					}
					else
					{
						// A flat sorted list; any extra fields needed by an additional-field
						// grouping are requested through GetRequiredResourceFieldSet.
						IList<ResourceInfo> listResourceInfos = catalog.GetSortedResourceInfos(listSortDescriptions, listFilter,
							GetRequiredResourceFieldSet(sortDescriptions[0]));

						if (!excludedRecordIds.IsNullOrEmpty())
						{
							listResourceInfos = listResourceInfos.Where(item => !excludedRecordIds.Contains(item.RecordId)).ToList();
						}

						if (primarySort.FieldAdditional == null)
						{
							fnLoadUnsortedData = lc => GetRecords(listResourceInfos, fnGetRank, lc,
								view.DeviceResourceManager);
						}
						else if (bGrouping)
						{
							var listGroupedRecords = GetAdditionalFieldRecordGroups(primarySort, listResourceInfos,
								deviceResourceManager);
							if (sortDescriptions[0].SortDirection == LibraryCatalogSortDirection.Descending)
							{
								listGroupedRecords.Reverse();
							}

							fnLoadUnsortedData = lc => view.GetGroupedRecords(listGroupedRecords, fnGetRank, catalog, view.DeviceResourceManager);
						}
						else
						{
							// An additional-field primary sort without grouping or a rank filter
							// reaches this throw.
							throw new NotImplementedException("Sorting by additional fields has not been implemented.");
						}

					}
				}

				yield return AsyncActions.SwitchToSyncContext;
			}

			// The filter is removed while the list is refilled. It is set again below only when
			// grouping.
			CollectionViewSource.GetDefaultView(view.m_collItemsReadOnly).Filter = null; // maintain perf during updates;
			var recordsSelected = new List<ResourceInfoModel>();

			// While this flag is set, SelectionChanged does not call UpdateSelectedRecords, so
			// replacing items does not clear SelectedRecordIds.
			using (view.m_sbUpdatingList.SetValue(true))
			{
				if (!view.KeepScrollPosition)
				{
					view.m_collItems.Clear();
				}

				var listDataModels = new List<DataModel>();
				// The loader is enumerated here on the UI thread. For grouped loaders, this is
				// when the record models and the header handlers are created.
				foreach (DataModel dmdl in fnLoadUnsortedData(view.Catalog))
				{
					ResourceInfoModel mdlInfo = dmdl as ResourceInfoModel;
					if (mdlInfo != null)
					{
						// Each selected id is collected once, so a record listed under several
						// groups is reselected only in its first group.
						if (!recordsSelected.Any(m => m.RecordId == mdlInfo.RecordId) &&
							recordIdsSelected.Contains(mdlInfo.RecordId))
						{
							recordsSelected.Add(mdlInfo);
						}
					}

					listDataModels.Add(dmdl);
				}

				view.m_collItems.ReplaceItems(listDataModels);
				// Once loaded, CoerceSelectedRecordId starts syncing external values into the
				// list. Clearing m_bWorkStarted tells the Loaded handler no restart is needed.
				view.m_bLoaded = true;
				view.m_bWorkStarted = false;
			}

			if (view.m_bGrouping)
			{
				// Group headers always show. Records show unless collapsed, and the null
				// placeholder is hidden.
				CollectionViewSource.GetDefaultView(
					view.m_collItemsReadOnly).Filter = o => o != null &&
						(o is CatalogGroupedFieldModel || !((ResourceInfoModel)o).IsCollapsed);
			}

			object recordSelectedItem;
			using (view.m_sbUpdatingList.SetValue(true))
			{
				// Two previously selected records with PersistSingle fall through to the last
				// branch and select the first record.
				if (recordsSelected.Count == 1 && (behavior == SelectionBehavior.Persist || behavior == SelectionBehavior.PersistSingle))
				{
					recordSelectedItem = recordsSelected.Single();
					view.m_listboxActiveView.SelectedItem = recordSelectedItem;
				}
				else if (behavior == SelectionBehavior.Persist && recordsSelected.Count > 0)
				{
					foreach (var m2 in recordsSelected)
					{
						view.m_listboxActiveView.SelectedItems.Add(m2);
					}

					recordSelectedItem = recordsSelected.Last();
				}
				else
				{
					// The first non-header row, or null when the list is empty.
					recordSelectedItem = view.m_collItemsReadOnly.FirstOrDefault(d => !(d is CatalogGroupedFieldModel));
					view.m_listboxActiveView.SelectedItem = recordSelectedItem;
				}
			}

			// Called outside the updating scope so SelectedRecordId(s) now follow the restored
			// selection.
			view.UpdateSelectedRecords();

			var recordSelected = recordSelectedItem as DataModel;

			if (!view.KeepScrollPosition && recordSelected != null)
			{
				int index = view.m_collItemsReadOnly.IndexOf(recordSelected);
				if (index >= 0)
				{
					var virtScroller = view.m_listboxActiveView.FindDescendant<ScrollViewer>(TreeTraversal.BreadthFirst);
					if (virtScroller != null)
					{
						// Scrolls to the item index as the vertical offset, which matches
						// item-based scrolling. Without a ScrollViewer, ScrollIntoView is used
						// instead.
						virtScroller.ScrollToVerticalOffset(index);
					}
					else
					{
						view.m_listboxActiveView.ScrollIntoView(recordSelected);
					}
				}
			}

			// Carries out an Open request that came in while IsPreparingToFilter was set.
			if (view.m_bDeferredOpen)
			{
				view.m_bDeferredOpen = false;
				if (view.SelectedRecordId.HasValue)
				{
					view.ExecuteCommand(OpenRecordsCommand, view.SelectedRecordIds);
				}
			}

			if (focusWasInParent)
			{
				// Focuses the container of the last restored record, or of the current selection.
				// No focus is set if that container is not generated.
				var container = view.m_listboxActiveView.ItemContainerGenerator.ContainerFromItem(recordsSelected.LastOrDefault() ?? (object)view.m_listboxActiveView.SelectedItem) as UIElement;
				if (container != null && container.Focusable)
				{
					container.Focus();
				}
			}

			// update number of resources
			view.DisplayedResourceCount = view.m_collItemsReadOnly.OfType<ResourceInfoModel>().DistinctBy(x => x.RecordId).Count();
		}

		/// <summary>
		/// Makes one group per device that has a registration for any listed resource, labelled
		/// with that device's DeviceLabel. A resource registered on two devices appears in both
		/// groups. A "--" group of unregistered resources is always added, even when empty. Groups
		/// are then ordered by label.
		/// </summary>
		private static List<LibraryCatalogViewGroupedRecords> GetRecordsGroupedByDevice(DeviceResourceManager deviceResourceManager, IList<ResourceInfo> resourceInfos)
		{
			var devicesGroups = new List<LibraryCatalogViewGroupedRecords>();

			// Group by device
			foreach (var deviceGroup in resourceInfos.SelectMany(r => deviceResourceManager.GetMobileApplicationsForResource(r.ResourceId)).GroupBy(app => app.DeviceId))
			{
				var deviceName = deviceResourceManager.MobileDevices.First(device => device.DeviceId == deviceGroup.Key).DeviceLabel;

				var recordIdsForGroup = new List<long>();

				recordIdsForGroup.AddRange(
					resourceInfos.Where(resource => deviceResourceManager.GetMobileApplicationsForResource(resource.ResourceId)
						.Any(registration => registration.DeviceId == deviceGroup.Key)).Select(resource => resource.RecordId));
				
				devicesGroups.Add(new LibraryCatalogViewGroupedRecords(ResourceField.ResourceId, LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance, deviceName, recordIdsForGroup));
			}

			// Group by Not In Device
			var groupNotInDevice =
				resourceInfos.Where(
					resource => deviceResourceManager.GetMobileApplicationsForResource(resource.ResourceId).IsNullOrEmpty()).Select(resource=>resource.RecordId).ToList();

			devicesGroups.Add(new LibraryCatalogViewGroupedRecords(ResourceField.ResourceId, LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance, "--", groupNotInDevice));


			// Order by name
			return devicesGroups.OrderBy(group => group.GroupValue).ToList();
		}

		/// <summary>
		/// Title sorts alone. Category-like fields group and add Title as a secondary sort. Date
		/// fields sort descending without grouping. Other fields sort ascending with Title
		/// secondary. Callers clear m_bGrouping first, so only the grouped cases leave it set.
		/// </summary>
		private void UpdateSortAndGroupStateForResourceField(ResourceField field)
		{
			switch (field)
			{
				case ResourceField.Title:
					m_asortDescriptions = new[] { new LibraryCatalogViewSortDescription(field, null, LibraryCatalogSortDirection.Ascending) };
					break;
				case ResourceField.Type:
				case ResourceField.Authors:
				case ResourceField.Subjects:
				case ResourceField.Topics:
				case ResourceField.Language:
				case ResourceField.Vendor:
				case ResourceField.AuthorNameLast:
				case ResourceField.AuthorNameFirst:
					m_asortDescriptions = new[]
					{
						new LibraryCatalogViewSortDescription(field, null, LibraryCatalogSortDirection.Ascending),
						GetDefaultSort()
					};
					m_bGrouping = true;
					break;
				case ResourceField.DateCreated:
				case ResourceField.LastUpdated:
					m_asortDescriptions = new[]
					{
						new LibraryCatalogViewSortDescription(field, null, LibraryCatalogSortDirection.Descending),
						GetDefaultSort()
					};
					break;
				default:
					m_asortDescriptions = new[]
					{
						new LibraryCatalogViewSortDescription(field, null, LibraryCatalogSortDirection.Ascending),
						GetDefaultSort()
					};
					break;
			}
		}

		/// <summary>
		/// Every additional field sorts ascending with Title as secondary. Rank is marked as
		/// preferred so later filter changes in Details keep the rank sort. Edition and device turn
		/// grouping on.
		/// </summary>
		private void UpdateSortAndGroupStateForAdditionalField(LibraryCatalogAdditionalField fieldAdditional)
		{
			m_asortDescriptions = new[]
				{
					new LibraryCatalogViewSortDescription(null, fieldAdditional, LibraryCatalogSortDirection.Ascending),
					GetDefaultSort()
				};

			switch (fieldAdditional)
			{
				case LibraryCatalogAdditionalField.Rank:
					m_bPreferRankSortInDetailsView = true;
					break;
				case LibraryCatalogAdditionalField.EditionKind: // for Find By Edition
				case LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance:
					m_bGrouping = true;
					break;
			}
		}

		/// <summary>
		/// Extra fields the catalog must load for additional-field grouping: ResourceFamily for
		/// edition grouping, ResourceId for device grouping.
		/// </summary>
		private static ResourceFieldSet GetRequiredResourceFieldSet(LibraryCatalogViewSortDescription primarySort)
		{
			if (primarySort.FieldAdditional == LibraryCatalogAdditionalField.EditionKind) // Find By Edition
			{
				return new ResourceFieldSet(new[] { ResourceField.ResourceFamily });
			}

			if (primarySort.FieldAdditional == LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance)
			{
				return new ResourceFieldSet(new[] { ResourceField.ResourceId });
			}

			return ResourceFieldSet.None;
		}

		/// <summary>
		/// Only edition grouping has a key provider; the edition display name without suffix is the
		/// group key.
		/// </summary>
		private static Func<ResourceInfo, string> GetGroupKeyProvider(LibraryCatalogViewSortDescription grouping)
		{
			if (grouping.FieldAdditional == LibraryCatalogAdditionalField.EditionKind) // Find By Edition
			{
				return (info) => ResourceInfoUtility.GetBookEditionDisplayNameWithoutSuffix(ResourceInfoUtility.GetEditionFromTraits(info));
			}

			throw new ArgumentException("Unsupported grouping type");
		}

		/// <summary>
		/// Groups records by key and orders the groups with the current culture's string comparer.
		/// </summary>
		private static List<LibraryCatalogViewGroupedRecords> GetSingleEntryAdditionalFieldGroups(
			LibraryCatalogViewSortDescription grouping, IEnumerable<ResourceInfo> listResourceInfos)
		{
			return
				listResourceInfos.GroupBy(GetGroupKeyProvider(grouping)).Select(
					g =>
					new LibraryCatalogViewGroupedRecords(grouping.Field, grouping.FieldAdditional, g.Key,
														 g.Select(info => info.RecordId))).
					OrderBy(groupedRecords => groupedRecords.GroupValue, Culture.Current.StringComparer
										  ).ToList();
		}

		/// <summary>
		/// Picks the grouping method for the additional field; other fields throw.
		/// </summary>
		private static List<LibraryCatalogViewGroupedRecords> GetAdditionalFieldRecordGroups(LibraryCatalogViewSortDescription grouping, IList<ResourceInfo> resourceInfos, DeviceResourceManager deviceResourceManager)
		{
			switch (grouping.FieldAdditional)
			{
				case LibraryCatalogAdditionalField.EditionKind:
					return GetSingleEntryAdditionalFieldGroups(grouping, resourceInfos);

				case LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance:
					return GetRecordsGroupedByDevice(deviceResourceManager, resourceInfos);

				default:
					throw new ArgumentException("Unsupported Grouping Type");
			}
		}

		private static string GetCurrentCultureLanguageTitle(string strLanguageName)
		{
			// "--" is passed through unchanged, matching the label of the device group for
			// unregistered resources.
			return strLanguageName != "--" ? Culture.Current.GetLanguageTitle(new LanguageName(strLanguageName)) : "--";
		}

		/// <summary>
		/// A lazy projection, so models and ranks are produced only when the result is enumerated.
		/// </summary>
		private static IEnumerable<DataModel> GetRecords(IEnumerable<ResourceInfo> listResourceInfos, Func<long, int?> fnGetRank, LibraryCatalog catalog, DeviceResourceManager deviceResourceManager)
		{
			return listResourceInfos.Select(info => new ResourceInfoModel(catalog, deviceResourceManager, info, fnGetRank(info.RecordId)));
		}

		/// <summary>
		/// Yields each group's header followed by its records, which start collapsed. Because the
		/// iterator is lazy, header handlers are attached only when it is enumerated.
		/// </summary>
		private IEnumerable<DataModel> GetGroupedRecords(IEnumerable<LibraryCatalogViewGroupedRecords> seqGroupedRecords,
			Func<long, int?> fnGetRank, LibraryCatalog catalog, DeviceResourceManager deviceResourceManager)
		{
			foreach (var group in seqGroupedRecords)
			{
				var grouping = group.GroupedResourceField != null
								   ? new CatalogGroupedFieldModel(group.GroupedResourceField.Value, group.GroupValue)
								   : new CatalogGroupedFieldModel(
										 group.GroupedAdditionalField.Value,
										 group.GroupValue);

				grouping.PropertyChanged += Group_PropertyChanged;

				yield return grouping;

				foreach (long nRecordId in group.RecordsIds)
				{
					yield return new ResourceInfoModel(catalog, deviceResourceManager, catalog.GetResourceInfo(nRecordId), fnGetRank(nRecordId)) {IsCollapsed = true};
				}
			}
		}

		private void Group_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Walks the unfiltered collection from the header to the next header, setting each
			// record's IsCollapsed, then refreshes the view so the filter re-applies.
			if (e.HasChanged(CatalogGroupedFieldModel.IsExpandedProperty))
			{
				var collectionView = CollectionViewSource.GetDefaultView(m_collItemsReadOnly);
				var group = (CatalogGroupedFieldModel)sender;
				int nGroupIndex = m_collItemsReadOnly.IndexOf(group);
				Verify.IsTrue(nGroupIndex >= 0);

				for (int nIndex = nGroupIndex + 1; nIndex < m_collItemsReadOnly.Count; nIndex++)
				{
					if (m_collItemsReadOnly[nIndex] is CatalogGroupedFieldModel)
					{
						break;
					}

					((ResourceInfoModel)m_collItemsReadOnly[nIndex]).IsCollapsed = !group.IsExpanded;
				}

				collectionView.Refresh();
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Unbinds and hides all three item controls so only the one SetViewMode picks stays bound.
		/// </summary>
		private void ResetItemsControls()
		{
			TilesView.ItemsSource = null;
			TilesView.Visibility = Visibility.Collapsed;
			DetailsView.ItemsSource = null;
			DetailsView.Visibility = Visibility.Collapsed;
			BookshelfView.ItemsSource = null;
			BookshelfView.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Empties the sort so SortDetailsView finds no primary sort and always builds a new one.
		/// For Authors, that gives Authors ascending then Title, with grouping on.
		/// </summary>
		private void ViewDetailsByField(ResourceField field)
		{
			Mode = LibraryCatalogViewMode.Details;
			m_asortDescriptions = new LibraryCatalogViewSortDescription[0];
			SortDetailsView(LibraryCatalogColumnHeader.Create(field));
		}

		private void ModeChanged(LibraryCatalogViewMode modeOld, LibraryCatalogViewMode modeNew)
		{
			SetViewMode(modeNew);
		}

		private void CatalogChanged(LibraryCatalog catalogOld, LibraryCatalog catalogNew)
		{
			InvalidateProperty(SelectedRecordIdProperty);
			RefreshRecords(SelectionBehavior.Persist);
		}

		private void DeviceResourceManagerChanged(DeviceResourceManager deviceResourceManagerOld, DeviceResourceManager deviceResourceManagerNew)
		{
			// Same steps as a catalog change, because records are modelled with both the catalog
			// and the device manager.
			InvalidateProperty(SelectedRecordIdProperty);
			RefreshRecords(SelectionBehavior.Persist);
		}

		/// <summary>
		/// A new list with the same set of ids as the old one is ignored, unless a filter is being
		/// prepared, even if the order differs. Old [1,2,3] and new [3,2,1] count as the same.
		/// Otherwise the selection is cleared, rank sort is chosen in Tile mode or when rank is
		/// preferred, and a copy of the list is kept. Columns are rebuilt because the rank column
		/// depends on the filter, and the refresh selects the first record.
		/// </summary>
		private void FilterItemsSourceChanged(IEnumerable<ResourceInfo> listRecordIdsOld, IEnumerable<ResourceInfo> listRecordIdsNew)
		{
			if (!IsPreparingToFilter && listRecordIdsOld != null && listRecordIdsNew != null)
			{
				var setOld = listRecordIdsOld.Select(r => r.RecordId).ToSet();
				var setNew = listRecordIdsNew.Select(r => r.RecordId).ToSet();

				if (setOld.SetEquals(setNew))
				{
					return;
				}
			}

			if (listRecordIdsNew != null)
			{
				m_listboxActiveView.SelectedItem = null;
				if (!KeepScrollPosition && m_listboxActiveView.Items.Count > 0)
				{
					m_listboxActiveView.ScrollIntoView(m_listboxActiveView.Items[0]);
				}

				if (Mode != LibraryCatalogViewMode.Details || m_bPreferRankSortInDetailsView)
				{
					m_asortDescriptions = new[]
					{
						new LibraryCatalogViewSortDescription(null, LibraryCatalogAdditionalField.Rank, LibraryCatalogSortDirection.Ascending)
					};
}

				m_collFilterRecordIds = listRecordIdsNew.ToList();
			}
			else
			{
				// Removing the filter drops a rank sort, since rank has no meaning without a
				// filter.
				if (m_asortDescriptions.Length > 0 && m_asortDescriptions[0].FieldAdditional == LibraryCatalogAdditionalField.Rank)
				{
					m_bGrouping = false;
					m_asortDescriptions = new[] { GetDefaultSort() };
				}

				m_collFilterRecordIds = null;
			}

			UpdateGridViewColumns();
			RefreshRecords(SelectionBehavior.Reset);
		}

		private void ExcludedItemsChanged(ReadOnlyCollection<long> listRecordIdsOld, ReadOnlyCollection<long> listRecordIdsNew)
		{
			// Stored as a set for lookups during refresh. Columns and records are rebuilt, and the
			// first record is selected.
			m_excludedRecordIds = listRecordIdsNew != null ? listRecordIdsNew.ToSet() : null;
			UpdateGridViewColumns();
			RefreshRecords(SelectionBehavior.Reset);
		}

		private void ColumnsChanged(ObservableCollection<LibraryCatalogViewColumn> collOld, ObservableCollection<LibraryCatalogViewColumn> collNew)
		{
			UpdateGridViewColumns();
		}

		private void ItemContextMenuChanged(ContextMenu menuOld, ContextMenu menuNew)
		{
			if (menuNew != null)
			{
				menuNew.DataContext = this;
			}
		}

		private object CoerceSelectedRecordId(long? nRecordId)
		{
			// Before the first load, or when UpdateSelectedRecords sets the value itself, the
			// value is accepted as is.
			if (!m_bLoaded || m_sbInternalSelectedRecordUpdate.Value)
			{
				return nRecordId;
			}

			if (nRecordId != null)
			{
				var mdlInfo = m_collItems.OfType<ResourceInfoModel>().FirstOrDefault(model => model.RecordId == nRecordId.Value);
				if (mdlInfo != null)
				{
					using (m_sbUpdatingList.SetValue(true))
					{
						// Set under m_sbUpdatingList so SelectionChanged does not write back while
						// the value is being coerced.
						m_listboxActiveView.SelectedItem = mdlInfo;
					}
				}
				else
				{
					m_listboxActiveView.SelectedItem = null;
				}
			}

			// The result is always the id of the record actually selected. A null value leaves the
			// list alone and takes the current selection. Returning UnsetValue when no record is
			// selected keeps the previous value.
			var modelSelected = m_listboxActiveView.SelectedItem as ResourceInfoModel;
			if (modelSelected == null)
			{
				return DependencyProperty.UnsetValue;
			}

			return modelSelected.RecordId;
		}

		private ObservableCollection<LibraryCatalogViewColumn> CoerceColumns(ObservableCollection<LibraryCatalogViewColumn> baseValue)
		{
			return baseValue ?? new ObservableCollection<LibraryCatalogViewColumn>(LibraryCatalogViewColumn.DefaultColumns);
		}

		[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
		private void TextBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			// Blocked tooltips are marked handled so they do not open.
			if (!e.ShouldAllowToolTip())
			{
				e.Handled = true;
				return;
			}

			var textBlock = (TextBlock)sender;
			// we have issues with some controls inappropriately reusing this one tooltip framework.  In the case of person or subject data, just bail.
			if (textBlock.DataContext is ResourceInfoModel)
			{
				var args = new RecordHoverEventArgs(((ResourceInfoModel)textBlock.DataContext).RecordId);
				RaiseEvent(args);
				e.Handled = args.Handled;
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
		private void ListBox_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			if (e.ShouldAllowToolTip())
			{
				var item = sender as ListBoxItem;
				if (item != null && item.Content is ResourceInfoModel)
				{
					RaiseEvent(new RecordHoverEventArgs(((ResourceInfoModel)item.Content).RecordId));
				}
			}

			e.Handled = true;
		}

		private void ListBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// Args without an id mean that no record is hovered.
			RaiseEvent(new RecordHoverEventArgs());
		}

		private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left)
			{
				if (SelectedRecordId != null)
				{
					// The open runs later on the dispatcher, and the selection is checked again
					// there in case it changed in between.
					DispatcherUtility.BeginInvoke(Dispatcher, () =>
					{
						if (SelectedRecordId != null)
						{
							this.ExecuteCommand(OpenRecordsCommand, SelectedRecordIds);
						}
					});
				}
			}
		}

		private void ListBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				if (SelectedRecordId != null)
				{
					this.ExecuteCommand(OpenRecordsCommand, SelectedRecordIds);
				}
			}
		}

		/// <summary>
		/// On a group header row, Return or Space toggles expansion, Right expands and Left
		/// collapses. Group_PropertyChanged then shows or hides the records.
		/// </summary>
		private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var contentControl = e.OriginalSource as ContentControl;
			if (contentControl != null)
			{
				var model = contentControl.Content as CatalogGroupedFieldModel;
				if (model != null)
				{
					if (e.Key == Key.Return || e.Key == Key.Space)
					{
						model.IsExpanded = !model.IsExpanded;
						e.Handled = true;
					}
					else if (e.Key == Key.Right)
					{
						model.IsExpanded = true;
						e.Handled = true;
					}
					else if (e.Key == Key.Left)
					{
						model.IsExpanded = false;
						e.Handled = true;
					}
				}
			}
		}

		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateSelectedRecords();
		}

		private void UpdateSelectedRecords()
		{
			// Skipped while the list is being refilled or coerced, because those paths set
			// selection themselves.
			if(!m_sbUpdatingList.Value) // coercion done elsewhere
			{
				// The flag lets CoerceSelectedRecordId accept these values without moving the list
				// selection again.
				using (m_sbInternalSelectedRecordUpdate.SetValue(true))
				{
					var mdlSelected = m_listboxActiveView.SelectedItem as ResourceInfoModel;
					SelectedRecordId = mdlSelected != null ? (long?)mdlSelected.RecordId : null;

					SelectedRecordIds = m_listboxActiveView.SelectedItems.Cast<DataModel>()
						.OfType<ResourceInfoModel>().Select((mdl) => mdl.RecordId).Distinct().ToList().AsReadOnly();
				}
			}
		}

		private void UpdateColumnHeaderTemplate(GridViewColumn column, LibraryCatalogSortDirection direction)
		{
			column.HeaderTemplate = ((direction == LibraryCatalogSortDirection.Ascending) ? FindResource("HeaderTemplateAscending") : FindResource("HeaderTemplateDescending")) as DataTemplate;
		}
		#endregion

		#region View Handlers

		void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			var colHeader = e.OriginalSource as GridViewColumnHeader;
			// Padding headers and headers without content are ignored.
			if (colHeader != null && colHeader.Role != GridViewColumnHeaderRole.Padding && colHeader.Content != null)
			{
				SortDetailsView((LibraryCatalogColumnHeader)colHeader.Content);
			}
		}

		/// <summary>
		/// Opens only the clicked record, whatever is selected.
		/// </summary>
		private void ResourceNavigateLink_Click(object sender, RoutedEventArgs e)
		{
			var element = (FrameworkElement)sender;
			var model = element.DataContext as ResourceInfoModel;
			if (model != null)
			{
				this.ExecuteCommand(OpenRecordsCommand, new[] { model.RecordId }.CreateReadOnlyCollection());
			}
		}

		private void GoButton_Click(object sender, RoutedEventArgs e)
		{
			var button = (Button)sender;
			var model = button.DataContext as ResourceInfoModel;
			if (model != null)
			{
				this.ExecuteCommand(OpenRecordsCommand, new[] { model.RecordId }.CreateReadOnlyCollection());
			}
		}

		/// <summary>
		/// The new column's index is its position in AllColumnFields among the columns shown plus
		/// the added one. With Title and Authors shown, adding Type gives [Type, Title, Authors]
		/// and index 0. The current grid columns, minus Rank and with their widths, take the new
		/// column at that index and replace Columns.
		/// </summary>
		[SuppressMessage("Microsoft.Security.INativeCodeAnalysis", "CA2109:ReviewVisibleEventHandlers")]
		private void ContextMenu_Checked(object sender, RoutedEventArgs e)
		{
			var item = (MenuItem)e.OriginalSource;
			var catalogColumnAdd = (LibraryCatalogColumnHeader)item.Header;

			var columns = Columns; // local copy to preserve order of operations for our sorting routine

			var catalogColumnsOrdered = AllColumnFields.Where(
				catalogColumn => catalogColumn == catalogColumnAdd || columns.Any(col => col.ColumnHeader == catalogColumn));
			int nIndex = catalogColumnsOrdered.ToList().IndexOf(catalogColumnAdd);

			var gridView = (GridView)DetailsView.View;
			var listColumns = gridView.Columns.Select(col => new { col, colHeader = (LibraryCatalogColumnHeader)col.Header })
				.Where(c => !((c.colHeader.AdditionalField != null && c.colHeader.AdditionalField == LibraryCatalogAdditionalField.Rank)))
					.Select(c => new LibraryCatalogViewColumn((LibraryCatalogColumnHeader)c.col.Header, c.col.Width)).ToList();

			listColumns.Insert(nIndex, new LibraryCatalogViewColumn(catalogColumnAdd));

			Columns.Clear();
			listColumns.ForEach(Columns.Add);

			// Changes to Columns' contents do not reach ColumnsChanged, so the grid is rebuilt
			// explicitly.
			UpdateGridViewColumns();
		}

		[SuppressMessage("Microsoft.Security.INativeCodeAnalysis", "CA2109:ReviewVisibleEventHandlers")]
		private void ContextMenu_Unchecked(object sender, RoutedEventArgs e)
		{
			var item = (MenuItem)e.OriginalSource;
			var fldRemove = (LibraryCatalogColumnHeader)item.Header;
			// First throws if no column has this header.
			Columns.Remove(Columns.First(col => col.ColumnHeader == fldRemove));

			UpdateGridViewColumns();
		}

		[SuppressMessage("Microsoft.Security.INativeCodeAnalysis", "CA2109:ReviewVisibleEventHandlers")]
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			var menu = (ContextMenu)sender;

			// Handlers are removed while the checks are synced from Columns, so setting IsChecked
			// does not add or remove columns, and then added back.
			menu.RemoveHandler(MenuItem.CheckedEvent, new RoutedEventHandler(ContextMenu_Checked));
			menu.RemoveHandler(MenuItem.UncheckedEvent, new RoutedEventHandler(ContextMenu_Unchecked));

			var configuredItems = menu.Items.OfType<LibraryCatalogColumnHeader>().Select(
				columnHeader => (MenuItem)menu.ItemContainerGenerator.ContainerFromItem(columnHeader));
			var columns = Columns; // local copy to preserve order of operations
			foreach (var item in configuredItems)
			{
				item.IsChecked = columns.Any(col => col.ColumnHeader == (LibraryCatalogColumnHeader)item.Header);
			}

			menu.AddHandler(MenuItem.CheckedEvent, new RoutedEventHandler(ContextMenu_Checked));
			menu.AddHandler(MenuItem.UncheckedEvent, new RoutedEventHandler(ContextMenu_Unchecked));
		}

		[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
		private void GridViewColumns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Skipped during UpdateGridViewColumns, so the rebuild is not written back into
			// Columns.
			if (!m_sbUpdatingColumns.Value) // no updates from grid view while we're performing our own updates.
			{
				UpdateColumnsForResizeOrReorder();
			}
		}

		private void GridViewColumn_WidthChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasChanged("Width") && !m_sbUpdatingColumns.Value)
			{
				UpdateColumnsForResizeOrReorder();
			}
		}

		/// <summary>
		/// Clicking a group header's toggle selects that header row.
		/// </summary>
		private void GroupedHeader_Clicked(object sender, EventArgs e)
		{
			var button = (System.Windows.Controls.Primitives.ToggleButton)sender;
			var item = button.FindAncestor<ListViewItem>();
			m_listboxActiveView.SelectedItem = item.Content;
		}

		/// <summary>
		/// Writes the grid's order and widths back into Columns by position. The rank column is
		/// skipped because Columns never holds it.
		/// </summary>
		private void UpdateColumnsForResizeOrReorder()
		{
			// update our column layout based on the new ordering and width of the columns;
			var gridView = (GridView)DetailsView.View;
			int i = 0;
			foreach (var col in gridView.Columns)
			{
				var colHeader = col.Header as LibraryCatalogColumnHeader;
				if (colHeader != null && (colHeader.AdditionalField == null || colHeader.AdditionalField != LibraryCatalogAdditionalField.Rank))
				{
					Columns[i++] = new LibraryCatalogViewColumn(colHeader, col.Width);
				}
			}
		}
		#endregion

		/// <summary>
		/// False until the first refresh fills the list and again after unload; while false,
		/// SelectedRecordId coercion does not touch the list.
		/// </summary>
		private bool m_bLoaded;

		private readonly Scoped<bool> m_sbInternalSelectedRecordUpdate;

		// A list of record IDs we pass to our LibraryCatalog for sorting
		private List<ResourceInfo> m_collFilterRecordIds;

		private HashSet<long> m_excludedRecordIds;
		private readonly Scoped<bool> m_sbUpdatingList;
		private readonly Scoped<bool> m_sbUpdatingColumns;
		/// <summary>
		/// The first entry is the primary sort and drives grouping, header arrows and rank
		/// handling; it must not be empty when a refresh runs.
		/// </summary>
		private LibraryCatalogViewSortDescription[] m_asortDescriptions;
		/// <summary>
		/// When set, the list holds group header rows followed by their collapsible records.
		/// </summary>
		private bool m_bGrouping;
		private readonly ObservableCollection<DataModel> m_collItems;
		private readonly ReadOnlyObservableCollection<DataModel> m_collItemsReadOnly;
		private AsyncWorkGroup m_workgroup;
		private AsyncWorkToken m_tokenRefreshRecords;
		/// <summary>
		/// The column showing a sort arrow, reset to the plain template when another column is
		/// sorted.
		/// </summary>
		private GridViewColumn m_columnLast;
		private readonly SharedBoolean m_sbIsWorking;
		/// <summary>
		/// Either DetailsView or TilesView, chosen by SetViewMode.
		/// </summary>
		private ListBox m_listboxActiveView;
		/// <summary>
		/// The canonical column order, used to filter Columns and to place newly added columns.
		/// </summary>
		private static readonly LibraryCatalogColumnHeader[] s_afieldAllColumns = { LibraryCatalogColumnHeader.Create(ResourceField.Added), 
																					  LibraryCatalogColumnHeader.Create(ResourceField.Type), 
																					  LibraryCatalogColumnHeader.Create(ResourceField.Title),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Authors),
																					  LibraryCatalogColumnHeader.Create(ResourceField.AuthorNameLast), 
																					  LibraryCatalogColumnHeader.Create(ResourceField.DateCreated),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Series),
																					  LibraryCatalogColumnHeader.Create(ResourceField.EditionInformation),
																					  LibraryCatalogColumnHeader.Create(ResourceField.AuthorNameFirst),
																					  LibraryCatalogColumnHeader.Create(ResourceField.PublicationDate),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Language),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Isbn),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Vendor),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Subjects),
																					  LibraryCatalogColumnHeader.Create(ResourceField.Topics),
																					  LibraryCatalogColumnHeader.Create(ResourceField.LastUpdated),
																					  LibraryCatalogColumnHeader.Create(LibraryCatalogAdditionalField.ObcGroupedByDeviceInstance),
																					  LibraryCatalogColumnHeader.Create(LibraryCatalogAdditionalField.EditionKind) 
																				  };

		public static ReadOnlyCollection<LibraryCatalogColumnHeader> AllColumnFields
		{
			get
			{
				// Wraps the static array in a new read-only view on each read.
				return Array.AsReadOnly(s_afieldAllColumns);
			}
		}

		/// <summary>
		/// Set when Open is requested during filter preparation; cleared by the next request or
		/// carried out after the refresh.
		/// </summary>
		private bool m_bDeferredOpen;

		/// <summary>
		/// True from RefreshRecords until the list is filled; lets the Loaded handler restart a
		/// refresh that did not finish.
		/// </summary>
		private bool m_bWorkStarted;

		/// <summary>
		/// Lets a new filter keep the rank sort in Details mode when the user last chose Rank.
		/// </summary>
		private bool m_bPreferRankSortInDetailsView;

		/// <summary>
		/// Title ascending is the fallback order and the secondary sort for every grouped or field
		/// sort.
		/// </summary>
		static LibraryCatalogViewSortDescription GetDefaultSort()
		{
			return new LibraryCatalogViewSortDescription(ResourceField.Title, null, LibraryCatalogSortDirection.Ascending);
		}
	}
}
