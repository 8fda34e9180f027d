/*
 * Kinds of key a guide is built on; BibleReference, the first member, is the zero default.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
    [ObjectiveCVisible]
    public enum GuideKeyKind
    {
        BibleReference,
        Word,
        SermonTheme,
        Topic
    }
}
