using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.RichText;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.Events
{
    /// <summary>
    /// Contains information about events in the biblical timeline.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class EventInfo : IBibleKnowledgebaseEntity
    {
        /// <summary>
        /// Id of the event.
        /// </summary>
        [NotNull]
        public BibleKnowledgebaseReference Id { get; private set; }

        /// <summary>
        /// Title of the event.
        /// </summary>
        [NotNull]
        public string Title { get; private set; }

        /// <summary>
        /// Description of the event.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<RichTextElement> Description { get; private set; }

        /// <summary>
        /// Importance of the event.
        /// </summary>
        public double Rank { get; private set; }

        /// <summary>
        /// Bible references that are associated with the event.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleReference> DefiningTexts { get; internal set; }

        /// <summary>
        /// The arguments are stored without any null checks, so the [NotNull] contracts on the
        /// properties depend on internal callers. DefiningTexts stays settable inside the assembly
        /// after construction.
        /// </summary>
        internal EventInfo(BibleKnowledgebaseReference id, string title, ReadOnlyCollection<RichTextElement> description, double rank, ReadOnlyCollection<BibleReference> definingTexts)
        {
            Id = id;
            Title = title;
            Description = description;
            Rank = rank;
            DefiningTexts = definingTexts;
        }
    }
}
