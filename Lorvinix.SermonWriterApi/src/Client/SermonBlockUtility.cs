using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Lorvinix.SermonWriterApi.Client.Dtos;

namespace Lorvinix.SermonWriterApi.Client
{
	/// <summary>
	/// Turns rich text into the content of sermon blocks: its text as text items and its data-type references as
	/// reference items (their display text from an <see cref="IDataTypeRenderer"/>).
	/// </summary>
	public static class SermonBlockUtility
	{
		/// <summary>
		/// The block kind of text blocks.
		/// </summary>
		public const string TextBlockKind = "text";

		/// <summary>
		/// The content items of the rich text: consecutive runs become one text item (paragraphs separated by a line
		/// break), each reference one reference item.
		/// </summary>
		public static async Task<ReadOnlyCollection<SermonBlockContentItemDto>> CreateContentFromRichText(IEnumerable<RichTextElement> elements, IDataTypeRenderer renderer, CancellationToken cancellationToken)
		{
			var items = new List<SermonBlockContentItemDto>();
			foreach (List<RichTextElement> paragraph in SplitParagraphs(elements))
			{
				if (items.Count != 0)
					AddText(items, "\n");
				items.AddRange(await CreateItemsAsync(paragraph, renderer, cancellationToken).ConfigureAwait(false));
			}
			return items.AsReadOnly();
		}

		/// <summary>
		/// One text block for each paragraph of the rich text, with a new block id.
		/// </summary>
		public static async Task<ReadOnlyCollection<SermonBlockDto>> CreateBlocksFromRichText(IEnumerable<RichTextElement> elements, IDataTypeRenderer renderer, CancellationToken cancellationToken)
		{
			var blocks = new List<SermonBlockDto>();
			foreach (List<RichTextElement> paragraph in SplitParagraphs(elements))
			{
				blocks.Add(new SermonBlockDto
				{
					Id = Guid.NewGuid().ToLowerNoDashString(),
					Kind = TextBlockKind,
					Content = (await CreateItemsAsync(paragraph, renderer, cancellationToken).ConfigureAwait(false)).AsReadOnly(),
				});
			}
			return blocks.AsReadOnly();
		}

		/// <summary>
		/// The inline elements of each paragraph (inline elements outside a paragraph make one of their own).
		/// </summary>
		private static IEnumerable<List<RichTextElement>> SplitParagraphs(IEnumerable<RichTextElement> elements)
		{
			if (elements == null)
				throw new ArgumentNullException(nameof(elements));
			var open = new Stack<RichTextElement>();
			List<RichTextElement> paragraph = null;
			foreach (RichTextElement element in elements)
			{
				if (element.IsEnd)
				{
					RichTextElement closed = open.Count == 0 ? null : open.Pop();
					if (closed is RichTextParagraph)
					{
						if (paragraph != null)
							yield return paragraph;
						paragraph = null;
					}
					else if (closed != null && closed.IsInline)
					{
						paragraph?.Add(element);
					}
					continue;
				}

				if (element.IsStart)
					open.Push(element);
				if (element is RichTextParagraph)
				{
					if (paragraph != null)
						yield return paragraph;
					paragraph = new List<RichTextElement>();
				}
				else if (element.IsInline)
				{
					(paragraph ?? (paragraph = new List<RichTextElement>())).Add(element);
				}
			}
			if (paragraph != null)
				yield return paragraph;
		}

		private static async Task<List<SermonBlockContentItemDto>> CreateItemsAsync(List<RichTextElement> inlines, IDataTypeRenderer renderer, CancellationToken cancellationToken)
		{
			var items = new List<SermonBlockContentItemDto>();
			for (int index = 0; index < inlines.Count; index++)
			{
				RichTextElement element = inlines[index];
				if (element is RichTextReference reference)
				{
					// the reference's own text runs up to its end element
					var text = new StringBuilder();
					for (int open = 1; open > 0 && ++index < inlines.Count; )
					{
						RichTextElement inner = inlines[index];
						open += inner.IsStart ? 1 : inner.IsEnd ? -1 : 0;
						if (inner is RichTextRun innerRun)
							text.Append(innerRun.Text);
					}
					string raw = reference.Reference?.SaveToString();
					string rendered = raw == null ? null : await renderer.RenderReference(raw, null, cancellationToken).ConfigureAwait(false);
					if (raw == null)
						AddText(items, text.ToString());
					else
						items.Add(new SermonBlockContentItemDto { Reference = new SermonReferenceDto { Raw = raw, Text = rendered ?? (text.Length != 0 ? text.ToString() : null) } });
				}
				else if (element is RichTextRun run)
				{
					AddText(items, run.Text);
				}
			}
			return items;
		}

		private static void AddText(List<SermonBlockContentItemDto> items, string text)
		{
			if (string.IsNullOrEmpty(text))
				return;
			SermonBlockContentItemDto last = items.Count == 0 ? null : items[items.Count - 1];
			if (last != null && last.Reference == null)
				last.Text += text;
			else
				items.Add(new SermonBlockContentItemDto { Text = text });
		}
	}
}
