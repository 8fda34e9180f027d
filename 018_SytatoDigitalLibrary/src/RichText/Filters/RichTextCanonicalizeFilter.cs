/*
 * Builds one fixed chain of rich-text filters in the constructor and passes every input stream
 * through it, so each call gets the same normalization of formatting, lists, fonts, languages,
 * spacing, links, runs and characters. ExecuteCore holds no logic of its own and simply returns
 * what the chain gives back. The chain is the only state, and it is built once per filter
 * instance.
 */
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText.Filters;

public class RichTextCanonicalizeFilter : RichTextFilter
{
    /// <summary>
    /// Built only in the constructor and never replaced, so every call to ExecuteCore runs the same
    /// filter sequence.
    /// </summary>
    private RichTextFilterChain m_filterChain;

    public RichTextCanonicalizeFilter()
    {
        // Starts from a formatting filter that allows everything and then turns off only the
        // numeral-style allowance, so font numeral style is the single formatting property treated
        // differently.
        var richTextFormattingFilter = RichTextFormattingFilter.CreateAllowsAll();
        richTextFormattingFilter.AllowFontNumeralStyle = false;

        // The three removal filters use callbacks. A span or section is dropped when
        // ContentPropertiesAreEqual finds it equal to a newly constructed one, which runs after
        // formatting has been distributed. A run is dropped when its text is null or empty.
        // RichTextMergeRunsFilter appears twice: once after references and links are merged, and
        // again after they are distributed.
        m_filterChain = new RichTextFilterChain
        {
            Filters =
            {
                richTextFormattingFilter,
                new RichTextSeparateListsFilter(),
                new RichTextTruncateFontFamilyToBytesFilter(31),
                new RichTextSubstituteInvalidLanguageFilter(),
                new RichTextRemoveRegionFromLanguageFilter(),
                new RichTextElideTagAttributeFilter(),
                new RichTextPaddingMarginBorderFilter(),
                new RichTextElideCRFilter(),
                new RichTextRoundPointSizeToNearestTwipFilter(),
                new RichTextChangeNaNPointSizeToZeroFilter(),
                new RichTextDistributeFormattingFilter(),
                new RichTextRemoveElementsFilter()
                {
                    RemoveElementCallback = (element) => element is RichTextSpan span && RichTextContent.ContentPropertiesAreEqual(span, new RichTextSpan()),
                },
                new RichTextDistributeTextAlignmentFilter(),
                new RichTextEditorDistributeMarginsFilter(),
                new RichTextRemoveElementsFilter()
                {
                    RemoveElementCallback = (element) => element is RichTextSection section && RichTextContent.ContentPropertiesAreEqual(section, new RichTextSection()),
                },
                new RichTextRemoveElementsFilter()
                {
                    RemoveElementCallback = (element) => element is RichTextRun run && string.IsNullOrEmpty(run.Text),
                },
                new RichTextDefaultFormattingFilter(),
                new RichTextAddIsLinkFilter(),
                new RichTextResourceLinkReferenceFilter(),
                new RichTextMergeReferenceAndLinkFilter(),
                new RichTextMergeRunsFilter(),
                new RichTextDistributeReferenceAndLinkFilter(),
                new RichTextMergeRunsFilter(),
                new RichTextReplaceTabFilter(),
                new RichTextElideBOMFilter(),
                new RichTextNormalizeUnicodeFilter(),
            },
        };
    }

    protected override System.Collections.Generic.IEnumerable<Sytato.RichText.RichTextElement> ExecuteCore(System.Collections.Generic.IEnumerable<Sytato.RichText.RichTextElement> richText)
    {
        // The chain's result is returned directly, with no extra filtering before or after it.
        return m_filterChain.Execute(richText);
    }
}
