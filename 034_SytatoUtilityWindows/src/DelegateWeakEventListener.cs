using System;
using System.Windows;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Weak event listener that can be used with a Delegate.
    /// </summary>
    public class DelegateWeakEventListener<TEventArgs> : IWeakEventListener where TEventArgs : EventArgs
    {
        private readonly Func<object, TEventArgs, bool> m_fnHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fnHandler">Delegate called when the event is triggered.</param>
        public DelegateWeakEventListener(Func<object, TEventArgs, bool> fnHandler)
        {
            if (fnHandler == null)
                throw new ArgumentNullException("fnHandler");
            m_fnHandler = fnHandler;
        }

        /// <summary>
        /// Called when the event manager delivers the event.
        /// </summary>
        /// <param name="managerType">The System.Type of the System.Windows.WeakEventManager
        /// calling this method.</param>
        /// <param name="sender">Object that originated the event.</param>
        /// <param name="e">Event data.</param>
        /// <returns>Returns the delegate call result.</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // The manager may deliver event data of another type. Those events are reported as not
            // handled by returning false, and the delegate is never called with null.
            TEventArgs e_ = e as TEventArgs;
            if (e_ == null)
                return false;
            // The delegate's return value becomes the listener's answer to the WeakEventManager,
            // so it should return true only for events it handled.
            return m_fnHandler(sender, e_);
        }
    }
}
