using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.Events
{
    /// <summary>
    /// Contains information about event kinds in the biblical timeline.
    /// </summary>
    public sealed class EventKind
    {
        /// <summary>
        /// Name of the kind.
        /// </summary>
        [NotNull]
        public string Name { get; private set; }
        /// <summary>
        /// Title of the kind.
        /// </summary>
        [NotNull]
        public string Title { get; private set; }

        /// <summary>
        /// No validation is done here; internal callers must supply a non-null name and title to
        /// keep the [NotNull] promises.
        /// </summary>
        internal EventKind(string name, string title)
        {
            Name = name;
            Title = title;
        }
    }
}
