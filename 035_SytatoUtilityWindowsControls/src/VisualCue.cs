/*
 * Base for cue controls placed around a screen point. AbsoluteX and AbsoluteY are read-only
 * dependency properties whose coerce callbacks compute the point minus the center offset and
 * ignore the value passed in. The constructor, UpdatePosition and changes to CenterX or CenterY
 * each re-run those coercions to keep the absolute values current. The control is its own data
 * context, so its XAML can bind to these properties, and a completed storyboard closes the hosting
 * window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls {
  public class VisualCue : UserControl {
    public static readonly DependencyProperty CenterXProperty =
      DependencyPropertyUtility.Register<double, VisualCue>("CenterX", 0, cue => cue.CenterXChanged);

    public static readonly DependencyProperty CenterYProperty =
      DependencyPropertyUtility.Register<double, VisualCue>("CenterY", 0, cue => cue.CenterYChanged);

    private static readonly DependencyPropertyKey AbsoluteXPropertyKey =
      DependencyPropertyUtility.RegisterReadOnly<double, VisualCue>("AbsoluteX", 0, cue => cue.CoerceAbsoluteX);

    public static readonly DependencyProperty AbsoluteXProperty = AbsoluteXPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey AbsoluteYPropertyKey =
      DependencyPropertyUtility.RegisterReadOnly<double, VisualCue>("AbsoluteY", 0, cue => cue.CoerceAbsoluteY);

    public static readonly DependencyProperty AbsoluteYProperty = AbsoluteYPropertyKey.DependencyProperty;

    public double CenterX {
      get { return (double)GetValue(CenterXProperty); }
      set { SetValue(CenterXProperty, value); }
    }

    public double CenterY {
      get { return (double)GetValue(CenterYProperty); }
      set { SetValue(CenterYProperty, value); }
    }

    public double AbsoluteX {
      get { return (double)GetValue(AbsoluteXProperty); }
    }

    public double AbsoluteY {
      get { return (double)GetValue(AbsoluteYProperty); }
    }

    public VisualCueWindow Window { get; internal set; }

    public Point Point { get; private set; }

    /// <summary>
    /// Point is set before the coercions because they read it; for example, point (100, 50) with
    /// both centers at 0 gives AbsoluteX 100 and AbsoluteY 50.
    /// </summary>
    protected VisualCue(Point ptScreen) {
      DataContext = this;
      Point = ptScreen;
      CoerceValue(AbsoluteXProperty);
      CoerceValue(AbsoluteYProperty);
    }

    /// <summary>
    /// Point is a plain property, so the absolute values are recomputed only because they are
    /// coerced here.
    /// </summary>
    protected void UpdatePosition(Point moveTo) {
      Point = moveTo;
      CoerceValue(AbsoluteXProperty);
      CoerceValue(AbsoluteYProperty);
    }

    /// <summary>
    /// Expects Window to have been assigned by the host before any storyboard completes.
    /// </summary>
    protected void StoryboardCompleted(object sender, System.EventArgs e) {
      Window.Close();
    }

    private void CenterXChanged(double fOld, double fNew) {
      CoerceValue(AbsoluteXProperty);
    }

    private void CenterYChanged(double fOld, double fNew) {
      CoerceValue(AbsoluteYProperty);
    }

    /// <summary>
    /// Example: Point.X 200 and CenterX 20 give AbsoluteX 180, whatever value coercion was handed.
    /// </summary>
    private object CoerceAbsoluteX(double f) {
      return Point.X - CenterX;
    }

    private object CoerceAbsoluteY(double f) {
      return Point.Y - CenterY;
    }
  }
}
