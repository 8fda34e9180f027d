namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Value type compared field by field, so a catalog can tell when any of the four values has
    /// changed and the resource must be discovered again.
    /// </summary>
    public struct DiscoveredResourceInfo : System.IEquatable<DiscoveredResourceInfo>
    {
        private readonly string m_strResourceId;
        private readonly string m_strVersion;
        private readonly string m_strLocation;
        private readonly string m_strResourceDriverMetadataVersion;

        // The version string that this resource driver stores this resource's files in.
        // This will only get populated if you use a given ResourceDriver to discover a resource;
        // it should not be populated if you build one of these manually.
        public DiscoveredResourceInfo(string strResourceId, string strVersion, string strLocation, string strResourceDriverMetadataVersion)
        {
            m_strResourceId = strResourceId;
            m_strVersion = strVersion;
            m_strLocation = strLocation;
            m_strResourceDriverMetadataVersion = strResourceDriverMetadataVersion;
        }

        public string ResourceId { get { return m_strResourceId; } }
        public string Version { get { return m_strVersion; } }
        public string Location { get { return m_strLocation; } }
        public string ResourceDriverMetadataVersion { get { return m_strResourceDriverMetadataVersion; } }

        #region IEquatable Pattern
        public override bool Equals(object obj)
        {
            return obj is DiscoveredResourceInfo
                && Equals((DiscoveredResourceInfo)obj);
        }

        public bool Equals(DiscoveredResourceInfo other)
        {
            // String == is ordinal and case-sensitive, so "1.0" and "1.0 ", or locations differing
            // only in case, count as different resources; two null fields compare equal.
            return ResourceId == other.ResourceId
                && Version == other.Version
                && Location == other.Location
                && ResourceDriverMetadataVersion == other.ResourceDriverMetadataVersion;
        }

        public override int GetHashCode()
        {
            // Each field's own GetHashCode is called; a null field contributes zero, so this
            // value can be hashed or used as a dictionary key even when fields are unset.
            return Sytato.Utility.HashCodeUtility.CombineHashCodes(ResourceId == null ? 0 : ResourceId.GetHashCode(),
                                                                     Version == null ? 0 : Version.GetHashCode(),
                                                                     Location == null ? 0 : Location.GetHashCode(),
                                                                     ResourceDriverMetadataVersion == null ? 0 : ResourceDriverMetadataVersion.GetHashCode());
        }

        public static bool operator ==(DiscoveredResourceInfo left, DiscoveredResourceInfo right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DiscoveredResourceInfo left, DiscoveredResourceInfo right)
        {
            return !left.Equals(right);
        }
        #endregion

    }
}
