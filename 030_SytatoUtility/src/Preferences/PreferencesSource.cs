using System;
using System.Linq;

namespace Sytato.Utility.Preferences
{
    /// <summary>
    /// A branch of a preferences store: the preferences whose keys start with the branch's path. Path parts are
    /// joined with '/', so <c>source.SelectPreferences("Panel", "Guide").OpenPreference&lt;bool?&gt;("IsCollapsed")</c>
    /// reads the key "Panel/Guide/IsCollapsed".
    /// </summary>
    public sealed class PreferencesSource
    {
        /// <summary>
        /// Creates the root of the store.
        /// </summary>
        public PreferencesSource(IPreferencesManager manager)
            : this(manager, "")
        {
        }

        private PreferencesSource(IPreferencesManager manager, string path)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");
            m_manager = manager;
            m_path = path;
        }

        /// <summary>
        /// Returns the branch under the given path parts.
        /// </summary>
        public PreferencesSource SelectPreferences(params string[] names)
        {
            return new PreferencesSource(m_manager, CreateKey(names));
        }

        /// <summary>
        /// Returns the preference at the given path parts.
        /// </summary>
        public Preference<T> OpenPreference<T>(params string[] names)
        {
            return new Preference<T>(m_manager, CreateKey(names));
        }

        private string CreateKey(string[] names)
        {
            if (names == null || names.Length == 0 || names.Any(string.IsNullOrEmpty))
                throw new ArgumentException("Each name must be a non-empty string.", "names");
            string strNames = string.Join("/", names);
            return m_path.Length == 0 ? strNames : m_path + "/" + strNames;
        }

        readonly IPreferencesManager m_manager;
        readonly string m_path;
    }
}
