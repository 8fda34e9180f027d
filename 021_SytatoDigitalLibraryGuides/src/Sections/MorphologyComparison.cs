/*
 * Holds the result of a morphology comparison in three read-only collections: morph fields common
 * to the compared items, morph fields that vary, and the varying morphs. The constructor stores
 * the references as given, and each property returns the same reference, so nothing is copied.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System.Collections.ObjectModel;

    using Sytato.DataTypes.Morph;
    using Sytato.Utility;

    [ObjectiveCVisible]
    public class MorphologyComparison
    {
        private readonly ReadOnlyCollection<MorphFieldReference> m_listCommonMorphs;
        private readonly ReadOnlyCollection<MorphFieldReference> m_listVariationMorphs;
        private readonly ReadOnlyCollection<MorphReference> m_listVariations;

        /// <summary>
        /// With this overload there are no variations, so VariationMorphs and Variations return
        /// null rather than empty collections, and callers must check for null.
        /// </summary>
        public MorphologyComparison(ReadOnlyCollection<MorphFieldReference> listCommonMorphs) : this(listCommonMorphs, null, null)
        {
        }

        public MorphologyComparison(
            ReadOnlyCollection<MorphFieldReference> listCommonMorphs,
            ReadOnlyCollection<MorphFieldReference> listVariationMorphs,
            ReadOnlyCollection<MorphReference> listVariations)
        {
            // None of the three arguments is checked, so any of them may be null.
            m_listCommonMorphs = listCommonMorphs;
            m_listVariationMorphs = listVariationMorphs;
            m_listVariations = listVariations;
        }

        public ReadOnlyCollection<MorphFieldReference> CommonMorphs
        {
            get
            {
                return m_listCommonMorphs;
            }
        }

        public ReadOnlyCollection<MorphFieldReference> VariationMorphs
        {
            get
            {
                return m_listVariationMorphs;
            }
        }

        public ReadOnlyCollection<MorphReference> Variations
        {
            get
            {
                return m_listVariations;
            }
        }
    }
}
