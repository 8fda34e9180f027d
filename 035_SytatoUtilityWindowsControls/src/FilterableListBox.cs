/*
 * A ListBox that shows a filtered copy of a list given from outside. The caller puts the full list
 * in FilterableItemsSource and a predicate in Filter, while the control's own ItemsSource stays a
 * private observable collection. A new source, new filter text, a new predicate, or an Updated
 * event from the attached UserTitleFilter each lead to UpdateFilter. UpdateFilter clears and
 * refills that collection, then lets GetSelectedItemFromFilteredItems pick the selection when one
 * is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Windows.Controls
{
  public class FilterableListBox : ListBox
  {
    #region DEPENDENCY PROPERTIES

    /// <summary>
    /// The third argument names the instance method that receives the old and new list whenever a
    /// different list is assigned.
    /// </summary>
    public static DependencyProperty FilterableItemsSourceProperty =
      DependencyPropertyUtility<FilterableListBox>.Register
      (
      x => x.FilterableItemsSource,
      null,
      x => x.FilterableItemsSource_PropertyChanged
      );

    public IList FilterableItemsSource
    {
      get { return (IList)GetValue(FilterableItemsSourceProperty); }
      set { SetValue(FilterableItemsSourceProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty FilterTextProperty =
      DependencyPropertyUtility<FilterableListBox>.Register
      (
      x => x.FilterText,
      null,
      x => x.FilterTextChanged
      );

    public string FilterText
    {
      get { return (string)GetValue(FilterTextProperty); }
      set { SetValue(FilterTextProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty UserTitleFilterProperty =
      DependencyPropertyUtility<FilterableListBox>.Register
      (
      x => x.UserTitleFilter,
      null,
      x => x.UserTitleFilter_PropertyChanged
      );

    public UserTitleFilter UserTitleFilter
    {
      get { return (UserTitleFilter)GetValue(UserTitleFilterProperty); }
      set { SetValue(UserTitleFilterProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty FilterProperty =
      DependencyPropertyUtility<FilterableListBox>.Register
      (
      x => x.Filter,
      null,
      x => x.Filter_PropertyChanged
      );

    public Func<object, bool> Filter
    {
      get { return (Func<object, bool>)GetValue(FilterProperty); }
      set { SetValue(FilterProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty GetSelectedItemFromFilteredItemsProperty =
      DependencyPropertyUtility<FilterableListBox>.Register
      (
      x => x.GetSelectedItemFromFilteredItems,
      null
      );

    public Func<IList, object> GetSelectedItemFromFilteredItems
    {
      get { return (Func<IList, object>)GetValue(GetSelectedItemFromFilteredItemsProperty); }
      set { SetValue(GetSelectedItemFromFilteredItemsProperty, value); }
    }

    #endregion

    /// <summary>
    /// Filled in place by UpdateFilter rather than replaced, so the ItemsSource link made in the
    /// constructor keeps showing current results.
    /// </summary>
    private readonly ObservableCollection<object> m_collFilteredItemsSource = ObservableCollectionUtility.Create<object>();

    public FilterableListBox()
    {
      ItemsSource = m_collFilteredItemsSource;
    }

    private void FilterableItemsSource_PropertyChanged(IList oldSource, IList newSource)
    {
      UpdateFilter();
    }

    /// <summary>
    /// FilterText only triggers a rebuild; UpdateFilter never reads it, so the predicate in Filter
    /// has to consult the text itself if it should matter.
    /// </summary>
    private void FilterTextChanged(string oldText, string newText)
    {
      UpdateFilter();
    }

    /// <summary>
    /// Moves the Updated subscription from the old filter object to the new one, so a replaced
    /// filter stops rebuilding this list; swapping filters does not rebuild by itself.
    /// </summary>
    private void UserTitleFilter_PropertyChanged(UserTitleFilter oldFilter, UserTitleFilter newFilter)
    {
      if (oldFilter != null)
      {
        oldFilter.Updated -= UserTitleFilter_Updated;
      }

      if (newFilter != null)
      {
        newFilter.Updated += UserTitleFilter_Updated;
      }
    }

    private void UserTitleFilter_Updated(object sender, EventArgs e)
    {
      UpdateFilter();
    }

    private void Filter_PropertyChanged(Func<object, bool> oldFunc, Func<object, bool> newFunc)
    {
      UpdateFilter();
    }

    private void UpdateFilter()
    {
      // Each call is a full rebuild: every source item is tested again, so the work grows with the
      // size of the source on each trigger.
      m_collFilteredItemsSource.Clear();

      Func<object, bool> filter = Filter;

      foreach (object item in FilterableItemsSource.EmptyIfNull())
      {
        // A null Filter shows every item; with source [a, b, c] and a filter accepting only b, the
        // list ends up as [b].
        bool bVisible = (filter == null || filter(item));
        if (bVisible)
        {
          m_collFilteredItemsSource.Add(item);
        }
      }

      // The chooser gets the filtered collection and runs only when at least one item passed; an
      // empty result leaves SelectedItem as it was.
      if (m_collFilteredItemsSource.Count > 0 && GetSelectedItemFromFilteredItems != null)
      {
        SelectedItem = GetSelectedItemFromFilteredItems(m_collFilteredItemsSource);
      }
    }
  }
}
