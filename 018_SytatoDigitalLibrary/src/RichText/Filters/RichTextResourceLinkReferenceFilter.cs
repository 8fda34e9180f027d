/*
 * Replaces resource links that carry only a Reference with a RichTextReference marked as a link.
 * All other elements pass through unchanged, lazily and in order.
 */
namespace Sytato.DigitalLibrary.RichText.Filters {
  using System.Collections.Generic;
  using Sytato.DigitalLibrary.RichText;
  using Sytato.DataTypes.RichText;
  using Sytato.RichText;
  using Sytato.RichText.Filters;

  public class RichTextResourceLinkReferenceFilter : RichTextFilter {
    public RichTextResourceLinkReferenceFilter() {
    }

    protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText) {
      foreach (RichTextElement element in seqRichText) {
        RichTextResourceLink resourceLink = element as RichTextResourceLink;
        // If any other listed property is set, the link is yielded as is, so only reference-only
        // links are converted.
        if (resourceLink != null && resourceLink.Reference != null
            && resourceLink.ResourceId == null
            && resourceLink.Article == null
            && resourceLink.Position == null
            && resourceLink.Headword == null
            && resourceLink.HeadwordLanguage == null
            && resourceLink.OverrideReference == null
            && resourceLink.Offset == null
            && resourceLink.PopupPosition == null) {
          // Only Reference and IsLink are carried to the new element.
          var convertedRef = new RichTextReference();

          convertedRef.IsLink = true;
          convertedRef.Reference = resourceLink.Reference;

          yield return convertedRef;
        }
        else {
          yield return element;
        }
      }
    }
  }
}
