using Sytato.Utility.Data;
using Sytato.Utility.Preferences;

namespace Lorvinix.Preferences.Manager
{
    /// <summary>
    /// A lorvinix system that stores preferences in the user's library.
    /// </summary>
    public sealed class PreferencesManager : PreferencesManagerCore
    {
        /// <summary>
        /// Uses a local database in the given folder.
        /// </summary>
        public PreferencesManager(string preferencesManagerFolder)
            : base(preferencesManagerFolder)
        {
        }

        /// <summary>
        /// The database comes from the supplied factory.
        /// </summary>
        public PreferencesManager(IConnectorProviderFactory connectorProviderFactory)
            : base(connectorProviderFactory)
        {
        }

        /// <summary>
        /// The root node of the preferences store.
        /// </summary>
        public PreferencesSource Preferences { get { return RootPreferences; } }
    }
}
