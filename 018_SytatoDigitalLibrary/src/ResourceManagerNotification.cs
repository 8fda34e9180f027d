namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Immutable notice about one resource; a deleted notice carries only the manager, revision and
    /// id, while an updated notice also carries version, resource and driver name.
    /// </summary>
    public sealed class ResourceManagerNotification
    {
        public ResourceManager ResourceManager { get; private set; }
        public long            Revision        { get; private set; }

        public string          ResourceId      { get; private set; }

        // This member is populated iff a resource has been updated.
        public string          ResourceVersion      { get; private set; }

        // This member is populated iff a resource has been updated.
        public Resource        Resource             { get; private set; }

        // This member is populated iff a resource has been updated.
        public string          ResourceDriverName   { get; private set; }

        /// <summary>
        /// Leaves ResourceVersion, Resource and ResourceDriverName null, which is how a deletion is
        /// told apart from an update.
        /// </summary>
        internal static ResourceManagerNotification CreateResourceDeletedNotification(ResourceManager manager, long nUpdateId, string strResourceId)
        {
            return new ResourceManagerNotification {
                ResourceManager = manager, Revision = nUpdateId, ResourceId = strResourceId
            };
        }

        internal static ResourceManagerNotification CreateResourceUpdatedNotification(ResourceManager manager, long nUpdateId, string strResourceId, string strVersion, Resource resource, string strResourceDriverName)
        {
            return new ResourceManagerNotification {
                ResourceManager = manager, Revision = nUpdateId, ResourceId = strResourceId,
                ResourceVersion = strVersion, Resource = resource, ResourceDriverName = strResourceDriverName
            };
        }

        /// <summary>
        /// Private so that instances come only from the two factory methods, which keep the
        /// populated members consistent with the kind of change.
        /// </summary>
        private ResourceManagerNotification()
        {
        }
    }
}
