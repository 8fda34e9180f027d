/*
 * Seven broad parts of speech; Verb is zero and the default.
 */
using Antlr.Runtime;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    public enum GenericPartOfSpeech
    {
        Verb, Noun, Adjective, Adverb, Pronoun, Conjunction, Preposition
    }
}
