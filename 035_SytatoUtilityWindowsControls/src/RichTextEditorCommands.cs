/*
 * Holds routed commands for rich text editing. The class runs nothing itself; elements give each
 * command meaning through command bindings that match the command instance. Each instance is
 * created once as a static and never replaced.
 */
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
  public static class RichTextEditorCommands
  {
    /// <summary>
    /// Routed commands are matched by instance, so handlers must bind to these fields, not to new
    /// commands built with the same name.
    /// </summary>
    public readonly static ICommand ToggleSmallCapsCommand = new RoutedCommand("ToggleSmallCaps", typeof(RichTextEditorCommands));
    public readonly static ICommand SetSelectionForegroundCommand = new RoutedCommand("SetSelectionForeground", typeof(RichTextEditorCommands));
    public readonly static ICommand SetSelectionBackgroundCommand = new RoutedCommand("SetSelectionBackground", typeof(RichTextEditorCommands));
    public readonly static ICommand ClearSelectionFormattingCommand = new RoutedCommand("ClearSelection", typeof(RichTextEditorCommands));
    public readonly static ICommand ToggleStrikethroughCommand = new RoutedCommand("ToggleStrikethrough", typeof(RichTextEditorCommands));
    public readonly static ICommand OpenActiveHyperlinkCommand = new RoutedCommand("OpenActiveHyperlink", typeof(RichTextEditorCommands));
    public readonly static ICommand ToggleParagraphFlowCommand = new RoutedCommand("OpenActiveHyperlink", typeof(RichTextEditorCommands));
  }
}
