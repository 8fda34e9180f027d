/*
 * A Label with a HintTextState property, default Hidden, that styles can read. The static
 * constructor makes it take a default style keyed by its own type rather than by Label.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System.Windows;
  using System.Windows.Controls;

  public class HintTextLabel : Label
  {
    public static readonly DependencyProperty HintTextStateProperty = DependencyPropertyUtility.Register<HintTextState, HintTextLabel>("HintTextState", HintTextState.Hidden);

    public HintTextState HintTextState
    {
      get
      {
        return (HintTextState)GetValue(HintTextStateProperty);
      }

      set
      {
        SetValue(HintTextStateProperty, value);
      }
    }

    static HintTextLabel()
    {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HintTextLabel), new FrameworkPropertyMetadata(typeof(HintTextLabel)));
    }
  }
}
