using Sytato.RichText;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// Define very generic enums for parts of speech. Real languages would do well to provide
    /// their own enums for this information.
    /// </summary>
    public enum GenericPartOfSpeech
    {
        /// <summary>
        /// Implicit numbering starts at Verb = 0, so there is no "none" value, and reordering
        /// changes stored numbers.
        /// </summary>
        Verb,
        Noun,
        Adjective,
        Adverb,
        Pronoun,
        Conjunction,
        Preposition,
    }
}
