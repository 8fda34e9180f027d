/*
 * Displays one diagram node model as a clickable control and exposes its layout through
 * IDiagramNodeView. Assigning Model picks the node's style from a resource key built from the
 * model's Class, so the look follows the model. Applying the template finds the PART_Content
 * element; until then HasContentPart is false and TranslateContentPoint throws. SnapOffsetX and
 * SnapOffsetY are fractions clamped to 0..1, and GetSnapPoint passes the node to
 * DiagramNodeViewImpl to compute its snap point.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using Sytato.Utility;
  using Sytato.Utility.ViewModels;

  public class DiagramNode : ButtonBase, IDiagramNodeView
  {
    public static readonly DependencyProperty HighlightedProperty = DependencyPropertyUtility.Register<bool, DiagramNode>("Highlighted", false);
    /// <summary>
    /// A change of Model runs ModelPropertyChanged, which swaps the style; the default value is
    /// null.
    /// </summary>
    public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.Register<DiagramNodeModel, DiagramNode>("Model", (DiagramNodeModel)null, x => x.ModelPropertyChanged);
    /// <summary>
    /// The default 0.5 is the middle of the node; AffectsParentMeasure makes the parent measure
    /// again whenever the offset changes.
    /// </summary>
    public static readonly DependencyProperty SnapOffsetXProperty = DependencyPropertyUtility.Register<double, DiagramNode>("SnapOffsetX", 0.5, FrameworkPropertyMetadataOptions.AffectsParentMeasure, default(Func<DiagramNode, Action<double, double>>), x => x.CoerceSnapOffsetProperty);
    public static readonly DependencyProperty SnapOffsetYProperty = DependencyPropertyUtility.Register<double, DiagramNode>("SnapOffsetY", 0.5, FrameworkPropertyMetadataOptions.AffectsParentMeasure, default(Func<DiagramNode, Action<double, double>>), x => x.CoerceSnapOffsetProperty);

    private UIElement m_content;

    static DiagramNode()
    {
      // Makes the control look up its default template under its own type key instead of the
      // ButtonBase one.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DiagramNode), new FrameworkPropertyMetadata(typeof(DiagramNode)));
    }

    /// <summary>
    /// The model must not be null, because IsNavigable is read right after the assignment; a
    /// navigable model gets a hand cursor.
    /// </summary>
    public DiagramNode(DiagramNodeModel model)
    {
      Model = model;
      if (model.IsNavigable)
      {
        Cursor = Cursors.Hand;
      }
    }

    #region Dependency Properties

    public bool Highlighted
    {
      get
      {
        return (bool)GetValue(HighlightedProperty);
      }

      set
      {
        SetValue(HighlightedProperty, value);
      }
    }

    public DiagramNodeModel Model
    {
      get
      {
        return (DiagramNodeModel)GetValue(ModelProperty);
      }

      set
      {
        SetValue(ModelProperty, value);
      }
    }

    /// <summary>
    /// A dynamic resource reference resolves the style under "&lt;Class&gt;NodeStyle" and follows
    /// later resource changes. For example, Class "Server" gives "ServerNodeStyle". A null model
    /// falls back to the default style.
    /// </summary>
    private void ModelPropertyChanged(DiagramNodeModel oldValue, DiagramNodeModel newValue)
    {
      if (newValue != null)
      {
        SetResourceReference(FrameworkElement.StyleProperty, StringUtility.FormatInvariant("{0}NodeStyle", newValue.Class));
      }
      else
      {
        ClearValue(FrameworkElement.StyleProperty);
      }
    }

    public double SnapOffsetX
    {
      get
      {
        return (double)GetValue(SnapOffsetXProperty);
      }

      set
      {
        SetValue(SnapOffsetXProperty, value);
      }
    }

    public double SnapOffsetY
    {
      get
      {
        return (double)GetValue(SnapOffsetYProperty);
      }

      set
      {
        SetValue(SnapOffsetYProperty, value);
      }
    }

    /// <summary>
    /// Clamps the offset into 0..1: -0.2 becomes 0, 1.5 becomes 1.0, and 0.3 stays unchanged.
    /// </summary>
    private object CoerceSnapOffsetProperty(double value)
    {
      return value < 0.0 
        ? 0 
        : value > 1.0 
          ? 1.0 
          : value;
    }

    public Point GetSnapPoint()
    {
      return DiagramNodeViewImpl.GetSnapPoint(this);
    }

    #endregion

    #region IDiagramNodeView members

    /// <summary>
    /// True only after OnApplyTemplate has found a PART_Content element in the current template.
    /// </summary>
    public bool HasContentPart
    {
      get
      {
        return m_content != null;
      }
    }

    /// <summary>
    /// Returns Size.Empty rather than a zero size when there is no content part, so callers can
    /// tell the two cases apart.
    /// </summary>
    public Size ContentRenderSize
    {
      get
      {
        return HasContentPart
          ? m_content.RenderSize
          : Size.Empty;
      }
    }

    /// <summary>
    /// Maps a point from the content part's coordinates into the node's own coordinates, and throws
    /// InvalidOperationException before the template supplies PART_Content.
    /// </summary>
    public Point TranslateContentPoint(Point ptSnap)
    {
      if (m_content == null)
      {
        throw new System.InvalidOperationException();
      }

      return m_content.TranslatePoint(ptSnap, this);
    }

    #endregion

    #region UIElement members

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // Runs again on every template change, so m_content follows the current template. It stays
      // null if PART_Content is absent or is not a UIElement.
      m_content = Template.FindName("PART_Content", this) as UIElement;
    }

    #endregion

    #region IDiagramNodeView implementation

    #region IDiagramNodeView members

    /// <summary>
    /// These explicit members forward to the UIElement layout methods, so code that holds only an
    /// IDiagramNodeView can measure, arrange and invalidate the node.
    /// </summary>
    void IDiagramNodeView.Measure(Size b)
    {
      Measure(b);
    }

    void IDiagramNodeView.Arrange(Rect b)
    {
      Arrange(b);
    }

    void IDiagramNodeView.InvalidateMeasure()
    {
      InvalidateMeasure();
    }

    void IDiagramNodeView.InvalidateArrange()
    {
      InvalidateArrange();
    }

    Size IDiagramNodeView.DesiredSize
    {
      get
      {
        return DesiredSize;
      }
    }

    #endregion

    #endregion
  }
}
