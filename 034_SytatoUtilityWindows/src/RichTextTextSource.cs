using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// A TextSource over rich text for WPF's TextFormatter: the text of its runs (and tabs) in the given run
	/// properties, text inside a link as HyperlinkCharacters (in the properties the formatting provider gives), and a
	/// line end between paragraphs.
	/// </summary>
	public sealed class RichTextTextSource : TextSource
	{
		public static RichTextTextSource Create(IEnumerable<RichTextElement> richText, StandardTextRunProperties runProperties)
		{
			return Create(richText, runProperties, new DefaultRichTextFormattingProvider());
		}

		public static RichTextTextSource Create(IEnumerable<RichTextElement> richText, StandardTextRunProperties runProperties, IRichTextFormattingProvider formattingProvider)
		{
			if (richText == null)
				throw new ArgumentNullException("richText");
			if (runProperties == null)
				throw new ArgumentNullException("runProperties");

			var source = new RichTextTextSource();
			var open = new Stack<RichTextElement>();
			bool bParagraphSeen = false;
			foreach (RichTextElement element in richText)
			{
				if (element is RichTextEndElement)
				{
					if (open.Count != 0)
						open.Pop();
					continue;
				}

				if (element is RichTextParagraph)
				{
					if (bParagraphSeen)
						source.m_segments.Add(new Segment(null, null, null));
					bParagraphSeen = true;
				}

				string text = element is RichTextRun ? ((RichTextRun) element).Text : element is RichTextTab ? "\t" : null;
				if (!string.IsNullOrEmpty(text))
				{
					var link = (RichTextData) open.FirstOrDefault(e => e is RichTextData && e.IsLink());
					source.m_segments.Add(link == null
						? new Segment(text, runProperties, null)
						: new Segment(text, formattingProvider.GetHyperlinkProperties(link, runProperties), link));
				}

				if (element.IsStart)
					open.Push(element);
			}

			int start = 0;
			foreach (Segment segment in source.m_segments)
			{
				segment.Start = start;
				start += segment.Length;
			}
			source.m_length = start;
			return source;
		}

		/// <summary>
		/// Gets the number of characters of the text (the final paragraph end not counted).
		/// </summary>
		public int Length
		{
			get { return m_length; }
		}

		public override TextRun GetTextRun(int textSourceCharacterIndex)
		{
			if (textSourceCharacterIndex < 0)
				throw new ArgumentOutOfRangeException("textSourceCharacterIndex", "Value must be greater than 0.");
			Segment segment = m_segments.FirstOrDefault(s => textSourceCharacterIndex < s.Start + s.Length);
			if (segment == null)
				return new TextEndOfParagraph(1);
			if (segment.Text == null)
				return new TextEndOfLine(1);
			int offset = textSourceCharacterIndex - segment.Start;
			return segment.Link != null
				? new HyperlinkCharacters(segment.Text.Substring(offset), segment.Properties, segment.Link)
				: new TextCharacters(segment.Text, offset, segment.Text.Length - offset, segment.Properties);
		}

		public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit) { throw new NotSupportedException(); }
		public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex) { throw new NotSupportedException(); }

		private RichTextTextSource()
		{
			m_segments = new List<Segment>();
		}

		private sealed class Segment
		{
			public Segment(string text, TextRunProperties properties, RichTextData link)
			{
				Text = text;
				Properties = properties;
				Link = link;
			}

			public string Text { get; private set; }
			public TextRunProperties Properties { get; private set; }
			public RichTextData Link { get; private set; }
			public int Start { get; set; }

			// A paragraph break (no text) takes one character.
			public int Length { get { return Text == null ? 1 : Text.Length; } }
		}

		readonly List<Segment> m_segments;
		int m_length;
	}

	/// <summary>
	/// Characters that show a tip (RichTextTip) when the mouse is over them.
	/// </summary>
	public class ToolTipCharacters : TextCharacters
	{
		public ToolTipCharacters(string characterString, TextRunProperties textRunProperties, RichTextData richTextTip)
			: base(characterString, textRunProperties)
		{
			m_tip = richTextTip;
		}

		public RichTextData RichTextTip
		{
			get { return m_tip; }
		}

		private readonly RichTextData m_tip;
	}

	/// <summary>
	/// What a text layout pass is for: drawing, hit testing characters, or measuring each character's width.
	/// </summary>
	public enum TextSourceMeasurementKind
	{
		Draw,
		CharacterHit,
		PerCharacterWidth,
	}

	/// <summary>
	/// Lays a TextSource out in lines with a TextFormatter.
	/// </summary>
	public static class TextSourceUtility
	{
		/// <summary>
		/// Formats the source into lines of at most maxWidth, calls fnOnLine (if any) with each line, its offset from
		/// the top left and the index of its first character, and returns the size of the whole block (the widest
		/// line, the lines' total height). Hit testing and per-character measuring count trailing white space.
		/// </summary>
		public static Size LayOutText(TextFormatter formatter, double maxWidth, TextSource source, TextParagraphProperties paragraphProperties,
			TextSourceMeasurementKind kind, Action<TextLine, Point, int> fnOnLine)
		{
			var size = new Size();
			int index = 0;
			bool bEnd = false;
			while (!bEnd)
			{
				using (TextLine line = formatter.FormatLine(source, index, double.IsInfinity(maxWidth) ? c_fUnboundedWidth : maxWidth, paragraphProperties, null))
				{
					if (fnOnLine != null)
						fnOnLine(line, new Point(0, size.Height), index);
					size.Width = Math.Max(size.Width, kind == TextSourceMeasurementKind.Draw ? line.Width : line.WidthIncludingTrailingWhitespace);
					size.Height += line.Height;
					bEnd = line.Length == 0 || line.GetTextRunSpans().Any(span => span.Value is TextEndOfParagraph);
					index += line.Length;
				}
			}
			return size;
		}

		// The widest paragraph TextFormatter accepts is about 3.5 million; an unbounded width lays out at a million.
		const double c_fUnboundedWidth = 1000000;
	}
}
