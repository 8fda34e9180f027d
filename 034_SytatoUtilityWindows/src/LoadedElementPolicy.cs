using System;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Policy for dealing with Loaded and Unloaded events.  This allows elements to be detatched from the loaded element
    /// when it is removed from the tree, then reattached when it has been reinserted into the tree.
    /// </summary>
    public sealed class LoadedElementPolicy<TElement> where TElement : DependencyObject
    {
        /// <summary>
        /// One logger is shared by all policy instances of the same TElement.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("LoadedElementPolicy");

        private readonly Action<TElement> m_fnLoaded;
        private readonly Action<TElement> m_fnUnloaded;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fnLoaded">Called after the element is loaded in the tree.  If null, then the method is a NOP.</param>
        /// <param name="fnUnloaded">Called before the element is unloaded from the tree.  If null, then the method is a NOP.</param>
        public LoadedElementPolicy(Action<TElement> fnLoaded, Action<TElement> fnUnloaded)
        {
            // Null callbacks are replaced with empty actions, so ElementLoaded and ElementUnloaded
            // never need a null check.
            m_fnLoaded = fnLoaded ?? (element => {});
            m_fnUnloaded = fnUnloaded ?? (element => {});
        }

        /// <summary>
        /// Attach a Loaded element that can be Loaded/Unloaded dynamically.
        /// If the element is already loaded, it does not wait for the Loaded event to be fired.
        /// </summary>
        /// <param name="elem">Dependency object with Loaded/Unloaded events.</param>
        public void Attach(TElement elem)
        {
            Log.Debug("Attach to: " + VisualTreeUtility.GetAncestryAsString(elem));
            // An element that is already loaded will not raise Loaded again until it is removed
            // from the tree, so setup runs at once and only the Unloaded handler is armed. The
            // handler is added before the callback, so an unload started inside the callback is
            // still observed.
            if (ElementUtility.IsLoaded(elem))
            {
                ElementUtility.AddHandler(elem, FrameworkElement.UnloadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Unloaded));
                ElementLoaded(elem);
            }
            else
                ElementUtility.AddHandler(elem, FrameworkElement.LoadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Loaded));
        }

        /// <summary>
        /// Detach a Loaded element that can be Loaded/Unloaded dynamically.
        /// </summary>
        /// <param name="elem">Dependency object with Loaded/Unloaded events.</param>
        public void Detach(TElement elem)
        {
            Log.Debug("Detach from: " + VisualTreeUtility.GetAncestryAsString(elem));
            // Detach mirrors Attach: whichever handler is currently armed is removed. A loaded
            // element also gets the unload callback now, so its setup is torn down even though no
            // Unloaded event will arrive.
            if (ElementUtility.IsLoaded(elem))
            {
                ElementUtility.RemoveHandler(elem, FrameworkElement.UnloadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Unloaded));
                ElementUnloaded(elem);
            }
            else
                ElementUtility.RemoveHandler(elem, FrameworkElement.LoadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Loaded));
        }

        /// <summary>
        /// Reload an element by calling ElementUnloaded, then ElementLoaded.
        /// If the element is not currently, loaded, this is a NOP.
        /// </summary>
        public void Reload(TElement elem)
        {
            Log.Debug("Reload: " + VisualTreeUtility.GetAncestryAsString(elem));
            // Runs teardown and then setup on a loaded element without changing which handlers are
            // attached. An unloaded element is skipped, since its setup has not run.
            if (ElementUtility.IsLoaded(elem))
            {
                ElementUnloaded(elem);
                ElementLoaded(elem);
            }
        }

        /// <summary>
        /// The Loaded and Unloaded handlers swap each other, so exactly one of them is attached at
        /// a time. This keeps Loaded firing twice from running setup twice.
        /// </summary>
        private void LoadedElementPolicyElement_Loaded(object sender, RoutedEventArgs e)
        {
            TElement elem = (TElement)sender;
            ElementUtility.RemoveHandler(elem, FrameworkElement.LoadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Loaded));
            ElementUtility.AddHandler(elem, FrameworkElement.UnloadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Unloaded));
            ElementLoaded(elem);
        }

        /// <summary>
        /// The Loaded handler is re-armed so that setup runs again if the element is put back into
        /// the tree.
        /// </summary>
        private void LoadedElementPolicyElement_Unloaded(object sender, RoutedEventArgs e)
        {
            TElement elem = (TElement)sender;
            ElementUtility.RemoveHandler(elem, FrameworkElement.UnloadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Unloaded));
            ElementUtility.AddHandler(elem, FrameworkElement.LoadedEvent, new RoutedEventHandler(LoadedElementPolicyElement_Loaded));
            ElementUnloaded(elem);
        }

        private void ElementLoaded(TElement elem)
        {
            Log.Debug("Element loaded: " + VisualTreeUtility.GetAncestryAsString(elem));
            m_fnLoaded(elem);
        }

        private void ElementUnloaded(TElement elem)
        {
            Log.Debug("Element unloaded: " + VisualTreeUtility.GetAncestryAsString(elem));
            m_fnUnloaded(elem);
        }
    }
}
