/*
 * Keeps a title-sorted list of the user's resource collections that contain one record, loaded in
 * the background while the model is active. Activation subscribes to the manager's change event
 * and starts a load, and each change starts another load through the dispatcher. The load work
 * runs the query on the thread pool, then returns to the sync context to clear the shared token
 * and publish the list. Deactivation unsubscribes and cancels any load still recorded in that
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.ViewModels
{
    [ObjectiveCVisible]
    public class ResourceCollectionsModel : DataModel
    {
        public static readonly string HasCollectionsProperty = ExpressionUtility.GetPropertyName((ResourceCollectionsModel m) => m.HasCollections);
        public static readonly string CollectionsProperty    = ExpressionUtility.GetPropertyName((ResourceCollectionsModel m) => m.Collections);
        private readonly long m_recordId;
        private readonly ResourceCollectionManager m_resourceCollectionManager;
        private readonly AsyncWorkGroup m_workGroup;
        private AsyncWorkToken m_token;
        private IList<ResourceCollectionInfo> m_collections;

        public ResourceCollectionsModel( AsyncWorkGroup workGroup, ResourceCollectionManager resourceCollectionManager, long recordId )
        {
            if (workGroup == null)
                throw new ArgumentNullException( "workGroup" );
            if (resourceCollectionManager == null)
                throw new ArgumentNullException( "resourceCollectionManager" );

            m_recordId = recordId;
            m_resourceCollectionManager = resourceCollectionManager;
            m_workGroup = workGroup;
        }

        public bool HasCollections
        {
            get { return !EnumerableUtility.IsNullOrEmpty( m_collections ); }
        }

        public IList<ResourceCollectionInfo> Collections
        {
            get
            {
                return m_collections;
            }
            set
            {
                // Sorting copies the input into a new list, so later changes to the caller's list
                // do not reach this model; a null value throws here. Both events are raised so
                // bindings see the new list and whether it is empty.
                m_collections = value.OrderBy( x => x.Title ).ToList();
                RaisePropertyChanged( CollectionsProperty );
                RaisePropertyChanged( HasCollectionsProperty );
            }
        }

        protected override void OnActivated()
        {
            m_resourceCollectionManager.ResourceCollectionsChanged += ResourceCollectionManagerOnResourceCollectionsChanged;
            Load();
        }

        protected override void OnDeactivated()
        {
            m_resourceCollectionManager.ResourceCollectionsChanged -= ResourceCollectionManagerOnResourceCollectionsChanged;

            if (m_token != null)
                m_token.Cancel();
        }

        private void ResourceCollectionManagerOnResourceCollectionsChanged( object sender, EventArgs eventArgs )
        {
            // The load is started through this model's Dispatcher rather than on the thread that
            // raised the event.
            DispatcherUtility.Invoke( Dispatcher, new Action( Load ) );
        }

        private void Load()
        {
            // Loads are skipped once the work group is disposed; m_token is passed by reference so
            // OnDeactivated can cancel the running work.
            if (!m_workGroup.IsDisposed)
                DispatcherAsyncWorker.Start( m_workGroup, LoadWork( this, m_recordId ), ref m_token );
        }

        private static IEnumerable<AsyncAction> LoadWork( ResourceCollectionsModel self, long recordId )
        {
            // The using scope keeps the model marked as working until the collections are
            // published or the work ends.
            using (self.StartWorking())
            {
                yield return AsyncActions.SwitchToThreadPool;

                var collections = self.m_resourceCollectionManager.GetUserResourceCollectionsForResource( AsyncWorkItem.Current, recordId );

                // Writing m_token and Collections after this switch keeps those writes and their
                // change events on the synchronization context.
                yield return AsyncActions.SwitchToSyncContext;

                self.m_token = null;
                self.Collections = collections;
            }
        }
    }
}
