/*
 * Rewrites a rich text element stream lazily. Each RichTextReference becomes a
 * RichTextReferenceFromResource, and each RichTextResourceLink becomes a
 * RichTextResourceLinkFromResource; both are copied via InheritFrom and stamped with
 * SourceResourceId. Every other element is yielded unchanged, in its original order.
 */
using System.Collections.Generic;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText
{
	public class RichTextSourceResourceIdFilter : RichTextFilter
	{

		public RichTextSourceResourceIdFilter()
		{
		}

		/// <summary>
		/// Read at the moment each rewritten element is produced, because ExecuteCore runs lazily
		/// as the sequence is enumerated.
		/// </summary>
		public string SourceResourceId { get; set; }


		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			foreach (RichTextElement element in seqRichText)
			{
				RichTextReference reference = element as RichTextReference;
				if (reference != null)
				{
					RichTextReferenceFromResource resourceReference = new RichTextReferenceFromResource();
					resourceReference.InheritFrom(reference);
					resourceReference.SourceResourceId = SourceResourceId;
					yield return resourceReference;
				}
				else
				{
					RichTextResourceLink link = element as RichTextResourceLink;
					if (link != null)
					{
						RichTextResourceLinkFromResource resourceLink = new RichTextResourceLinkFromResource();
						resourceLink.InheritFrom(link);
						resourceLink.SourceResourceId = SourceResourceId;
						yield return resourceLink;
					}
					else
					{
						yield return element;
					}
				}
			}
		}
	}
}
