/*
 * Builds one filter chain used both for text coming into the editor and for text going out; both
 * properties return the same instance. The chain makes inherited formatting explicit with default
 * values and moves margins down to the blocks that draw them. It then marks spans, and sections
 * with no margin, padding or border, for removal, and runs the run-merging filter last.
 */
namespace Sytato.RichText.Filters
{
    public sealed class RichTextEditorFilters
    {
        private static readonly RichTextFilter s_inboundAndOutboundFilter =
            new RichTextFilterChain
            {
                Filters =
                {
                    // Convert implicit block formatting into explicit (with defaults) formatting.
                    new RichTextDistributeFormattingFilter() { InheritedProperties = new RichTextSpan { FontBold = false, FontItalic = false, FontCapitals = RichTextFontCapitals.Normal, FontNumeralStyle = RichTextFontNumeralStyle.Normal, FontVariant = RichTextFontVariant.Normal } },
                    new RichTextDistributeMarginsFilter() ,
                    new RichTextRemoveElementsFilter()
                    {
                        // Don't remove sections that are actually containers, but sections that are really spans.
                        RemoveElementCallback = element =>
                        {
                            // Exact type comparison, not is: subclasses of RichTextSection or
                            // RichTextSpan never match. Because the margins filter runs first, a
                            // section whose side margins were handed to its children already has a
                            // null margin here and is removed.
                            var type = element.GetType();
                            if (type == typeof(RichTextSection))
                            {
                                var section = (RichTextSection)element;
                                return IsNullOrEmpty(section.Margin) && IsNullOrEmpty(section.Padding) && IsNullOrEmpty(section.BorderThickness);
                            }
                            else if (type == typeof(RichTextSpan))
                            {
                                return true;
                            }

                            return false;
                        }
                    },
                    new RichTextMergeRunsFilter(),
                }
            };

        public static RichTextFilter Inbound
        {
            get { return s_inboundAndOutboundFilter; }
        }

        public static RichTextFilter Outbound
        {
            get { return s_inboundAndOutboundFilter; }
        }

        private static bool IsNullOrEmpty(RichTextFrameThickness? thickness)
        {
            // A null thickness and one equal to RichTextFrameThickness.Empty are treated alike.
            return thickness == null || thickness.Value == RichTextFrameThickness.Empty;
        }
    }
}
