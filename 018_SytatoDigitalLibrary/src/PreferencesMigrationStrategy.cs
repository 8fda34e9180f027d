using System;
using System.IO;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Manages migrating a preference's sync v1 data to the desktop preferences store.
    /// </summary>
    public abstract class PreferencesMigrationStrategy<T> where T : IMigrationData, new()
    {
        private readonly string m_syncV1PreferenceTypeName;

        /// <summary>
        ///  Does nothing if the preference already has a value.
        /// </summary>
        /// <remarks>Preferences do not allow us to simply check if a preference exists
        /// with a GetValue call. Instead, if GetValue is called and there is not an
        /// existing preference, one is created with its current default value. This
        /// is problematic because we want to ensure that sync v1 data doesn't overwrite
        /// the preference value if the user had previously changed the preference through the UI.
        ///</remarks>
        protected static void MigrateStructPreference<U>(Preference<U?> preference, U fallBackIfNull) where U : struct
        {
            // For a nullable struct, null means the preference has no stored value. An existing
            // value, including a default-looking one, is kept.
            U? valueOrDefault = preference.GetValue();
            if (valueOrDefault == null)
            {
                valueOrDefault = fallBackIfNull;
                preference.SetValue(valueOrDefault);
            }
        }

        /// <summary>
        /// Does nothing if the preference already has a value.
        /// </summary>
        ///<remarks>
        /// For reference types, we do not get an explicit null to help us determine if this is the first creation of the preference.
        /// Instead, we can only check for the reference types equality against its default value.
        ///</remarks>
        protected static void  MigrateClassPreference<U>(Preference<U> preference, U fallBackIfNull) where U : class
        {
            U valueOrDefault = preference.GetValue();
            // Only null counts as unset here, so any non-null stored value is kept as it is.
            if (valueOrDefault == null)
            {
                valueOrDefault = fallBackIfNull;
                preference.SetValue(valueOrDefault);
            }
        }

        /// <summary>
        /// The logger name is fixed rather than taken from the generic type, so all closed versions
        /// of this class log under one name.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("Sytato.DigitalLibrary.PreferencesMigrationStrategy");

        protected abstract void MigrateCore(string preferenceName, T migrationData);

        protected PreferencesMigrationStrategy(string syncV1PreferenceTypeName)
        {
            if (syncV1PreferenceTypeName == null) throw new ArgumentNullException("syncV1PreferenceTypeName");
            m_syncV1PreferenceTypeName = syncV1PreferenceTypeName;
        }

        public void Migrate(PreferencesManager oldPreferencesManager)
        {
            try
            {
                Log.Info("Migrating preferences using {0}".FormatInvariant(GetType()));

                // Multiple preference instances can exist with the same type but a unique name, so we need to migrate 
                // each of them.
                foreach (String name in oldPreferencesManager.GetAllNamesForType(m_syncV1PreferenceTypeName))
                {
                    Log.Info("Migrating Sync v1 Preference of Type {0}, with Name {1}", m_syncV1PreferenceTypeName, name);
                    T migrationData = LoadSyncV1Data(oldPreferencesManager.GetXmlForPreference(m_syncV1PreferenceTypeName, name));
                    MigrateCore(name, migrationData);
                }
            }
            catch (XmlException ex)
            {
                Log.Error("Sync v1 xml data for {0} is corrupt. Skipping this migration. Error:{1}".FormatInvariant(m_syncV1PreferenceTypeName, ex));
            }
        }

        private T LoadSyncV1Data(string xml)
        {
            T preference = new T();
            // With null xml the data object stays at its defaults, and MigrateCore still runs with
            // that empty data.
            if (xml != null)
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    // Moves past the XML declaration and any whitespace so that LoadFromXml starts
                    // on the root element, where its attributes are read.
                    reader.MoveToContent(); // go to root element
                    preference.LoadFromXml(reader);
                }
            }
            return preference;
        }
    }
}
