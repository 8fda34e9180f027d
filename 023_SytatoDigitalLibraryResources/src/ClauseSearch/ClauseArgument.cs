/*
 * Describes one argument of a clause: its kind, its surface text, the word numbers it covers and
 * the knowledgebase entities it refers to. The internal constructor stores the values as given, so
 * callers must pass non-null collections to honour the NotNull annotations.
 */
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public sealed class ClauseArgument
    {
        public ClauseArgumentKind Kind { get; private set; }

        [NotNull]
        public string SurfaceText { get; private set; }

        [NotNull]
        public ReadOnlyCollection<WordNumberReference> WordNumbers { get; private set; }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> Entities { get; private set; }

        internal ClauseArgument(ClauseArgumentKind kind, string surfaceText,
            ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<BibleKnowledgebaseReference> entities)
        {
            Kind = kind;
            SurfaceText = surfaceText;
            WordNumbers = wordNumbers;
            Entities = entities;
        }
    }
}
