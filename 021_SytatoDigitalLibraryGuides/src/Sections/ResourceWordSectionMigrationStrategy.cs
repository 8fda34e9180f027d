/*
 * Moves a guide section's view mode from a sync v1 preference into the current GuideSections
 * preferences. The constructor picks the v1 type name for the section and passes it to the base
 * class. MigrateCore then receives the parsed ResourceWordSectionMigrationData and writes its view
 * mode only where no value is stored yet.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Windows.Globalization;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class ResourceWordSectionMigrationStrategy
        : PreferencesMigrationStrategy<ResourceWordSectionMigrationData>
    {
        public ResourceWordSectionMigrationStrategy( PreferencesSource preferencesSource, string resourceWordSectionName )
            :base( GetSyncV1PreferenceTypeNameFromName( resourceWordSectionName ) )
        {
            m_preferencesSource = preferencesSource;
            m_name = resourceWordSectionName;
        }

        /// <summary>
        /// Only three section names map. Any other name, including null, throws ArgumentException
        /// while the base constructor is being called, so no strategy exists for it. For example,
        /// "Topics" gives "TopicsSectionViewModePreferences".
        /// </summary>
        private static string GetSyncV1PreferenceTypeNameFromName( string name )
        {
            switch( name )
            {
                case "Illustrations":
                    return "IllustrationsSectionViewModePreferences";
                case "PreachingThemes":
                    return "PreachingThemesSectionViewModePreferences";
                case "Topics":
                    return "TopicsSectionViewModePreferences";
            }
            throw new ArgumentException(
                StringUtility.FormatInvariant( "No migration for sync v1 preference named {0}", name ),
                "name" );
        }

        protected override void MigrateCore( string preferenceName, ResourceWordSectionMigrationData migrationData )
        {
            // valid preferences are always named ""
            if( preferenceName != string.Empty )
                return;
            
            // A value that is already stored wins. If it is missing, a null v1 mode falls back to
            // Tags, and the enum's name is stored, for example "Tags".
            var preferences = new ResourceWordSectionPreferences( m_preferencesSource, m_name );
            if( preferences.ViewMode.GetValue() == null )
                preferences.ViewMode.SetValue( ( migrationData.ViewMode ?? ResourceWordsSectionViewMode.Tags ).ToString() );
        }

        private readonly PreferencesSource m_preferencesSource;
        private readonly string m_name;
    }
}
