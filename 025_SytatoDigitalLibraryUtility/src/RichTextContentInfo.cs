using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Describes the type of an information unit in the rich text.
    /// </summary>
    [ObjectiveCVisible]
    public enum RichTextContentLineSubKind
    {
        /// <summary>
        /// An unspecified subkind. Not a valid value for this enum type.
        /// </summary>
        None,
        /// <summary>
        /// The cell contains original language text.
        /// </summary>
        Manuscript,
        /// <summary>
        /// The cell contains original language text converted to the Latin alphabet.
        /// </summary>
        ManuscriptTransliteration,
        /// <summary>
        /// The cell contains original language words as listed in a lexicon.
        /// </summary>
        Lemma,
        /// <summary>
        /// The cell contains the same text as in a 'Lemma' cell written in the Latin alphabet.
        /// </summary>
        LemmaTransliteration,
        /// <summary>
        /// The cell contains an English translation of the original text.
        /// </summary>
        LiteralTranslation,
        /// <summary>
        /// The cell contains morphology.
        /// </summary>
        Morphology,
        /// <summary>
        /// The cell contains a lexical value.
        /// </summary>
        LexicalValue,
        /// <summary>
        /// The cell contains a gloss.
        /// </summary>
        Gloss,
        /// <summary>
        /// The cell contains a logical reference, to be used when a specific Strong's reference is not present.
        /// </summary>
        GenericReference
    }

    /// <summary>
    /// Describes the type of an information unit in the rich text.
    /// </summary>
    public enum RichTextContentUnitKind
    {
        /// <summary>
        /// A Word.
        /// </summary>
        Word,
        /// <summary>
        /// A RichTextLink.
        /// </summary>
        Link,
        /// <summary>
        /// An InlineObejct.
        /// </summary>
        InlineObject,
        /// <summary>
        /// A NonWord.
        /// </summary>
        NonWord,
        /// <summary>
        /// This is an internal type. Don't use it.
        /// </summary>
        InterlinearRun
    }
}
