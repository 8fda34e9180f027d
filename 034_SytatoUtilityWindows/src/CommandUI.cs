/*
 * Supplies tool-tip text and an image for a command, plus three shared value converters that read
 * them from a control. Each converter takes a FrameworkElement that is an ICommandSource and uses
 * its Command object as a resource key to find a CommandUI. It then returns one of that
 * CommandUI's properties. A CommandUI therefore has to sit in a resource dictionary reachable from
 * the control, keyed by the very command object it describes, with its Command property pointing
 * back to that same command.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Data;

namespace Sytato.Utility.Windows
{
/// <summary>
/// Native UI properties for ICommand. We use ICommand to separate ICommandSource from
/// commands that handle it. However, ICommand lacks descriptive and iconic UI.
/// </summary>
/// <remarks>
/// <metadoc><para>Technical Content</para>
///     <para>Commands</para>
///     <para>Static Data Structures</para>
///     <para>Classes and Subsystems</para>
///     <para>Controls</para>
/// </metadoc>
/// </remarks>
public sealed class CommandUI
{
    public static readonly IValueConverter CommandSourceToToolTipText =
        new CommandSourceToToolTipTextConverter();

    private sealed class CommandSourceToToolTipTextConverter : CommandSourceConverter<string>
    {
        protected override string Convert(CommandUI commandui)
        {
            return commandui.ToolTipText;
        }
    }

    public static readonly IValueConverter CommandSourceToToolTipTextWithShortcutKey =
        new CommandSourceToToolTipTextWithShortcutKeyConverter();

    private sealed class CommandSourceToToolTipTextWithShortcutKeyConverter : CommandSourceConverter<string>
    {
        protected override string Convert(CommandUI commandui)
        {
            // Only a RoutedCommand exposes InputGestures here. Any other ICommand, or one with no
            // KeyGesture, falls through to the plain tool-tip text. Mouse gestures are skipped,
            // and the first KeyGesture in the collection wins, so a command with two key gestures
            // shows only the earlier one.
            var command = commandui.Command as RoutedCommand;
            if (command != null)
            {
                foreach (var inputGesture in command.InputGestures)
                {
                    if (inputGesture is KeyGesture)
                    {
                        return string.Format(CultureInfo.CurrentCulture, OurResources.ToolTipTextWithShortcutKey,
                            commandui.ToolTipText, (inputGesture as KeyGesture).GetDisplayStringForCulture(CultureInfo.CurrentCulture));
                    }
                }
            }

            return commandui.ToolTipText;
        }
    }

    public static readonly IValueConverter CommandSourceToImageSource =
        new CommandSourceToImageSourceConverter();

    private sealed class CommandSourceToImageSourceConverter : CommandSourceConverter<ImageSource>
    {
        protected override ImageSource Convert(CommandUI commandui)
        {
            return commandui.ImageSource;
        }
    }

    private abstract class CommandSourceConverter<TTarget> : TypedValueConverterBase<FrameworkElement, TTarget>
    {
        protected sealed override TTarget Convert(FrameworkElement source)
        {
            var commandSource = source as ICommandSource;
            Verify.IsNotNull(commandSource);
            var command = commandSource.Command;
            Verify.IsNotNull(command);
            // The command object itself is the resource key. FindResource searches upward from
            // this element and throws if no resource has that key, while a resource of another
            // type makes the cast yield null.
            var commandui = source.FindResource(command) as CommandUI;
            Verify.IsNotNull(commandui);
            Verify.IsTrue(commandui.Command == command);
            return Convert(commandui);
        }

        protected abstract TTarget Convert(CommandUI commandui);
    }
    
    public ICommand Command {get; set;}
    public string ToolTipText {get; set;}
    public ImageSource ImageSource {get; set;}
}
}
