using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Converts rich text to plain text.
	/// </summary>
	/// <remarks>The text of runs is written as it is; tabs become tab characters, inline objects
	/// that can convert themselves write their plain text, and blocks are separated by new-lines.
	/// Footnotes are left out unless the settings emit them.</remarks>
	public static class RichTextToPlainText
	{
		/// <summary>
		/// Converts rich text to plain text with the default settings.
		/// </summary>
		public static string Convert(IEnumerable<RichTextElement> elements)
		{
			return Convert(elements, WorkState.None, RichTextToPlainTextSettings.Default);
		}

		/// <summary>
		/// Converts rich text to plain text with the default settings.
		/// </summary>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state)
		{
			return Convert(elements, state, RichTextToPlainTextSettings.Default);
		}

		/// <summary>
		/// Converts rich text to plain text.
		/// </summary>
		/// <param name="elements">The rich text.</param>
		/// <param name="state">The work state, handed on to inline objects.</param>
		/// <param name="settings">The settings. With <see cref="RichTextToPlainTextSettings.NewLinesAsSpaces"/>,
		/// every new-line (between blocks or in the text) becomes a space; otherwise blocks are separated
		/// by <see cref="Environment.NewLine"/> and new-lines in the text are removed.</param>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state, RichTextToPlainTextSettings settings)
		{
			if (elements == null)
				throw new ArgumentNullException("elements");
			if (settings.ValidateRichText)
			{
				elements = elements.ToList();
				RichTextValidator.Validate(elements);
			}

			string strNewLine = settings.NewLinesAsSpaces ? " " : "";
			string strBlockSeparator = settings.NewLinesAsSpaces ? " " : Environment.NewLine;
			StringBuilder sb = new StringBuilder();
			bool bBlockEnded = false;
			Stack<bool> stackIsBlock = new Stack<bool>();
			// Depth inside a footnote that is left out, or 0.
			int nSkipDepth = 0;

			foreach (RichTextElement elem in elements)
			{
				if (nSkipDepth != 0)
				{
					if (elem.IsStart)
						nSkipDepth++;
					else if (elem.IsEnd)
						nSkipDepth--;
					continue;
				}

				if (elem is RichTextFootnote && !settings.EmitFootnotes)
				{
					nSkipDepth = 1;
					continue;
				}

				if (elem.IsStart)
					stackIsBlock.Push(!elem.IsInline);
				if (elem.IsEnd ? stackIsBlock.Pop() : elem.IsStart && !elem.IsInline)
				{
					// Block boundaries are only marked; the separator is written before the next text.
					bBlockEnded = true;
					continue;
				}

				string strText = null;
				RichTextRun run = elem as RichTextRun;
				if (run != null)
					strText = run.Text == null ? null : run.Text.Replace("\r\n", strNewLine).Replace("\n", strNewLine).Replace("\r", strNewLine);
				else if (elem is RichTextTab)
					strText = "\t";
				else if (elem is IRichTextConvertibleInlineObject)
					strText = ((IRichTextConvertibleInlineObject) elem).ToPlainText(state);

				if (!string.IsNullOrEmpty(strText))
				{
					if (bBlockEnded && sb.Length != 0)
						sb.Append(strBlockSeparator);
					bBlockEnded = false;
					sb.Append(strText);
				}
			}

			return sb.ToString();
		}
	}
}
