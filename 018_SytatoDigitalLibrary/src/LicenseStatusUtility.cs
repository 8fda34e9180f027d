/*
 * Turns a license status into localized display text from the library's resources, optionally for
 * a given culture.
 */
using System.Globalization;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary;

public static class LicenseStatusUtility
{
    public static string GetDisplayText(this LicenseStatus status)
    {
        // Falls back to the current resource culture.
        return GetDisplayText(status, Culture.Current.ResourceCultureInfo);
    }

    public static string GetDisplayText(this LicenseStatus status, CultureInfo cultureInfo)
    {
        return ResourceManagerUtility.GetEnumValueDisplayText(OurResources.ResourceManager, status, cultureInfo);
    }
}
