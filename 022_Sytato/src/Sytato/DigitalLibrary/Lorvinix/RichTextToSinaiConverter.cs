using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows;

using Sytato.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Licensing;

namespace Sytato.DigitalLibrary.Lorvinix
{
	using stdext;
	using ClrUtil;
	
	// Class used to convert from the new OS X style RichText documents to the old (unified) Sinai format
	// This whole file is basically a hack, but will allow us to load an OS X style RichText document for display on Windows
	internal sealed partial class RichTextToSinaiConverter : IRichTextVisitor, IDisposable
	{
		// Output
		unsafe CTitle* m_pTitle;
		unsafe CParaList* m_pParaList;
		unsafe CParaStyle* m_pBaseParaStyle;
		unsafe CFormat* m_pBaseCharFormat;
		unsafe CPara* m_pActivePara;
		bool m_bExplicitStartParagraph;
		
		// Map from font descriptor to Sinai font index
		readonly FontTranslationMap m_npFontTranslation;
		
		// Default border corner radius
		double m_fCornerRadius;
		
		// Some state tracking VisitSubtree implementation
		readonly FormatStack m_npFormats;
		readonly ReferenceStack m_npRefStack;

		readonly msclr.interop.marshal_context m_ctx;

		IEnumerator<RichTextElement> m_reader;

		#region Public interface
		
		public void SetDefaultBorderCornerRadius(double fRadius)
		{
			m_fCornerRadius = fRadius;
		}

		public unsafe void Convert(IEnumerable<RichTextElement> elements, CParaList* pParaList, CParaStyle* pBaseParaStyle, CFormat* pBaseFormat)
		{
			m_pParaList = pParaList;
			m_pBaseParaStyle = pBaseParaStyle;
			m_pBaseCharFormat = pBaseFormat;

			// The reader must be positioned on the first element before ProcessSubtree reads
			// Current; an empty sequence adds no paragraphs.
			using (m_reader = elements.GetEnumerator())
			{
				// Get the first element
				if (m_reader.MoveNext())
					ProcessSubtree();
			}
			
			m_reader = null;
		}

