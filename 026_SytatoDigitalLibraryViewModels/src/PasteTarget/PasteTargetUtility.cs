using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
    /// <summary>
    /// Holds the fixed set of paste targets, created once by the static constructor.
    /// </summary>
    public static class PasteTargetUtility
    {
        private static readonly ReadOnlyCollection<PasteTarget> s_collTargets;
        private static readonly PasteTarget s_targetWord;

        public static ReadOnlyCollection<PasteTarget> Targets
        {
            get { return s_collTargets; }
        }

        public static PasteTarget MicrosoftWord
        {
            get { return s_targetWord; }
        }

        /// <summary>
        /// Attempts to locate a targeted paste host.
        /// </summary>
        /// <param name="pasteTargetName">
        /// The name of a paste target.  See <see cref="PasteTarget.Name"/> for details.
        /// </param>
        /// <returns>
        /// NULL if no such paste target is known, otherwise the located paste target will be returned.
        /// </returns>
        public static PasteTarget FindPasteTarget( string pasteTargetName )
        {
            // Searches only the built-in Targets list; an unknown name returns null.
            return FindPasteTargetInCollection( pasteTargetName, s_collTargets );
        }

        /// <summary>
        /// Attempts to locate a targeted paste host.
        /// </summary>
        /// <param name="pasteTargetName">
        /// The name of a paste target.  See <see cref="PasteTarget.Name"/> for details.
        /// </param>
        /// <param name="pasteTargets">
        /// A list of available targeted paste hosts to be considered.
        /// </param>
        /// <returns>
        /// NULL if no such paste target is known, otherwise the located paste target will be returned.
        /// </returns>
        public static PasteTarget FindPasteTargetInCollection( string pasteTargetName, ReadOnlyCollection<PasteTarget> pasteTargets )
        {
            // Exact, case-sensitive ordinal match on Name; with duplicate names the earliest in
            // list order wins, and a null name matches nothing.
            return pasteTargets.FirstOrDefault( pasteTarget => pasteTarget.Name == pasteTargetName );
        }

        static PasteTargetUtility()
        {
            // The Word instance is created first so the same object is both exposed as
            // MicrosoftWord and placed in the list, keeping reference comparisons between them
            // valid.
            s_targetWord       = new MicrosoftWordTarget();

            // The list order is the order callers see the targets in, and it is read-only, so
            // callers cannot add or remove targets.
            s_collTargets = new List<PasteTarget>
                            {
                                new HtmlEditorTarget(),
                                new MicrosoftPowerPointTarget(),
                                new MicrosoftPublisherTarget(),
                                s_targetWord,
                                new OpenOfficeTarget(),
                                new StarOfficeTarget(),
                                new WordPadTarget(),
                                new WordPerfectTarget(),
                                new OtherTarget(),
                                new ProclaimTarget(),
                            }.AsReadOnly();
        }
    }
}
