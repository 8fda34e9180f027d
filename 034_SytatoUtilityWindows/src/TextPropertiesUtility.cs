using System.Windows;
using System.Windows.Media.TextFormatting;


namespace Sytato.Utility.Windows
{
    internal static class TextPropertiesUtility
    {
        // Copies a freezable and sets it to frozen or readonly if requested
        public static T Copy<T>(T freezable, bool copyAsFrozen) where T : Freezable
        {
            if (freezable == null)
                return null;
            return copyAsFrozen ? (T)freezable.GetAsFrozen() : (T)freezable.Clone();
        }

        // Copies TextRunTypographyProperties and sets it to readonly if requested
        public static StandardTextRunTypographyProperties Copy(StandardTextRunTypographyProperties properties, bool copyAsReadOnly)
        {
            if (properties == null)
                return null;
            return copyAsReadOnly ? properties.AsReadOnly() : properties.Clone();
        }

        // Returns a new Freezable with all mutable properties copied but set to Frozen if possible
        public static T GetAsFrozen<T>(T freezable) where T : Freezable
        {
            return Copy(freezable, true);
        }
    }
}
