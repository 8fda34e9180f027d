using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// Validates that a sequence of rich text is valid.
	/// </summary>
	public sealed class RichTextValidator : IRichTextVisitor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public RichTextValidator()
		{
			// Used as a set of milestone names that have been started and not yet ended.
			m_dictMilestoneNames = new Dictionary<string, bool>();
			m_stack = new Stack<RichTextElement>();
		}

		/// <summary>
		/// Visits the specified rich text paragraph.
		/// </summary>
		/// <param name="para">The rich text paragraph.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextParagraph para)
		{
			VerifyBlock(para);
			// Only a paragraph that is a start opens a scope. Any other paragraph is checked as a
			// block but takes no end element.
			if (para.IsStart)
				m_stack.Push(para);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text section.
		/// </summary>
		/// <param name="section">The rich text section.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextSection section)
		{
			VerifyBlock(section);
			m_stack.Push(section);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text table.
		/// </summary>
		/// <param name="table">The rich text table.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextTable table)
		{
			VerifyBlock(table);
			m_stack.Push(table);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text row.
		/// </summary>
		/// <param name="row">The rich text row.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextTableRow row)
		{
			// A row must be the direct child of a table. It is not checked by VerifyBlock, so it
			// never sets the first element.
			if (m_stack.Count == 0 || !(m_stack.Peek() is RichTextTable))
				ThrowFormatException("RichTextRow is not contained in a RichTextTable.");
			m_stack.Push(row);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text cell.
		/// </summary>
		/// <param name="cell">The rich text cell.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextTableCell cell)
		{
			if (m_stack.Count == 0 || !(m_stack.Peek() is RichTextTableRow))
				ThrowFormatException("RichTextCell is not contained in a RichTextRow.");
			m_stack.Push(cell);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text list.
		/// </summary>
		/// <param name="list">The rich text list.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextList list)
		{
			VerifyBlock(list);
			m_stack.Push(list);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text item.
		/// </summary>
		/// <param name="item">The rich text item.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextListItem item)
		{
			if (m_stack.Count == 0 || !(m_stack.Peek() is RichTextList))
				ThrowFormatException("RichTextListItem is not contained in a RichTextList.");
			m_stack.Push(item);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text interlinear run.
		/// </summary>
		/// <param name="run">The rich text interlinear run.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInterlinearRun run)
		{
			VerifyInline(run);
			m_stack.Push(run);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text line.
		/// </summary>
		/// <param name="line">The rich text interlinear line.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInterlinearLine line)
		{
			if (m_stack.Count == 0 || !(m_stack.Peek() is RichTextInterlinearRun))
				ThrowFormatException("RichTextInterlinearLine is not contained in a RichTextInterlinearRun.");
			m_stack.Push(line);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text interlinear column separator.
		/// </summary>
		/// <param name="separator">The rich text interlinear column separator.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInterlinearColumnSeparator separator)
		{
			// A separator is a leaf inside a line. It opens no scope and takes no end element.
			if (m_stack.Count == 0 || !(m_stack.Peek() is RichTextInterlinearLine))
				ThrowFormatException("RichTextInterlinearColumnSeparator is not contained in a RichTextInterlinearLine.");
			return true;
		}

		/// <summary>
		/// Visits the specified rich text inline start.
		/// </summary>
		/// <param name="inlineStart">The rich text inline start.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInlineStart inlineStart)
		{
			// A repeated start name is stored only once, so a second end with that name throws.
			if (inlineStart.Name != null)
				m_dictMilestoneNames[inlineStart.Name] = true;
			return true;
		}

		/// <summary>
		/// Visits the specified rich text inline end.
		/// </summary>
		/// <param name="inlineEnd">The rich text inline end.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInlineEnd inlineEnd)
		{
			// Remove returns false when no start with this name is open. Unnamed ends are not
			// matched against anything.
			if (inlineEnd.Name != null && !m_dictMilestoneNames.Remove(inlineEnd.Name))
				ThrowFormatException("No matching milestone start found for Name: '{0}'.".FormatInvariant(inlineEnd.Name));
			return true;
		}

		/// <summary>
		/// Visits the specified rich text tab.
		/// </summary>
		/// <param name="tab">The rich text tab.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextTab tab)
		{
			// Tabs, runs and inline objects are leaves and are verified without being pushed.
			VerifyInline(tab);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text run.
		/// </summary>
		/// <param name="run">The rich text run.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextRun run)
		{
			VerifyInline(run);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text span.
		/// </summary>
		/// <param name="span">The rich text span.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextSpan span)
		{
			VerifyInline(span);
			// Spans and data open a scope and need a later end element.
			m_stack.Push(span);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text data.
		/// </summary>
		/// <param name="data">The rich text data.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextData data)
		{
			VerifyInline(data);
			m_stack.Push(data);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text inline object.
		/// </summary>
		/// <param name="obj">The rich text inline object.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextInlineObject obj)
		{
			VerifyInline(obj);
			return true;
		}

		/// <summary>
		/// Visits the specified rich text end.
		/// </summary>
		/// <param name="end">The rich text end.</param>
		/// <returns>True to continue.</returns>
		public bool Visit(RichTextEndElement end)
		{
			if (m_stack.Count == 0)
				ThrowFormatException("RichTextEnd is not associated with a start element.");
			// Only the count is checked; any open element is closed regardless of its type.
			m_stack.Pop();
			return true;
		}

		/// <summary>
		/// Call this after all rich text elements have been visited to verify the sequence.
		/// </summary>
		public void Close()
		{
			// Reports the number of starts still open after the last element.
			if (m_stack.Count != 0)
				ThrowFormatException("{0} RichTextStart(s) do not have an associated end.".FormatInvariant(m_stack.Count));
		}

		/// <summary>
		/// Validates a sequence of rich text.
		/// </summary>
		/// <param name="richText">The rich text.</param>
		public static void Validate(IEnumerable<RichTextElement> richText)
		{
			RichTextValidator validator = new RichTextValidator();
			foreach (RichTextElement elem in richText)
				elem.Accept(validator);
			validator.Close();
		}

		private void VerifyInline(RichTextElement elem)
		{
			if (m_stack.Count != 0)
			{
				RichTextElement elemParent = m_stack.Peek();
				// An inline may sit inside another inline or a paragraph, but not directly in a
				// section, table or cell.
				if (!elemParent.IsInline && !(elemParent is RichTextParagraph))
					ThrowFormatException("{0} is an invalid parent for an inline.".FormatInvariant(elemParent));
			}
			else if (m_elemFirst == null)
			{
				m_elemFirst = elem;
			}
			else if (!m_elemFirst.IsInline)
			{
				ThrowFormatException("Inline element expected but was not marked as inline.");
			}
		}

		private void VerifyBlock(RichTextElement elem)
		{
			if (m_stack.Count != 0)
			{
				RichTextElement elemParent = m_stack.Peek();
				// Blocks may sit in sections, cells and list items, but not directly in inlines,
				// paragraphs, tables, rows or lists.
				if (elemParent.IsInline || elemParent is RichTextParagraph || elemParent is RichTextTable ||
					elemParent is RichTextTableRow || elemParent is RichTextList)
				{
					ThrowFormatException("{0} is an invalid parent for a block.".FormatInvariant(elemParent));
				}
			}
			else if (m_elemFirst == null)
			{
				m_elemFirst = elem;
			}
			else if (m_elemFirst.IsInline)
			{
				ThrowFormatException("Block element expected but was not marked as block.");
			}
		}

		private static void ThrowFormatException(string strMessage)
		{
			throw new FormatException(strMessage);
		}

		private readonly Dictionary<string, bool> m_dictMilestoneNames;
		private readonly Stack<RichTextElement> m_stack;
		/// <summary>
		/// This is set only by VerifyInline or VerifyBlock. Rows, cells, list items and milestones
		/// never set it.
		/// </summary>
		private RichTextElement m_elemFirst;
	}
}
