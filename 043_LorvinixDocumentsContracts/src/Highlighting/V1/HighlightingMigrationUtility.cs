/*
 * Supports migrating highlighting data. It derives Guids from a user id and a name under a fixed
 * namespace Guid, makes a nine-digit name from a style id, and exposes two highlighting
 * preferences read from a PreferencesSource.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Preferences;


namespace Lorvinix.Documents.Contracts.Highlighting.V1
{
    public static class HighlightingMigrationUtility
    {
        private static readonly Guid s_importNamespace = new Guid("001303fa-109b-44e7-ad94-0cb88d644e20");

        public static readonly string MissingPaletteName = "—";

        /// <summary>
        /// The name passed to GuidUtility.Create is the user id and name joined by a slash, such as
        /// "42/Yellow"; the int overload formats the id as a string first.
        /// </summary>
        public static Guid CreateNamespacedGuidForMigration(string userId, string name)
        {
            return GuidUtility.Create(s_importNamespace, userId + "/" + name);
        }

        public static Guid CreateNamespacedGuidForMigration(int userId, string name)
        {
            return CreateNamespacedGuidForMigration(userId.ToString(), name);
        }

        /// <summary>
        /// XORs the Guid's four 32-bit words, then keeps the low nine decimal digits padded with
        /// zeros. A result of 42 gives "000000042", and 4294967295 gives "294967295".
        /// </summary>
        public static string CreateNameForEmptyStyleName(Guid styleId)
        {
            var bytes = styleId.ToByteArray();
            var value = BitConverter.ToUInt32(bytes, 0) ^ BitConverter.ToUInt32(bytes, 4) ^ BitConverter.ToUInt32(bytes, 8) ^ BitConverter.ToUInt32(bytes, 12);
            return (value % 1000000000UL).ToString("d9");
        }
    }

    public sealed class HighlightingPreferences
    {
        private readonly PreferencesSource m_userPreferences;

        public HighlightingPreferences(PreferencesSource userPreferences)
        {
            m_userPreferences = userPreferences;
        }

        public Preference<string> GetPaletteDestination(string paletteTitle)
        {
            return m_userPreferences.SelectPreferences("Highlighting", "PaletteDestination").OpenPreference<string>(paletteTitle);
        }

        public Preference<ReadOnlyDictionary<string, string>> GetKeyToStyleIdDictionaryPreference()
        {
            return m_userPreferences.SelectPreferences("Highlighting").OpenPreference<ReadOnlyDictionary<string, string>>("ShortcutKeys");
        }
    }
}
