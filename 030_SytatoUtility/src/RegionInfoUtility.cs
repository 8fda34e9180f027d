using System;
using System.Globalization;
using System.Text;

namespace Sytato.Utility
{
    /// <summary>
    /// Utility methods to map from culture to region.
    /// </summary>
    public static class RegionInfoUtility
    {
        /// <summary>
        /// Gets a <see cref="RegionInfo"/> instance that corresponds to
        /// the Country/Region setting for the current user.
        /// </summary>
        /// <returns>The user's location.</returns>
        public static RegionInfo GetUserLocation()
        {
            // Falls back to the culture-derived region whenever the user's geo setting can't be
            // read or mapped.
            RegionInfo result = RegionInfo.CurrentRegion;

            // -1 means no nation is set for the user, so the fallback stays.
            int location = SafeNativeMethods.GetUserGeoID(SYSGEOCLASS.GEOCLASS_NATION);
            if (location != -1)
            {
                const int bufferSize = 16;
                var sb = new StringBuilder(bufferSize);
                // The two-letter ISO code fits easily in 16 characters; a result of zero means the
                // call failed, so the fallback stays.
                int length = SafeNativeMethods.GetGeoInfo(location, SYSGEOTYPE.GEO_ISO2, sb, sb.Capacity, 0);
                if (length > 0)
                {
                    try
                    {
                        string region = sb.ToString();
                        result = new RegionInfo(region);
                    }
                    catch (ArgumentException)
                    {
                        // We could get an ArgumentException if the user has
                        // removed their culture setting from the system.
                    }
                }
            }

            return result;
        }
    }
}
