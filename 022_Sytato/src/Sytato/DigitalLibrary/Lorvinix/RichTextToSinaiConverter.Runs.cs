using System;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Lorvinix
{
	// The converter's other half: the construction, the runs it makes (text, tab, pictures) and the formats and
	// references it keeps while walking the RichText, over the renderer's stand-in (stubs/LorvinixEngine).
	internal sealed partial class RichTextToSinaiConverter
	{
		/// <summary>
		/// Converts into the title's paragraphs; formats come from the title's font table.
		/// </summary>
		public unsafe RichTextToSinaiConverter(CTitle* pTitle)
		{
			m_pTitle = pTitle;
			m_npFontTranslation = new FontTranslationMap();
			m_npFormats = new FormatStack();
			m_npRefStack = new ReferenceStack();
			m_ctx = new msclr.interop.marshal_context();
		}

		// A paragraph starts a new Sinai paragraph in the title's default style; its content becomes its runs.
		public unsafe bool Visit(RichTextParagraph rtPara)
		{
			StartingNewParagraph();
			m_pActivePara = CreateAndAddNewParagraph(null);
			bool bMore = ProcessStandardContent(rtPara);
			m_pActivePara = null;
			return bMore;
		}

		// A data element (link, field) marks the runs inside it as lying in one more reference.
		public bool Visit(RichTextData rtData)
		{
			m_npRefStack.Push(rtData);
			bool bMore = ProcessStandardContent(rtData);
			PopReference();
			return bMore;
		}

		unsafe void OnRun(RichTextRun rtRun)
		{
			AddCharRun(rtRun.Text ?? "");
		}

		unsafe void OnTab(RichTextTab rtTab)
		{
			AddCharRun("\t");
		}

		// A picture run of the bitmap's size (its given size, else its pixels).
		unsafe void OnBitmap(RichTextBitmap rtBitmap)
		{
			double fWidth = rtBitmap.Width ?? (rtBitmap.Bitmap != null ? rtBitmap.Bitmap.PixelWidth : 0);
			double fHeight = rtBitmap.Height ?? (rtBitmap.Bitmap != null ? rtBitmap.Bitmap.PixelHeight : 0);
			CreateHGraphRunWithGraphic(CreateBufferedGraphic(fWidth, fHeight));
		}

		// A picture run of the media's given size; its picture is loaded by the title's image loader when drawn.
		unsafe void OnUriMedia(RichTextUriMedia rtUriMedia)
		{
			CreateHGraphRunWithGraphic(CreateBufferedGraphic(rtUriMedia.Width ?? 0, rtUriMedia.Height ?? 0));
		}

		// The content's format over the active one (what it leaves unset is inherited).
		unsafe void PushContentProperties(RichTextContent rtContent)
		{
			CFormat* pActive = GetActiveTextFormat();
			CFormat format = pActive != null ? *pActive : default(CFormat);
			if (rtContent.FontFamily != null)
				format.nFontIndex = m_npFontTranslation.GetFontIndex(rtContent.FontFamily);
			if (rtContent.FontSize.HasValue)
				format.fFontSize = rtContent.FontSize.Value;
			if (rtContent.FontBold.HasValue)
				format.bBold = rtContent.FontBold.Value ? 1 : 0;
			if (rtContent.FontItalic.HasValue)
				format.bItalic = rtContent.FontItalic.Value ? 1 : 0;
			if (rtContent.HasUnderline.HasValue)
				format.bUnderline = rtContent.HasUnderline.Value ? 1 : 0;
			if (rtContent.HasStrikethrough.HasValue)
				format.bStrikethrough = rtContent.HasStrikethrough.Value ? 1 : 0;
			if (rtContent.FontColor.HasValue)
				format.nColor = (uint) rtContent.FontColor.Value.ToArgb();
			if (rtContent.BackgroundColor.HasValue)
				format.nBackgroundColor = (uint) rtContent.BackgroundColor.Value.ToArgb();
			m_npFormats.Push(format);
		}

		unsafe void DoAddRunWithReferences(CRun* pRun)
		{
			pRun->nReferenceCount = m_npRefStack.Size();
			DoAddRun(pRun);
		}

		unsafe void AddCharRun(string strText)
		{
			var pRun = (CCharRun*) Sinai.@new(sizeof(CCharRun));
			pRun->Run.Header.nKind = CObject.KindCharRun;
			pRun->Run.pFormat = GetActiveTextFormat();
			// The run owns a copy of its text; its attributed width is its length in characters until laid out.
			pRun->pszText = (char*) Sinai.@new((strText.Length + 1) * sizeof(char));
			for (int i = 0; i < strText.Length; i++)
				pRun->pszText[i] = strText[i];
			pRun->nLength = strText.Length;
			pRun->Run.nAttributedWidth = strText.Length;
			DoAddRunWithReferences((CRun*) pRun);
		}

		static unsafe CBufferedGraphic* CreateBufferedGraphic(double fWidth, double fHeight)
		{
			var pGraphic = (CBufferedGraphic*) Sinai.@new(sizeof(CBufferedGraphic));
			pGraphic->nWidth = (int) Math.Round(fWidth);
			pGraphic->nHeight = (int) Math.Round(fHeight);
			return pGraphic;
		}
	}
}
