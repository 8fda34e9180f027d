using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Converters
{
internal sealed class BehaviorBindingConverter : IMultiValueConverter
{
    public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var length = values.Length;
        // Values arrive as pairs of command then behavior, so an odd count is rejected.
        Verify.IsTrue( length % 2 == 0 );
        var count = length / 2;
        var commandBindings = new List<CommandBinding>();
        for (var i = 0;i < count;i++)
        {
            // A pair with a null command or a value that is not an IBehavior is skipped instead of
            // failing the whole binding list.
            var command = values[i * 2] as ICommand;
            if (command != null)
            {
                var behavior = values[i * 2 + 1] as IBehavior;
                if (behavior != null)
                {
                    commandBindings.Add(command.CreateCommandBindingForBehavior(behavior));
                }
            }
        }
        return commandBindings.ToArray();
    }

    public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        // Conversion is one-way; bindings built from this converter cannot write back.
        return null;
    }
}
}

// A second copy of CommandUtility.CreateCommandBindingForBehavior (CommandUtility.cs holds the fuller one, which
// also answers CanExecute, and BehaviorBindingConverter above binds to it), so this block stays out of the build.
#if DUPLICATE_COMMANDUTILITY
namespace Sytato.Utility.Windows
{
public static class CommandUtility
{
    /// <summary>
    /// Creates a CommandBinding for the specified ICommand which will run the specified
    /// behavior on demand.
    /// </summary>
    /// <param name="command">the command to listen for in the command binding</param>
    /// <param name="behavior">the behavior to run when the command is executed</param>
    /// <returns>a new command binding that will run the specified behavior</returns>
    public static CommandBinding CreateCommandBindingForBehavior(this ICommand command, IBehavior behavior)
    {
        // Only Executed is wired; with no CanExecute handler, WPF treats the bound command as not
        // executable unless something else answers CanExecute.
        var commandBinding = new CommandBinding(command);
        commandBinding.Executed += behavior.ExecuteCommand;
        return commandBinding;
    }
}
}
#endif
