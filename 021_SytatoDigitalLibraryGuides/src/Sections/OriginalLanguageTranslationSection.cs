/*
 * A translation section for word keys that carry a lemma, built on TranslationSectionBase with
 * guide services and a null first constructor argument. For each key it creates a
 * WordTranslationSectionSource from the key's language. It reports that it has settings and can
 * appear more than once in a template.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class OriginalLanguageTranslationSection : TranslationSectionBase
    {
        public OriginalLanguageTranslationSection(IGuideServices guideServices)
            : base(null, guideServices)
        {
        }

        public override string Name
        {
            get { return "OriginalLanguageTranslation"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelOriginalLanguageTranslationSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelOriginalLanguageTranslationSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelOriginalLanguageTranslationSectionTitle; }
        }

        public override bool HasSettings
        {
            get { return true; }
        }

        public override bool SupportsManyPerTemplate
        {
            get { return true; }
        }

        protected override GuideSection OnCopyCore(ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IGuideServices guideServices)
        {
            // Only guideServices is forwarded; the reverse interlinear manager and catalog passed
            // in are not used by the copy.
            return new OriginalLanguageTranslationSection(guideServices);
        }

        protected override bool OnSupportsKey(WordGuideKey key)
        {
            // Keys without a lemma are rejected, so CreateSourceForKey only sees lemma-bearing
            // keys.
            return key.Lemma != null;
        }

        protected override ITranslationSectionSource CreateSourceForKey(WordGuideKey key)
        {
            // The source depends only on the key's language, not on its lemma or word number.
            return new WordTranslationSectionSource(key.Language);
        }
    }
}
