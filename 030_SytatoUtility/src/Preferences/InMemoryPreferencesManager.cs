/*
 * Keeps preferences only for this object's lifetime in a string-keyed dictionary, storing each
 * value as object.
 */
using System.Collections.Generic;

namespace Sytato.Utility.Preferences
{
    public class InMemoryPreferencesManager : IPreferencesManager
    {

        private readonly Dictionary<string, object> m_values;

        public InMemoryPreferencesManager()
        {
            m_values = new Dictionary<string, object>();
        }

        public T GetPreferenceValue<T>(string key)
        {
            object value;
            // A missing key yields default(T), and a stored value of another type makes the cast
            // throw InvalidCastException.
            return m_values.TryGetValue(key, out value) ? (T)value : default(T);
        }


        public void SetPreferenceValue<T>(string key, T value)
        {
            // The indexer overwrites any value already held under the key instead of throwing.
            m_values[key] = value;
        }

        public void DeletePreferenceValue(string key)
        {
            m_values.Remove(key);
        }
    }
}
