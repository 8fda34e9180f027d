/*
 * Wraps display-part metadata for binding. Title, name, default index and default enabled state
 * are read through from the metadata on each access. IsEnabled is the only per-instance state: it
 * starts at the metadata's default and raises a change notification when it is set.
 */
using Sytato.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class ResourceDisplayPartModel : NotifyPropertyChangedThreadAffinedBase
    {
        public static readonly string IsEnabledProperty = ExpressionUtility.GetPropertyName<ResourceDisplayPartSet, bool>(x => x.IsEnabled);

        /// <summary>
        /// The metadata is not copied, so each getter reads the current values from this object.
        /// </summary>
        private readonly IResourceDisplayPartMetadata m_resourceDisplayPart;

        private bool m_bIsEnabled;

        public ResourceDisplayPartModel(IResourceDisplayPartMetadata resourceDisplayPart)
        {
            m_resourceDisplayPart = resourceDisplayPart;
            // Later changes to IsEnabled leave IsEnabledDefault untouched, so the two can be
            // compared to see whether the part was toggled.
            m_bIsEnabled = resourceDisplayPart.IsEnabledDefault;
        }

        public string Title
        {
            get
            {
                VerifyAccess();
                return m_resourceDisplayPart.Title;
            }
        }

        public string Name
        {
            get
            {
                VerifyAccess();
                return m_resourceDisplayPart.Name;
            }
        }

        public int IndexDefault
        {
            get
            {
                VerifyAccess();
                return m_resourceDisplayPart.IndexDefault;
            }
        }

        public bool IsEnabledDefault
        {
            get
            {
                VerifyAccess();
                return m_resourceDisplayPart.IsEnabledDefault;
            }
        }

        public bool IsEnabled
        {
            get
            {
                VerifyAccess();
                return m_bIsEnabled;
            }
            set
            {
                // SetPropertyField raises a change notification under IsEnabledProperty.
                SetPropertyField(IsEnabledProperty, value, ref m_bIsEnabled);
            }
        }
    }
}
