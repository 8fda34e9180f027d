/*
 * A WPF control that hosts tiled tab controls and hands almost all of its behaviour to a
 * TiledFrameImpl object created in the constructor. Changes to the Layout and MaximizedTabControl
 * dependency properties are pushed into that object, while PanelSource lives only there. Keyboard
 * focus arriving inside the frame, and the previous and next tile commands, are first resolved to
 * the enclosing tab item, tab control and frame by FindTiledFrameAncestors before the impl is
 * told. Subclasses can supply their own tab control and tab item types through the two Core
 * factory methods.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using Sytato.Utility.Logging;
  using Sytato.Utility.ViewModels;

  public class TiledFrame : Control, ITiledFrame
  {
    static TiledFrame()
    {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TiledFrame), new FrameworkPropertyMetadata(typeof(TiledFrame)));
      // The frame itself takes no focus, so focus lands on descendants; because GotKeyboardFocus
      // bubbles, the class handler registered below still runs when a child inside the frame gains
      // focus.
      UIElement.FocusableProperty.OverrideMetadata(typeof(TiledFrame), new FrameworkPropertyMetadata(false));

      ElementUtility.RegisterClassHandler<TiledFrame, KeyboardFocusChangedEventArgs>(
        UIElement.GotKeyboardFocusEvent,
        (frame, e) => { frame.TiledFrame_GotKeyboardFocus(); });
    }

    public TiledFrame()
    {
      // Only the previous and next tile commands are bound on the frame itself; the other commands
      // declared at the end of the class get no binding here.
      CommandBindings.Add(new CommandBinding(PreviousTileCommand, PreviousTileCommand_Executed));
      CommandBindings.Add(new CommandBinding(NextTileCommand, NextTileCommand_Executed));

      m_impl = new TiledFrameImpl(this);
    }

    /// <summary>
    /// Lets a caller or subclass supply its own impl; the factory receives this frame after its
    /// command bindings have been added.
    /// </summary>
    public TiledFrame(Func<TiledFrame, TiledFrameImpl> fnCreateImpl)
    {
      CommandBindings.Add(new CommandBinding(PreviousTileCommand, PreviousTileCommand_Executed));
      CommandBindings.Add(new CommandBinding(NextTileCommand, NextTileCommand_Executed));

      m_impl = fnCreateImpl(this);
    }

    /// <summary>
    /// Not a dependency property: the value is stored only in the impl, so it cannot be a binding
    /// target or styled.
    /// </summary>
    public TiledFramePanelSource PanelSource
    {
      get
      {
        return m_impl.PanelSource;
      }

      set
      {
        m_impl.PanelSource = value;
      }
    }

    public TiledFrameLayout Layout
    {
      get { return (TiledFrameLayout)GetValue(LayoutProperty); }
      set { SetValue(LayoutProperty, value); }
    }

    public ITiledFrameGrid Grid
    {
      get
      {
        // Searched in the visual tree on every access rather than cached.
        return this.FindDescendant<TiledFrameGrid>();
      }
    }

    public Size BoundarySize
    {
      get { return (Size)GetValue(BoundarySizeProperty); }
      set { SetValue(BoundarySizeProperty, value); }
    }

    public TiledFrameTabControl MaximizedTabControl
    {
      get { return (TiledFrameTabControl)GetValue(MaximizedTabControlProperty); }
      set { SetValue(MaximizedTabControlProperty, value); }
    }

    /// <summary>
    /// Works outward in three steps: the tab item holding d, then the tab control above that item
    /// (or above d when there is no item), then the frame above that. For a text box inside a tab
    /// item, ti is that item, tc its tab control and frame the enclosing frame. The result is true
    /// whenever a frame is found, even if tc and ti are null.
    /// </summary>
    public static bool FindTiledFrameAncestors(DependencyObject d, out TiledFrame frame, out TiledFrameTabControl tc, out TiledFrameTabItem ti)
    {
      ti = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabItem>(d);
      tc = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(ti ?? d);
      Debug.Assert((ti == null) || (tc != null));
      frame = VisualTreeUtility.FindAncestorOrSelf<TiledFrame>(tc ?? d);
      return frame != null;
    }

    public bool CanConvertDropData(IDataObject data)
    {
      return m_impl.CanConvertDropData(data);
    }

    public TiledFramePanelsData ConvertDropData(IDataObject data)
    {
      return m_impl.ConvertDropData(data);
    }

    public bool CanDuplicatePanel(TiledFramePanel panel)
    {
      return m_impl.CanDuplicatePanel(panel);
    }

    public TiledFramePanel DuplicatePanel(TiledFramePanel panel)
    {
      return m_impl.DuplicatePanel(panel);
    }

    public ITiledFrameTabControl CreateTabControl()
    {
      return CreateTabControlCore();
    }

    public ITiledFrameTabItem CreateTabItem()
    {
      return CreateTabItemCore();
    }

    public void AttachTabControl(ITiledFrameTabControl tc)
    {
      m_impl.AttachTabControl(tc);
    }

    public void DetachTabControl(ITiledFrameTabControl tc)
    {
      m_impl.DetachTabControl(tc);
    }

    protected virtual TiledFrameTabControl CreateTabControlCore()
    {
      return new TiledFrameTabControl(this);
    }

    protected virtual TiledFrameTabItem CreateTabItemCore()
    {
      return new TiledFrameTabItem();
    }

    private void TiledFrame_GotKeyboardFocus()
    {
      // Reads the element that actually holds focus rather than the event's source.
      var d = Keyboard.FocusedElement as DependencyObject;
      if (d != null)
      {
        Log.Debug("TiledFrame_GotKeyboardFocus, so promoting panel: " + VisualTreeUtility.GetAncestryAsString(d));
        TiledFrame frame;
        TiledFrameTabControl tc;
        TiledFrameTabItem ti;
        if (FindTiledFrameAncestors(d, out frame, out tc, out ti))
        {
          m_impl.PanelGotKeyboardFocus(frame, tc, ti);
        }
      }
    }

    private void TiledFrame_LayoutChanged(TiledFrameLayout layoutOld, TiledFrameLayout layoutNew)
    {
      m_impl.Layout = layoutNew;
    }

    private void TiledFrame_MaximizedTabControlChanged(TiledFrameTabControl tcOld, TiledFrameTabControl tcNew)
    {
      m_impl.MaximizedTabControl = tcNew;
    }

    private void PreviousTileCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      TiledFrame frame;
      TiledFrameTabControl tc;
      TiledFrameTabItem ti;
      if (FindTiledFrameAncestors(e.OriginalSource as DependencyObject, out frame, out tc, out ti))
      {
        // Checks that the nearest enclosing frame is this one, which matters when frames are
        // nested inside each other.
        Verify.AreSame(frame, this);
        m_impl.SelectPreviousTile(frame, tc, ti);
      }
    }

    private void NextTileCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      TiledFrame frame;
      TiledFrameTabControl tc;
      TiledFrameTabItem ti;
      if (FindTiledFrameAncestors(e.OriginalSource as DependencyObject, out frame, out tc, out ti))
      {
        Verify.AreSame(frame, this);
        m_impl.SelectNextTile(frame, tc, ti);
      }
    }

    /// <summary>
    /// Defaults to null; each change is forwarded to the impl by TiledFrame_LayoutChanged.
    /// </summary>
    public static readonly DependencyProperty LayoutProperty = DependencyPropertyUtility.Register<
      TiledFrameLayout, TiledFrame>("Layout", null, FrameworkPropertyMetadataOptions.None, 
      (TiledFrame d) => d.TiledFrame_LayoutChanged);

    /// <summary>
    /// Shares the grid's property through AddOwner instead of registering a separate one.
    /// </summary>
    public static readonly DependencyProperty BoundarySizeProperty = TiledFrameGrid.BoundarySizeProperty.AddOwner(typeof(TiledFrame));

    public static readonly DependencyProperty MaximizedTabControlProperty = DependencyPropertyUtility.Register<
      TiledFrameTabControl, TiledFrame>("MaximizedTabControl", null, FrameworkPropertyMetadataOptions.None, 
      (TiledFrame d) => d.TiledFrame_MaximizedTabControlChanged);

    /// <summary>
    /// Bound to Ctrl+F4 as its default input gesture.
    /// </summary>
    public static readonly RoutedCommand ClosePanelCommand = new RoutedCommand("ClosePanel", typeof(TiledFrame), 
      new InputGestureCollection() { new KeyGesture(Key.F4, ModifierKeys.Control) });

    public static readonly RoutedCommand CloseTileCommand = new RoutedCommand("CloseTile", typeof(TiledFrame));
    public static readonly RoutedCommand PreviousPanelInTileCommand = new RoutedCommand("PreviousPanelInTile", typeof(TiledFrame));
    public static readonly RoutedCommand NextPanelInTileCommand = new RoutedCommand("NextPanelInTile", typeof(TiledFrame));
    public static readonly RoutedCommand PreviousTileCommand = new RoutedCommand("PreviousTile", typeof(TiledFrame));
    public static readonly RoutedCommand NextTileCommand = new RoutedCommand("NextTile", typeof(TiledFrame));
    /// <summary>
    /// Assigned once in either constructor, and every delegating member reads it.
    /// </summary>
    private readonly TiledFrameImpl m_impl;
    private static readonly Logger Log = LogManager.GetLogger("TiledFrame");
  }
}
