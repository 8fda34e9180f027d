namespace Sytato.DigitalLibrary.Utility
{
    public static class ApplicationFamilyUtility
    {
        public static readonly string VerbumCommerceId = "Internal:Verbum";

        /// <summary>
        /// Lorvinix wins when both unlocks are present; with neither, Lorvinix is still the fallback.
        /// </summary>
        public static ApplicationFamily GetDefaultApplicationFamily(LicenseManager licenseManager)
        {
            if (licenseManager.IsFeatureUnlocked("{A71442CF-555C-49B2-8372-4F23C8F2B174}"))
            {
                return ApplicationFamily.Lorvinix;
            }
            else if (licenseManager.IsFeatureUnlocked(VerbumCommerceId))
            {
                return ApplicationFamily.Verbum;
            }
            return ApplicationFamily.Lorvinix;
        }

        /// <summary>
        /// Accepts only the exact, case-sensitive names "Lorvinix", "Verbum" and "Noet"; any other
        /// value, including null, throws.
        /// </summary>
        public static ApplicationFamily GetApplicationFamily(string assemblyName)
        {
            if (assemblyName != "Lorvinix" && assemblyName != "Verbum" && assemblyName != "Noet")
            {
                // The parameter name reported here is "family", not "assemblyName".
                throw new System.ArgumentOutOfRangeException("family");
            }

            if (assemblyName == "Verbum") { return ApplicationFamily.Verbum; }
            if (assemblyName == "Noet") { return ApplicationFamily.Noet; }
            return ApplicationFamily.Lorvinix;
        }
    }
}
