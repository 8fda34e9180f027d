/*
 * Kinds of web resource query; None, zero, is the default.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    public enum WebResourceQueryType
    {
        None,
        BibleReference,
        LcvConcept,
        SermonTheme
    }
}
