using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// Provides utilities for interpreting <see cref="MorphReference"/>.
    /// </summary>
    public static class MorphReferenceUtility
    {
        /// <summary>
        /// Gets a value indicating whether the specified part-of-speech is used for common function words.
        /// </summary>
        /// <param name="partOfSpeech">A part-of-speech.</param>
        /// <returns><see langword="true"/> if the specified part-of-speech is commonly used for function words; otherwise <see langword="false"/>.</returns>
        public static Boolean IsCommonFunctionWordPartOfSpeech([NotNull] MorphPartOfSpeech partOfSpeech)
        {
            // Matches by similarity rather than equality, so any part-of-speech similar to one of
            // the four listed counts as a function word.
            return s_functionWordPartOfSpeeches.Any(x => x.IsSimilarToPartOfSpeech(partOfSpeech));
        }

        /// <summary>
        /// Built once, when the class is first used, by loading each reference through
        /// DataTypeManager; a failed load or a reference that is not a MorphReference throws here
        /// and stops the type from initializing.
        /// </summary>
        private static readonly ReadOnlyCollection<MorphPartOfSpeech> s_functionWordPartOfSpeeches =
            new[] 
            {
                "lbs-morph+el.D",
                "lbs-morph+el.T",
                "lbs-morph+el.C",
                "lbs-morph+el.P"
            }.Select(x => ((MorphReference)DataTypeManager.Instance.LoadReference(x)).PartOfSpeech).ToReadOnlyCollection();
    }
}
