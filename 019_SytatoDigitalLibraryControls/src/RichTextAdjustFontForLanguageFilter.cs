/*
 * Rewrites a stream of rich text elements so that content tagged with a language whose script has
 * a font override gets that font family. It also gets a size scaled from the base size in effect
 * at that point. ExecuteCore walks the elements once and keeps a stack of base font sizes that
 * grows on start elements and shrinks on end elements. It hands each element to a visitor that
 * shares the stack. The visitor leaves Substitute null to keep an element or sets it to a modified
 * clone, and the loop yields whichever applies.
 */
using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Adjust the font size and font family for different bidi/language portions of the rich text.
	/// </summary>
	/// <remarks>
	/// The state of this filter corresponds to the stop/start tags of the rich text.
	/// </remarks>
	public sealed class RichTextAdjustFontForLanguageFilter : RichTextFilter
	{
		/// <summary>
		/// Each Visit assigns Substitute, null included, so a value from the previous element never
		/// carries over to the next one.
		/// </summary>
		private sealed class OurVisitor : IRichTextVisitor
		{
			/// <summary>
			/// This is the same stack instance that ExecuteCore pushes and pops. The visitor only
			/// reads its top.
			/// </summary>
			private readonly Stack<Double> m_stackBaseFontSize;

			public OurVisitor(Stack<Double> stackBaseFontSize)
			{
				m_stackBaseFontSize = stackBaseFontSize;
			}
			
			public RichTextElement Substitute { get; set; }

			public Boolean Visit(RichTextParagraph para) {
				RichTextParagraph paraSub = null;
				VisitContent(para, ref paraSub);
				Substitute = paraSub;
				return true;
			}
			
			public Boolean Visit(RichTextSection section) { 
				RichTextSection sectionSub = null;
				VisitContent(section, ref sectionSub);
				Substitute = sectionSub;
				return true;
			}

			public Boolean Visit(RichTextTable table) {
				RichTextTable tableSub = null;
				VisitContent(table, ref tableSub);
				Substitute = tableSub;
				return true;
			}

			public Boolean Visit(RichTextTableRow row) { 
				RichTextTableRow rowSub = null;
				VisitContent(row, ref rowSub);
				Substitute = rowSub;
				return true;
			}

			public Boolean Visit(RichTextTableCell cell) { 
				RichTextTableCell cellSub = null;
				VisitContent(cell, ref cellSub);
				Substitute = cellSub;
				return true;
			}

			public Boolean Visit(RichTextList list) { 
				RichTextList listSub = null;
				VisitContent(list, ref listSub);
				Substitute = listSub;
				return true;
			}

			public Boolean Visit(RichTextListItem item) {
				RichTextListItem itemSub = null;
				VisitContent(item, ref itemSub);
				Substitute = itemSub;
				return true;
			}

			public Boolean Visit(RichTextRun run) {
				RichTextRun runSub = null;
				VisitContent(run, ref runSub);
				Substitute = runSub;
				return true;
			}

			public Boolean Visit(RichTextInterlinearRun run) {
				RichTextInterlinearRun runSub = null;
				VisitContent(run, ref runSub);
				Substitute = runSub;
				return true;
			}

			public Boolean Visit(RichTextInterlinearLine line) {
				RichTextInterlinearLine lineSub = null;
				VisitContent(line, ref lineSub);
				Substitute = lineSub;
				return true;
			}

			/// <summary>
			/// Separators, inline starts and ends, tabs and inline objects get no substitute here.
			/// </summary>
			public Boolean Visit(RichTextInterlinearColumnSeparator separator) {
				Substitute = null;
				return true;
			}
			
			public Boolean Visit(RichTextInlineStart inlineStart) {
				Substitute = null;
				return true;
			}

			public Boolean Visit(RichTextInlineEnd inlineEnd) { 
				Substitute = null;
				return true;
			}

			public Boolean Visit(RichTextTab tab) { 
				Substitute = null;
				return true;
			}

			public Boolean Visit(RichTextSpan span) {
				RichTextSpan spanSub = null;
				VisitContent(span, ref spanSub);
				Substitute = spanSub;
				return true;
			}

			public Boolean Visit(RichTextData data) { 
				RichTextData dataSub = null;
				VisitContent(data, ref dataSub);
				Substitute = dataSub;
				return true;
			}

			public Boolean Visit(RichTextInlineObject obj) { 
				Substitute = null;
				return true;
			}

			public Boolean Visit(RichTextEndElement end) { 
				Substitute = null; //EndElements are NEVER border pairs and thus do not need to be filtered
				return true;
			}

			/// <param name="contentSub">Substitute of content, null if no substitute.</param>
			private void VisitContent<T>(T content, ref T contentSub) where T : RichTextContent
			{
				// The early returns leave contentSub null, so the caller yields the original
				// element.
				if (content.Language == null)
					return;

				var script = TextScriptUtility.GetLanguageScript(content.Language.Value);
				var fontOverride = DigitalLibraryFonts.GetFontOverrideForScript(script);

				if (fontOverride == null) 
					return;

				// Changes are made on the object returned by Clone rather than on the input
				// element.
				contentSub = contentSub ?? (T)content.Clone();
				contentSub.FontFamily = fontOverride.FontFamilyName;
				// For example, a base size of 16 on the stack and a RelativeSize of 1.25 give 20.
				contentSub.FontSize = GetCurrentBaseFontSize() * fontOverride.RelativeSize;
			}

			private Double GetCurrentBaseFontSize()
			{
				//when this is called, there must be at least one value in the stack
				//this value in the stack is pushed/popped when Starts/Ends are encountered
				return m_stackBaseFontSize.Peek();
			}
		}

		/// <summary>
		/// This is the size at the bottom of the stack. It is used wherever no enclosing start
		/// element sets its own size.
		/// </summary>
		readonly Double m_baseFontSize;

		#region Constructors

		public RichTextAdjustFontForLanguageFilter(Double baseFontSize)
		{
			// Zero and negative sizes are rejected, so the bottom of the stack is always positive.
			if (baseFontSize <= 0) throw new ArgumentOutOfRangeException("baseFontSize");
			
			m_baseFontSize = baseFontSize;
		}
		
		#endregion

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			Stack<Double> stackBaseFontSize = new Stack<Double>();
			stackBaseFontSize.Push(m_baseFontSize);
			var visitor = new OurVisitor(stackBaseFontSize);

			foreach (var element in seqRichText) {
				// The push or pop happens before Accept, so a start element is sized against its
				// own FontSize if set and against its parent's size otherwise. For example, with
				// base 12, a start with FontSize 16 pushes 16, and one without pushes 12 again.
				if (element.IsStart) {
					var content = element as RichTextContent;
					if (content != null && content.FontSize != null) {
						stackBaseFontSize.Push(content.FontSize.Value);
					}
					else {
						//we must always push something, even when there is nothing to push
						//this ensures we can always resolve RichTextFont.FontSize using stack.Peek()
						stackBaseFontSize.Push(stackBaseFontSize.Peek());
					}
				}
				else if (element.IsEnd) {
					// An end element undoes the push made by its matching start.
					stackBaseFontSize.Pop();
				}
				
				element.Accept(visitor);
				yield return visitor.Substitute ?? element;
			}

			// Because the method is an iterator, this check runs only after the caller enumerates
			// every element. It confirms that starts and ends balanced back to the base size.
			Verify.IsTrue(stackBaseFontSize.Count == 1);
		}
	}
}
