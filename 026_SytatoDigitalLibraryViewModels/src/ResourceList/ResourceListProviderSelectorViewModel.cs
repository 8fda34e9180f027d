using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;


namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// A ViewModel that allows the user to select from a list of ResourceListProviders.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class ResourceListProviderSelectorViewModel :
        DataModel, IDisposable
    {
        #region Construction

        /// <summary>
        /// Initialize a new instance of the ResourceListProviderSelectorViewModel class.
        /// </summary>
        protected ResourceListProviderSelectorViewModel()
        {
            // Every refresh started by this object runs in this group, so disposing the group ends
            // the background work it owns.
            m_asyncWorkGroup = new AsyncWorkGroup();
        }

        static ResourceListProviderSelectorViewModel()
        {
            // The name is read from the lambda rather than typed as a literal, so renaming the
            // property keeps change notifications in step.
            ResourceListProvidersProperty = ExpressionUtility.GetPropertyName((ResourceListProviderSelectorViewModel x) => x.ResourceListProviders);
        }

        #endregion


        #region ResourceListProviders

        private AsyncWorkGroup m_asyncWorkGroup;
        private AsyncWorkToken m_work;


        /// <summary>
        /// Generate resource list providers.
        /// </summary>
        /// <param name="model">The ViewModel object whose properties need to be set.</param>
        /// <returns>A list of the asynchronous work items to execute.</returns>
        private static IEnumerable<AsyncAction> GenerateResourceListProviders(ResourceListProviderSelectorViewModel model)
        {
            // The using block spans every yield, so the working state stays on across the thread
            // switches and ends even when the enumerator is dropped early.
            using (model.StartWorking())
            {
                AsyncWorkItem<ReadOnlyCollection<ResourceListProvider>> work;

                // Run on background thread
                yield return AsyncActions.SwitchToThreadPool;
                // The derived generator runs on the pool thread, which is why its implementation
                // must be thread-safe.
                yield return AsyncActions.Execute(model.GenerateResourceListProvidersCore(model), out work);
                // Any failure in the derived work surfaces here, before the result is applied, so
                // a failed run never replaces the current list.
                work.Verify();

                // Apply result on main thread
                yield return AsyncActions.SwitchToSyncContext;
                // The property getter calls VerifyAccess, so the result is only assigned after
                // switching back to the sync context.
                model.ResourceListProviders = work.Result;
            }
        }


        #region Behavior: RefreshResourceListProviders

        /// <summary>
        /// Refresh the resource list providers.
        /// </summary>
        public void RefreshResourceListProviders()
        {
            // Delegate the work to a different thread.
            DispatcherAsyncWorker.Start(m_asyncWorkGroup, GenerateResourceListProviders(this), ref m_work);
        }

        #endregion


        #region Behavior: Dispose

        /// <summary>
        /// Free resources (managed and unmanaged) associated with this object.
        /// </summary>
        public void Dispose()
        {
            // Passing by reference lets the helper clear the field; further use of the group after
            // Dispose has nothing to start work in.
            DisposableUtility.Dispose(ref m_asyncWorkGroup);
        }

        #endregion


        /// <summary>
        /// Gets the provider that best matches the specified provider.
        /// </summary>
        /// <param name="provider">The provider to match.</param>
        /// <returns>The best matching provider.</returns>
        public abstract ResourceListProvider GetBestMatching(ResourceListProvider provider);


        /// <summary>
        /// Generate a custom collection of resource list providers.
        /// </summary>
        /// <param name="model">The ViewModel object whose properties need to be set.</param>
        /// <returns>A list of the asynchronous work items to execute.</returns>
        /// <remarks>The implementation of this method must be thread-safe.</remarks>
        protected abstract IEnumerable<AsyncAction> GenerateResourceListProvidersCore(
            ResourceListProviderSelectorViewModel model);


        /// <summary>
        /// Gets the resource list providers to select from.
        /// </summary>
        public ReadOnlyCollection<ResourceListProvider> ResourceListProviders
        {
            get
            {
                VerifyAccess();
                return m_collResourceListProviders;
            }

            private set
            {
                // SetPropertyField raises the change notification under the cached property name.
                SetPropertyField(ResourceListProvidersProperty, value, ref m_collResourceListProviders);
            }
        }
        public static readonly string ResourceListProvidersProperty;
        private ReadOnlyCollection<ResourceListProvider> m_collResourceListProviders;

        #endregion


        #region Commands

        /// <summary>
        /// Gets a Behavior for the Select action.
        /// </summary>
        public Behavior<ResourceListProvider> SelectBehavior
        {
            get
            {
                VerifyAccess();
                // A new Behavior is built on every read, bound to this instance's Select and
                // CanSelect.
                return new Behavior<ResourceListProvider>(Select, CanSelect);
            }
        }

        /// <summary>
        /// Perform the Select behavior given the selected item.
        /// </summary>
        /// <param name="provider">Selected item.</param>
        protected abstract void Select(ResourceListProvider provider);

        /// <summary>
        /// Determine if the selected item can be selected.
        /// </summary>
        /// <param name="provider">Selected item.</param>
        /// <returns>Whether the provider is selectable.</returns>
        protected virtual bool CanSelect(ResourceListProvider provider)
        {
            // Separators are shown in the list but can never be chosen, and a null selection is
            // refused.
            return provider != null && !provider.IsSeparator;
        }

        #endregion


        #region Overrides of DataModel

        /// <summary>
        /// Called when the viewmodel is activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // The predefined items are shown at once, so the list is not empty while the
            // background work runs; the work's result then replaces them.
            ResourceListProviders = GetPredefinedResourceListProvidersCore().AsReadOnly();

            // Delegate the work to a different thread.
            DispatcherAsyncWorker.Start(m_asyncWorkGroup, GenerateResourceListProviders(this), ref m_work);
        }

        /// <summary>
        /// Called just before the viewmodel is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Cancelling first stops a pending run from setting the list after it has been
            // cleared.
            AsyncWorkTokenUtility.Cancel(ref m_work);
            // Clearing the list on deactivation means the next activation always rebuilds it from
            // the predefined items.
            ResourceListProviders = null;
        }

        /// <summary>
        /// Get static resource list providers.
        /// </summary>
        /// <returns>The static list of ResourceListProvider objects.</returns>
        protected virtual List<ResourceListProvider> GetPredefinedResourceListProvidersCore()
        {
            // By default there are no predefined items, so the list starts empty until the
            // background work completes.
            return new List<ResourceListProvider>();
        }

        #endregion
    }
}
