/*
 * Passes the point to the base constructor, then loads the XAML content.
 */
using System.Windows;

namespace Sytato.Utility.Windows.Controls {
  public partial class BouncingCircleVisualCue {
    public BouncingCircleVisualCue(Point pt)
      : base(pt) {
      InitializeComponent();
    }
  }
}
