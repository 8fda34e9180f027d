/*
 * Covers the whole monitor that a given window is on, treating that monitor's bounds as device
 * pixels and converting them to WPF units, and closes itself when Escape is pressed.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    /// <summary>
    /// Interaction logic for FullscreenVideoWindow.xaml
    /// </summary>
    public partial class FullscreenVideoWindow : Window
    {
        public FullscreenVideoWindow(Window window)
        {
            InitializeComponent();

            Rect rect = Screen.FromWindowPlacement(WindowPlacement.FromWindow(window)).NativeBounds;
            // TransformFromDevice maps device pixels to WPF units; at 150% scaling, a
            // 1920-pixel-wide monitor becomes 1280 units wide.
            rect.Transform(GetMonitorDpiScaling(window));

            Top = rect.Y;
            Left = rect.X;
            Width = rect.Width;
            Height = rect.Height;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Escape)
            {
                this.Close();
                // Marking the key handled keeps Escape from also reaching the window's controls.
                e.Handled = true;
            }
        }

        private static Matrix GetMonitorDpiScaling(Window window)
        {
            PresentationSource source = PresentationSource.FromVisual(window);
            if (source != null)
            {
                CompositionTarget target = source.CompositionTarget;
                if (target != null)
                {
                    return target.TransformFromDevice;
                }
            }
            // A window with no presentation source yet, such as one never shown, gets identity, so
            // the bounds stay unscaled.
            return Matrix.Identity;
        }
    }
}
