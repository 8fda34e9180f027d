/*
 * Builds word-translation guide content for the language "he". It passes that language, with the
 * guide services, to TranslationSectionBase. The section accepts only Word-kind keys that carry a
 * Word and turns each into a WordTranslationSectionSource for its Language value.
 */
using System;

using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.DigitalLibrary.ViewModels;


namespace Sytato.DigitalLibrary.Guides.Sections
{
    public sealed class HebrewWordsSection : TranslationSectionBase
    {
        /// <summary>
        /// The language is hard-wired, so copies made by OnCopyCore target "he" too.
        /// </summary>
        public HebrewWordsSection(IGuideServices guideServices)
            : base(new LanguageName("he"), guideServices)
        {
        }

        public override string Name
        {
            get { return "HebrewWords"; }
        }

        /// <summary>
        /// Title and SortTitle share one resource string, so the section sorts under its displayed
        /// title.
        /// </summary>
        public override string Title
        {
            get { return OurResources.GuidePanelHebrewWordsSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelHebrewWordsSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelHebrewWordsSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        public override bool HasSettings
        {
            get { return true; }
        }

        public override bool SupportsManyPerTemplate
        {
            get { return true; }
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.Word;
        }

        /// <summary>
        /// A Word-kind key with a null Word is rejected here.
        /// </summary>
        protected override bool OnSupportsKey(WordGuideKey key)
        {
            return key.Word != null;
        }

        /// <summary>
        /// The copy keeps only guideServices; the manager and catalog arguments go unused, and the
        /// language is set by the constructor.
        /// </summary>
        protected override GuideSection OnCopyCore(ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IGuideServices guideServices)
        {
            return new HebrewWordsSection(guideServices);
        }

        protected override ITranslationSectionSource CreateSourceForKey(WordGuideKey key)
        {
            // Every accepted key maps to a source for the same language, since the key is never
            // read. This verify runs before Language.Value is read.
            Verify.IsNotNull(Language);

            var langName = Language.Value;

            return new WordTranslationSectionSource(langName);
        }
    }
}
