using System;

namespace Sytato.Utility.Preferences
{
    /// <summary>
    /// One value in a preferences store.
    /// </summary>
    public sealed class Preference<T>
    {
        public Preference(IPreferencesManager manager, string key)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");
            if (key == null)
                throw new ArgumentNullException("key");
            m_manager = manager;
            m_key = key;
        }

        /// <summary>
        /// Gets the key of the value in the store.
        /// </summary>
        public string Key
        {
            get { return m_key; }
        }

        /// <summary>
        /// Returns the stored value, or default(T).
        /// </summary>
        public T GetValue()
        {
            return m_manager.GetPreferenceValue<T>(m_key);
        }

        /// <summary>
        /// Stores the value.
        /// </summary>
        public void SetValue(T value)
        {
            m_manager.SetPreferenceValue(m_key, value);
        }

        /// <summary>
        /// Removes the stored value.
        /// </summary>
        public void DeleteValue()
        {
            m_manager.DeletePreferenceValue(m_key);
        }

        readonly IPreferencesManager m_manager;
        readonly string m_key;
    }
}