		// Indicates that we encountered an explicit start of a paragraph that should not become part of the previous paragraph
		public bool HasExplicitStartParagraph()
		{
			return m_bExplicitStartParagraph;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Visit implementations
		// Specializations
		public unsafe bool Visit(RichTextRun rtRun)
		{
			// Push before OnRun so the run's own format is on the stack while the active text
			// format is computed, and pop straight after.
			PushContentProperties(rtRun);
			OnRun(rtRun);
			m_npFormats.Pop();
			return m_reader.MoveNext();
		}
		
		public bool Visit(RichTextSpan rtSpan)
		{
			return ProcessStandardContent(rtSpan);
		}
		
		// End elements should never get visited
		public bool Visit(RichTextEndElement e)	{ throw new InvalidOperationException(); }
		
		public bool Visit(RichTextInlineObject rtInlineObject)
		{
			// Is it a uri?
			RichTextUriMedia mediaUri = rtInlineObject as RichTextUriMedia;
			if (mediaUri != null)
			{
				OnUriMedia(mediaUri);
				return m_reader.MoveNext();
			}
			
			// Is it a raw image?
			RichTextBitmap rtBitmap = rtInlineObject as RichTextBitmap;
			if (rtBitmap != null)
			{
				OnBitmap(rtBitmap);
				return m_reader.MoveNext();
			}
			
			// Else its something else we don't yet know of
 			return m_reader.MoveNext();
		}
		
		public bool Visit(RichTextTab rtTab)	
		{
			OnTab(rtTab);
			return m_reader.MoveNext();
		}
		
		public bool Visit(RichTextInlineEnd rtInlineEnd)	{ return m_reader.MoveNext(); }
		public bool Visit(RichTextInlineStart rtInlineStart)	{ return m_reader.MoveNext(); }
		
		// Catchall
		public bool Visit(RichTextInterlinearColumnSeparator rtColumnSep)		{ return m_reader.MoveNext(); }

		public bool Visit(RichTextInterlinearLine line)		{ return ProcessStandardContent(line);	}
		public bool Visit(RichTextInterlinearRun run)		{ return ProcessStandardContent(run);	}
		public bool Visit(RichTextListItem item)			{ return ProcessStandardContent(item);	}
		public bool Visit(RichTextList list)				{ return ProcessStandardContent(list);	}
		public bool Visit(RichTextTableCell cell)			{ return ProcessStandardContent(cell);	}
		public bool Visit(RichTextTableRow row)				{ return ProcessStandardContent(row);	}
		public bool Visit(RichTextTable table)				{ return ProcessStandardContent(table);	}
		public bool Visit(RichTextSection section)			{ return ProcessStandardContent(section);	}

		// The following elements need not be ecountered as that information is taken care of elsewhere
		public bool Visiting(RichTextBitmap rtBitmap)	
		{ 
			OnBitmap(rtBitmap);
			return m_reader.MoveNext();
		}
	
		public bool Visiting(RichTextUriMedia rtUriMedia)	
		{
			OnUriMedia(rtUriMedia);
			return m_reader.MoveNext();
		}
		#endregion
		
		#region Helper functions
		bool ShouldntBeHere(RichTextContent rtContent)
		{
			return ProcessStandardContent(rtContent);
		}
		
		bool ShouldntBeHere()				
		{ 
			return m_reader.MoveNext();
		}
		
		bool ShouldntBeHereButDontAssert()
		{
			return m_reader.MoveNext();
		}
		#endregion
		
		#region Sophisticated aggregation support
		private bool ProcessStandardContent(RichTextContent rtContent)
		{
			// Step past the start element so the subtree loop begins at the first child; the
			// trailing MoveNext then consumes the matching end element.
			m_reader.MoveNext();
			PushContentProperties(rtContent);
			ProcessSubtree();
			m_npFormats.Pop();
			return m_reader.MoveNext();
		}
			
		private void ProcessSubtree()
		{
			// An end element right away means an empty subtree; it must not be dispatched, because
			// its Visit throws.
			if (m_reader.Current.IsEnd == false)
			{
				// Each Accept dispatches to a Visit overload that advances the reader and returns
				// false once the sequence is exhausted. The loop also stops on an end element, so
				// Visit(RichTextEndElement) is never reached from here.
				do {} while (m_reader.Current.Accept(this) && !m_reader.Current.IsEnd);
			}
		}

		private bool MoveNext()	// kinda lame, but good in order to not hide the style warnings where we have no choice
		{
			return m_reader.MoveNext();
		}

		unsafe private void PopReference()
		{
			m_npRefStack.Pop();
		}

		unsafe private void PopContentProperties()
		{
			m_npFormats.Pop();
		}

		unsafe private void CreateHGraphRunWithGraphic(CBufferedGraphic *pBufferedGraphic)
		{
			if (pBufferedGraphic != null)
			{
				// A null graphic or a failed run creation adds nothing.
				CHGraphRun* pRun = Sinai.CreateHGraphRun(m_pTitle, 0, pBufferedGraphic);
				if (pRun != null)
					DoAddRunWithReferences((CRun*)pRun);
			}
		}

		unsafe private void DoAddRun(CRun* pRun)
		{
			if (pRun != null)
			{
				// Paragraphs are created lazily on the first run; passing null picks
				// m_pBaseParaStyle.
				if (m_pActivePara == null)
					m_pActivePara = CreateAndAddNewParagraph(null);	// null ParaStyle indicates that we should use m_pBaseParaStyle

				if (Sinai.IsCharRun(pRun) != 0)
					Sinai.FixCharRunDirection(m_pActivePara, (CCharRun*)pRun);

				Sinai.stlListAddElement(Sinai.GetParaRunList(m_pActivePara), (CObject*)pRun);
				// Keeps the paragraph's attributed width equal to the sum of its runs' widths.
				Sinai.SetParaAttributedWidth(m_pActivePara, Sinai.GetParaAttributedWidth(m_pActivePara) + Sinai.GetRunAttributedWidth(pRun));
			}
		}
		
		unsafe private void StartingNewParagraph()
		{
			// Each new paragraph restarts from the title's default style and its character format.
			m_pBaseParaStyle = Sinai.GetDefaultParaStyle(m_pTitle);
			m_pBaseCharFormat = Sinai.GetParaStyleCharFormat(m_pBaseParaStyle);
			
			// Once we encounter a start paragraph, the rest of this is no longer just a lone run and should dump the formatting into the previous paragraph
			if (Sinai.GetParaImplicitStart(Sinai.GetParaListRunList(m_pParaList)) != 0)
				m_bExplicitStartParagraph = true;
		}
		#endregion
		
		unsafe private CFormat* GetActiveTextFormat()
		{
			// With nothing pushed, runs fall back to the base character format.
			if (m_npFormats.Size() == 0)
				return m_pBaseCharFormat;
			
			return gfxFormat.GetFormat(Sinai.GetParaTitle(m_pTitle), m_npFormats.Peek());
		}

		unsafe private CPara* CreateAndAddNewParagraph(CParaStyle* pParaStyle)
		{
			// If user did not specify a style, use the most recent
			CPara* pNewPara = (CPara*)Sinai.@new(sizeof(CPara));
			CPara* pPara;
			bool bConstructed = false;
			try
			{
				if (pNewPara != null)
				{
					CParaStyle* pStyleToUse;
					if (pParaStyle != null)
						pStyleToUse = pParaStyle;
					else
						pStyleToUse = m_pBaseParaStyle;
						
					pPara = Sinai.stlCreateParaWithRunList_Copy(pNewPara, pStyleToUse, Sinai.GetParaTitle(m_pTitle));
				}
				else
					pPara = null;
				bConstructed = true;
			}
			finally
			{
				// If construction throws, the raw allocation is freed here; after success it is
				// not freed.
				if (!bConstructed)
					Sinai.delete(pNewPara);
			}

			// HACK: this blocks writing of theme styles
			Sinai.SetParaTitle(pPara, m_pTitle);

			Sinai.stlListAddElement(Sinai.GetParaListRunList(m_pParaList), (CObject*)pPara);
			return pPara;
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Nested finally blocks make every handle get disposed even if an earlier Dispose
				// throws.
				try
				{
					m_ctx.Dispose();
				}
				finally
				{
					try
					{
						m_npRefStack.Dispose();
					}
					finally
					{
						try
						{
							m_npFormats.Dispose();
						}
						finally
						{
							m_npFontTranslation.Dispose();
						}
					}
				}
			}
		}
	}
}
