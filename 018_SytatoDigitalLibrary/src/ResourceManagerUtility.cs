/*
 * Helpers that turn enum values into localized display text, and that open resources from a
 * ResourceManager already cast to a given Resource subclass. Each ResourceInfo overload reduces to
 * the string-id overload.
 */
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary
{
    public static class ResourceManagerUtility
    {
        /// <summary>
        /// Gets the display text of an enum value: the resource named "{enum type}_{value}" (e.g.
        /// "LicenseStatus_Permanent"), or the value's name if there is none.
        /// </summary>
        public static string GetEnumValueDisplayText(System.Resources.ResourceManager resourceManager, System.Enum value)
        {
            // Uses the application's current resource culture.
            return GetEnumValueDisplayText(resourceManager, value, Sytato.Globalization.Culture.Current.ResourceCultureInfo);
        }

        public static string GetEnumValueDisplayText(System.Resources.ResourceManager resourceManager, System.Enum value, System.Globalization.CultureInfo culture)
        {
            // GetString returns null when the key is missing, and then the value's own name is
            // used.
            return resourceManager.GetString(value.GetType().Name + "_" + value, culture) ?? value.ToString();
        }

        [CanBeNull]
        public static TResource OpenResource<TResource>(this ResourceManager manager, string strResourceId)
            where TResource : Resource
        {
            // A resource of another type makes the cast throw InvalidCastException. A null result
            // casts to null.
            return (TResource)manager.OpenResource(strResourceId);
        }

        [CanBeNull]
        public static TResource OpenResource<TResource>(this ResourceManager manager, ResourceInfo? info)
            where TResource : Resource
        {
            // A missing info returns null without calling the manager.
            if ( info == null )
                return default(TResource);

            return manager.OpenResource<TResource>( info.Value.ResourceId );
        }

        [CanBeNull]
        public static TResource OpenResource<TResource>(this ResourceManager manager, ResourceInfo info)
            where TResource : Resource
        {
            return manager.OpenResource<TResource>( info.ResourceId );
        }
    }
}
