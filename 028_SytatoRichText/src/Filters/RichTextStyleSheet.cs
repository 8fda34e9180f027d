using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
public class RichTextStyleSheet : RichTextFilter
	{
		public RichTextStyleSheet()
		{}

		public ReadOnlyDictionary<string, RichTextElement> Styles { get; set; }

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			foreach (var element in seqRichText)
			{
				RichTextElement elem = element;

				RichTextParallel para = elem as RichTextParallel;
				if ((para != null) && (para.RichText != null))
				{
					RichTextParallel newPara = para.Clone();
					newPara.RichText = Execute(newPara.RichText).ToList().AsReadOnly();

					elem = newPara;
				}

				var style = GetStyleForElement(elem);
				if (style != null)
				{
					// Always clone to avoid weird dependencies.
					elem = elem.Clone();

					// Apply the style to the element to be returned.
					elem.InheritFrom(style);
				}

				// Return the element.
				yield return elem;
			}
		}

		private RichTextElement GetStyleForElement(RichTextElement element)
		{
			RichTextContent content = element as RichTextContent;

			if ((content == null) || StringUtility.IsNullOrEmpty(content.NamedStyle) || (Styles == null))
			{
				// Either it's not content, doesn't have a style, or we have no styles to use.
				return null;
			}
			else
			{
				return DictionaryUtility.GetValueOrDefault((IDictionary<string, RichTextElement>) Styles, content.NamedStyle);
			}
		}
	}
}
