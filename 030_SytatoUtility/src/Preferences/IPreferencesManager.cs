namespace Sytato.Utility.Preferences
{
    /// <summary>
    /// A store of preference values by key.
    /// </summary>
    public interface IPreferencesManager
    {
        /// <summary>
        /// Returns the stored value, or default(T) if the key has none.
        /// </summary>
        T GetPreferenceValue<T>(string key);

        /// <summary>
        /// Stores the value under the key.
        /// </summary>
        void SetPreferenceValue<T>(string key, T value);

        /// <summary>
        /// Removes the key's value.
        /// </summary>
        void DeletePreferenceValue(string key);
    }
}
