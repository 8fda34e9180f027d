using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls {
// A marker that identifies the content of a TiledFramePanel.
public class TiledFramePanelContent : ContentControl {
}
}
