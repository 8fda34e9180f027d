using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace Lorvinix.Mobile.ViewModels
{
    /// <summary>
    /// Lets code raise CanExecuteChanged without depending on a specific command class.
    /// </summary>
    public interface IOurMvxCommandHelper
    {
        /// <summary>
        /// This allows us to more generically have code that can bridge multiple variations.
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// This allows us to more generically have code that can bridge multiple variations.
        /// </summary>
        void RaiseCanExecuteChanged(object sender);
    }
}
