/*
 * Converts a LanguageName to the WPF XmlLanguage for the IETF tag of its specific culture.
 */
using System.Windows.Markup;

namespace Sytato.Utility.Windows.Markup
{
    public static class XmlLanguageUtility
    {
        public static XmlLanguage ToXmlLanguage(this LanguageName language)
        {
            return XmlLanguage.GetLanguage(CultureInfoUtility.CreateSpecificCulture(language).IetfLanguageTag);
        }
    }
}
