/*
 * A ListBox whose items can be dragged out and dropped in to reorder or insert them. When a drag
 * starts through DragDropSource and the pressed element was Draggable, OnDragStart packs the item
 * into an ItemInsertionRequest, runs DragStartBehavior and later DragFinishBehavior. While a drag
 * passes over, the control reads a request or an AllowedDropTypes value and asks DropBehavior
 * whether to accept it. It also shows an InsertionAdorner before or after the item under the
 * cursor. On drop it computes the target index and effect and hands the request to DropBehavior.
 * DragStartCancelsSelection moves selection from mouse down to mouse up, so a drag doesn't change
 * it.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System;
  using System.Collections;
  using System.Collections.ObjectModel;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using Sytato.Utility.ViewModels;

  public sealed class DragDropItemsControl : ListBox
  {
    public static readonly DependencyProperty DragStartBehaviorProperty = DependencyPropertyUtility.Register<IBehavior, DragDropItemsControl>("DragStartBehavior", (IBehavior)null);
    public static readonly DependencyProperty DragStartCancelsSelectionProperty = DependencyPropertyUtility.Register<bool, DragDropItemsControl>("DragStartCancelsSelection", false);
    public static readonly DependencyProperty DropBehaviorProperty = DependencyPropertyUtility.Register<IBehavior, DragDropItemsControl>("DropBehavior", (IBehavior)null);
    public static readonly DependencyProperty DragFinishBehaviorProperty = DependencyPropertyUtility.Register<IBehavior, DragDropItemsControl>("DragFinishBehavior", (IBehavior)null);
    public static readonly DependencyProperty DisplayInsertionAdornerProperty = DependencyPropertyUtility.Register<bool, DragDropItemsControl>("DisplayInsertionAdorner", true);
    public static readonly DependencyProperty InsertionAdornerOrientationProperty = DependencyPropertyUtility.Register<Orientation, DragDropItemsControl>("InsertionAdornerOrientation", Orientation.Horizontal);
    public static readonly DependencyProperty AllowedEffectsProperty = DependencyPropertyUtility.Register<DragDropEffects, DragDropItemsControl>("AllowedEffects", DragDropEffects.Move);
    /// <summary>
    /// This effect is used whenever the Ctrl copy case doesn't apply; by default it combines Copy
    /// and Move.
    /// </summary>
    public static readonly DependencyProperty DefaultEffectProperty = DependencyPropertyUtility.Register<DragDropEffects, DragDropItemsControl>("DefaultEffect", DragDropEffects.Copy | DragDropEffects.Move);
    /// <summary>
    /// Attached and inherited, so setting it false on an element also blocks drags that start from
    /// its descendants; it is read on mouse down.
    /// </summary>
    public static readonly DependencyProperty DraggableProperty = DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(DragDropItemsControl), "Draggable", true, FrameworkPropertyMetadataOptions.Inherits);

    /// <summary>
    /// Types accepted when the data carries no ItemInsertionRequest, tried in the order they were
    /// added.
    /// </summary>
    private readonly Collection<Type> m_collAllowedDropTypes;
    private InsertionAdorner m_adorner;
    /// <summary>
    /// Index of the item pressed while DragStartCancelsSelection is on. It becomes the selection on
    /// mouse up and is cleared when a drag starts.
    /// </summary>
    private int? m_nItemToSelect;
    /// <summary>
    /// Draggable value of the element last pressed, captured in OnPreviewMouseDown before any drag
    /// can start.
    /// </summary>
    private bool m_bCanDrag;

    /// <summary>
    /// AllowDrop turns on the drop events below, and the drag start handler receives drags begun on
    /// containers that raise DragDropSource events.
    /// </summary>
    public DragDropItemsControl()
    {
      AllowDrop = true;

      DragDropSource.AddDragStartHandler(this, OnDragStart);

      m_collAllowedDropTypes = new Collection<Type>();
    }

    #region DependencyObject members

    /// <summary>
    /// Marks each generated item container to raise drag source events and attaches the preview
    /// mouse handlers that DragStartCancelsSelection relies on.
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
      DependencyObject container = base.GetContainerForItemOverride();
      DragDropSource.SetRaisesEvents(container, true);
      
      ElementUtility.AddHandler(container, PreviewMouseDownEvent, new MouseButtonEventHandler(ListBoxItem_OnPreviewMouseDown));
      ElementUtility.AddHandler(container, PreviewMouseUpEvent, new MouseButtonEventHandler(ListBoxItem_OnPreviewMouseUp));

      return container;
    }

    #endregion

    #region UIElement members

    /// <summary>
    /// The drop is refused with effect None when no request can be read, or when DropBehavior is
    /// missing or declines. A drop on the first 60% of an item inserts at that item's index,
    /// otherwise after it, and a drop outside any item appends at Items.Count. For example, with
    /// three items a drop on the end part of item 1 gives index 2.
    /// </summary>
    protected override void OnDrop(DragEventArgs e)
    {
      ItemInsertionRequest request = GetInsertionRequest(e.Data);

      if (request == null || DropBehavior == null || !DropBehavior.CanExecute(request))
      {
        e.Effects = DragDropEffects.None;
        return;
      }

      ClearAdorner();

      int index;

      // The predicate keeps only items whose nearest ListBox is this control, so items of a nested
      // list are skipped.
      ListBoxItem item = VisualTreeUtility.FindAncestorOrSelf<ListBoxItem>((DependencyObject)e.OriginalSource, x => VisualTreeUtility.FindAncestor<ListBox>(x) == this);
      if (item != null)
      {
        Point pt = e.GetPosition(item);
        if (IsPositionBefore(pt, item))
        {
          index = ListBoxItemUtility.GetIndex(item);
          // A negative index from GetIndex is raised by one, so -1 becomes 0.
          if (index < 0)
          {
            ++index;
          }
        }
        else
        {
          index = ListBoxItemUtility.GetIndex(item) + 1;
        }
      }
      else
      {
        index = Items.Count;
      }

      // is this a copy?
      request.TargetIndex = index;
      if (DropBehavior != null)
      {
        // Copy needs the key state to be exactly Ctrl, and Copy must be allowed by both this
        // control and the source; otherwise DefaultEffect applies.
        if (e.KeyStates == DragDropKeyStates.ControlKey && IsAllowed(e, DragDropEffects.Copy))
        {
          request.Effect = DragDropEffects.Copy;
        }
        else
        {
          request.Effect = DefaultEffect;
        }
        DropBehavior.Execute(request);
      }
      else
      {
        IList items = ItemsSource as IList;
        if (items == null || request.Item == null)
        {
          return;
        }

        // When the item already sits in the list, removing it shifts later positions down, so the
        // target is lowered by one. For example, moving item 0 to index 3 inserts it at 2.
        int previousIndex = items.IndexOf(request.Item);
        if (previousIndex >= 0)
        {
          items.RemoveAt(previousIndex);
          if (previousIndex < index)
          {
            --index;
          }
        }

        items.Insert(index, request.Item);
      }
      // Asks WPF to re-query CanExecute on commands, since the list contents may have changed.
      CommandManager.InvalidateRequerySuggested();
      e.Handled = true;
    }

    protected override void OnDragLeave(DragEventArgs e)
    {
      base.OnDragLeave(e);
      // Removes the insertion marker once the cursor leaves the list.
      ClearAdorner();
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
      DoDragOver(e);
    }

    protected override void OnDragOver(DragEventArgs e)
    {
      DoDragOver(e);
    }

    /// <summary>
    /// Shared by enter and over: it checks acceptance the same way OnDrop does, replaces the
    /// previous adorner with one for the current position, and sets the cursor effect.
    /// </summary>
    private void DoDragOver(DragEventArgs e)
    {
      ItemInsertionRequest request = GetInsertionRequest(e.Data);

      if (request == null || DropBehavior == null || !DropBehavior.CanExecute(request))
      {
        e.Effects = DragDropEffects.None;
        return;
      }

      ClearAdorner();

      bool displayAdorner = DisplayInsertionAdorner;

      ListBoxItem item = VisualTreeUtility.FindAncestorOrSelf<ListBoxItem>((DependencyObject)e.OriginalSource, x => VisualTreeUtility.FindAncestor<ListBox>(x) == this);
      if (item != null)
      {
        Point pt = e.GetPosition(item);
        if (IsPositionBefore(pt, item))
        {
          if (displayAdorner)
          {
            m_adorner = new InsertionAdorner(item, InsertionAdornerOrientation, DropLocation.Before);
          }
        }
        else
        {
          if (displayAdorner)
          {
            m_adorner = new InsertionAdorner(item, InsertionAdornerOrientation, DropLocation.After);
          }
        }
      }
      else
      {
        // dragged over empty area
        // if the cursor is before all items, show adorner in the first item
        // if the cursor is after all items, show adorner in the last item

        Point pt = e.GetPosition(this);
        // Outside any item, a cursor before the first item's top-left puts the marker before item
        // 0, otherwise after the last item. An empty list puts the marker after the control
        // itself.
        bool isBeforeFirstItem = IsPositionBeforeFirstItem(pt);

        int target = isBeforeFirstItem
          ? 0
          : Items.Count - 1;

        // Items.Count is 0 when the listbox is empty
        UIElement targetElement = ItemContainerGenerator != null && this.Items.Count > 0
          ? (UIElement)ItemContainerGenerator.ContainerFromIndex(target)
          : this;

        if (displayAdorner)
        {
          m_adorner = new InsertionAdorner(targetElement, InsertionAdornerOrientation, isBeforeFirstItem
            ? DropLocation.Before
            : DropLocation.After);
        }
      }

      e.Handled = true;

      // During the drag the left button is still held, so Copy here needs exactly Ctrl plus the
      // left button.
      if (e.KeyStates == (DragDropKeyStates.ControlKey | DragDropKeyStates.LeftMouseButton) && IsAllowed(e, DragDropEffects.Copy))
      {
        e.Effects = DragDropEffects.Copy;
      }
      else
      {
        e.Effects = DefaultEffect;
      }
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
      DependencyObject obj = (DependencyObject)e.OriginalSource;
      // Read before base handling, so OnDragStart can later refuse drags from elements marked as
      // not draggable.
      m_bCanDrag = GetDraggable(obj);
      
      base.OnPreviewMouseDown(e);
    }

    #endregion

    public Collection<Type> AllowedDropTypes
    {
      get
      {
        return m_collAllowedDropTypes;
      }
    }

    public IBehavior DragStartBehavior
    {
      get
      {
        return GetValue(DragStartBehaviorProperty) as IBehavior;
      }

      set
      {
        SetValue(DragStartBehaviorProperty, value);
      }
    }

    public bool DragStartCancelsSelection
    {
      get
      {
        return (bool)GetValue(DragStartCancelsSelectionProperty);
      }

      set
      {
        SetValue(DragStartCancelsSelectionProperty, value);
      }
    }

    public IBehavior DropBehavior
    {
      get
      {
        return GetValue(DropBehaviorProperty) as IBehavior;
      }

      set
      {
        SetValue(DropBehaviorProperty, value);
      }
    }

    public IBehavior DragFinishBehavior
    {
      get
      {
        return GetValue(DragFinishBehaviorProperty) as IBehavior;
      }

      set
      {
        SetValue(DragFinishBehaviorProperty, value);
      }
    }

    public bool DisplayInsertionAdorner
    {
      get
      {
        return (bool)GetValue(DisplayInsertionAdornerProperty);
      }

      set
      {
        SetValue(DisplayInsertionAdornerProperty, value);
      }
    }

    public Orientation InsertionAdornerOrientation
    {
      get
      {
        return (Orientation)GetValue(InsertionAdornerOrientationProperty);
      }

      set
      {
        SetValue(InsertionAdornerOrientationProperty, value);
      }
    }

    public DragDropEffects AllowedEffects
    {
      get
      {
        return (DragDropEffects)GetValue(AllowedEffectsProperty);
      }

      set
      {
        SetValue(AllowedEffectsProperty, value);
      }
    }

    public DragDropEffects DefaultEffect
    {
      get
      {
        return (DragDropEffects)GetValue(DefaultEffectProperty);
      }

      set
      {
        SetValue(DefaultEffectProperty, value);
      }
    }

    public static bool GetDraggable(DependencyObject d)
    {
      return (bool)d.GetValue(DraggableProperty);
    }

    public static void SetDraggable(DependencyObject d, bool value)
    {
      d.SetValue(DraggableProperty, value);
    }

    /// <summary>
    /// An ItemInsertionRequest in the data takes priority. Otherwise the first AllowedDropTypes
    /// entry present is wrapped in a new request with source index -1. Returns null when nothing
    /// matches.
    /// </summary>
    private ItemInsertionRequest GetInsertionRequest(IDataObject data)
    {
      ItemInsertionRequest request = DataObjectUtility.GetData<ItemInsertionRequest>(data);
      if (request == null && m_collAllowedDropTypes.Count > 0)
      {
        foreach (var type in m_collAllowedDropTypes)
        {
          if (DataObjectUtility.IsDataPresent(data, type))
          {
            request = new ItemInsertionRequest(data.GetData(type), -1);
            break;
          }
        }
      }

      return request;
    }

    /// <summary>
    /// Marking the event handled stops the ListBox from selecting on press; only the item's index
    /// is remembered.
    /// </summary>
    private void ListBoxItem_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (DragStartCancelsSelection)
      {
        ListBoxItem item = sender as ListBoxItem;
        if (item != null)
        {
          m_nItemToSelect = ListBoxItemUtility.GetIndex(item);
          e.Handled = true;
        }
      }
    }
    
    /// <summary>
    /// Completes the deferred selection if no drag cleared m_nItemToSelect, and moves focus to the
    /// selected container.
    /// </summary>
    private void ListBoxItem_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      if (DragStartCancelsSelection && m_nItemToSelect.HasValue)
      {
        SelectedIndex = m_nItemToSelect.Value;
        FocusManager.SetFocusedElement(this, (ListBoxItem)ItemContainerGenerator.ContainerFromIndex(SelectedIndex));
        m_nItemToSelect = null;
      }
    }

    /// <summary>
    /// A drag from a non-draggable element gets effect None. Otherwise the original source must be
    /// a ListBoxItem, whose content and index form the request, and DragStartBehavior may fill
    /// CommandFeedback. If it sets a command, a CommandDragData is added to the data as well. The
    /// finish handler is attached once per drag.
    /// </summary>
    private void OnDragStart(object sender, DragStartEventArgs e)
    {
      if (m_bCanDrag)
      {
        // Cancels any deferred selection, so releasing the button after the drag doesn't select
        // the pressed item.
        m_nItemToSelect = null;

        if (e.Data == null)
        {
          e.Data = new DataObject();
        }

        ListBoxItem item = (ListBoxItem)e.OriginalSource;
        ItemInsertionRequest request = new ItemInsertionRequest(item.Content, ListBoxItemUtility.GetIndex(item));

        e.Data.SetData(request);
        if (DragStartBehavior != null)
        {
          DragStartBehavior.Execute(request);
        }

        if (request.CommandFeedback.HasCommand)
        {
          e.Data.SetData(new CommandDragData(request.CommandFeedback.Command as ICommand, request.CommandFeedback.Parameter));
        }

        e.Effects = AllowedEffects;

        e.Finished += new DragFinishEventHandler(DragFinished);

        e.Handled = true;
      }
      else
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
      }
    }

    private void DragFinished(object sender, DragFinishEventArgs e)
    {
      if (DragFinishBehavior != null)
      {
        DragFinishBehavior.Execute(e);
      }
    }

    private void ClearAdorner()
    {
      // Disposes the current insertion adorner; called before a new one is made and on leave and
      // drop.
      DisposableUtility.Dispose(ref m_adorner);
    }

    /// <summary>
    /// With Horizontal orientation it compares Y against 60% of the item height, otherwise X
    /// against 60% of the width. For example, on a 20-pixel-high item any Y below 12 counts as
    /// before.
    /// </summary>
    private bool IsPositionBefore(Point ptCursor, ListBoxItem item)
    {
      if (InsertionAdornerOrientation != Orientation.Horizontal)
      {
        return ptCursor.X < item.ActualWidth * 0.6;
      }

      return ptCursor.Y < item.ActualHeight * 0.6;
    }

    /// <summary>
    /// Uses the first container's top-left in this control's coordinates; returns false when there
    /// are no items or no container.
    /// </summary>
    private bool IsPositionBeforeFirstItem(Point ptCursor)
    {
      UIElement firstItem = Items.Count > 0 && ItemContainerGenerator != null 
        ? (UIElement)ItemContainerGenerator.ContainerFromIndex(0) 
        : null;

      if (firstItem != null)
      {
        Point pt = firstItem.TransformToAncestor(this).Transform(new Point(0.0, 0.0));
        if (InsertionAdornerOrientation != Orientation.Horizontal)
        {
          return ptCursor.X < pt.X;
        }

        return ptCursor.Y < pt.Y;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// An effect is allowed only if this control's AllowedEffects and the source's allowed effects
    /// both contain every flag of it.
    /// </summary>
    private bool IsAllowed(DragEventArgs e, DragDropEffects effect)
    {
      return ((AllowedEffects & effect) == effect && (e.AllowedEffects & effect) == effect);
    }
  }
}
