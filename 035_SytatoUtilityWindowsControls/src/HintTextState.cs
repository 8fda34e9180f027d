using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Represents the different states the hint text will appear for the HintTextBox.
    /// </summary>
    public enum HintTextState
    {
        /// <summary>
        /// The hint text is completely hidden.
        /// </summary>
        Hidden,

        /// <summary>
        /// The hint text is showing and the textbox does not have focus.
        /// </summary>
        NotFocused,

        /// <summary>
        /// The hint text is showing and the textbox has focus.
        /// </summary>
        Focused,
    }
}
