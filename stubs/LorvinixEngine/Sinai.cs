// Stand-in for the Sinai renderer's paragraph model (native C++ in the real engine): the titles, paragraphs, runs and
// formats that 022's RichText-to-Sinai converter builds, and the Sinai functions it calls. Nothing is laid out or drawn
// here: the structs hold the values set (a run's text and format, a paragraph's runs and attributed width) and the
// functions allocate, link and read them back.
using System;
using System.Runtime.InteropServices;

/// <summary>The header every renderer object starts with: its kind.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct CObject
{
	public const int KindParagraph = 0;
	public const int KindCharRun = 1;
	public const int KindGraphicRun = 2;

	public int nKind;
}

/// <summary>A growable list of renderer objects (a paragraph's runs, a paragraph list's paragraphs).</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct stlList
{
	public CObject** ppItems;
	public int nCount;
	public int nCapacity;
	/// <summary>Non-zero when the list's first paragraph was started implicitly (by a lone run).</summary>
	public int bImplicitStart;
}

/// <summary>A character format: font (an index into the title's font table), size, weight, style and colours.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct CFormat
{
	public int nFontIndex;
	public double fFontSize;
	public int bBold;
	public int bItalic;
	public int bUnderline;
	public int bStrikethrough;
	public uint nColor;
	public uint nBackgroundColor;
}

/// <summary>A paragraph style with its character format.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CParaStyle
{
	public CFormat* pCharFormat;
}

/// <summary>A book title: its default paragraph style.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CTitle
{
	public CParaStyle* pDefaultParaStyle;
	public uint nFirstArticle;
	public uint nLastArticle;

	/// <summary>The title's first article.</summary>
	public uint FirstArticle()
	{
		return nFirstArticle;
	}

	/// <summary>The title's last article.</summary>
	public uint LastArticle()
	{
		return nLastArticle;
	}
}

/// <summary>A run of a paragraph: its header, attributed width, format and how many data elements it lies in.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CRun
{
	public CObject Header;
	public int nAttributedWidth;
	public CFormat* pFormat;
	/// <summary>The number of data elements (links, fields) the run lies in.</summary>
	public int nReferenceCount;
}

/// <summary>A run of text.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CCharRun
{
	public CRun Run;
	public char* pszText;
	public int nLength;
}

/// <summary>A buffered picture: its size in pixels.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct CBufferedGraphic
{
	public int nWidth;
	public int nHeight;
}

/// <summary>A run showing a picture.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CHGraphRun
{
	public CRun Run;
	public CBufferedGraphic* pGraphic;
	public int nAlignment;
}

/// <summary>A paragraph: its title, style, runs and attributed width.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CPara
{
	public CObject Header;
	public CTitle* pTitle;
	public CParaStyle* pStyle;
	public stlList RunList;
	public int nAttributedWidth;
}

/// <summary>A list of paragraphs.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct CParaList
{
	public stlList RunList;
}

/// <summary>The Sinai functions the converter calls.</summary>
public static unsafe class Sinai
{
	public static void* @new(int cb)
	{
		return Module1.@new(cb);
	}

	public static void delete(void* p)
	{
		Module1.delete(p);
	}

	/// <summary>A picture run over the graphic, as wide as the picture.</summary>
	public static CHGraphRun* CreateHGraphRun(CTitle* pTitle, int nAlignment, CBufferedGraphic* pGraphic)
	{
		if (pGraphic == null)
			return null;
		var pRun = (CHGraphRun*) @new(sizeof(CHGraphRun));
		pRun->Run.Header.nKind = CObject.KindGraphicRun;
		pRun->Run.nAttributedWidth = pGraphic->nWidth;
		pRun->pGraphic = pGraphic;
		pRun->nAlignment = nAlignment;
		return pRun;
	}

	public static int IsCharRun(CRun* pRun)
	{
		return pRun != null && pRun->Header.nKind == CObject.KindCharRun ? 1 : 0;
	}

	/// <summary>The renderer sets a run's reading direction from its paragraph's; the stand-in lays nothing out.</summary>
	public static void FixCharRunDirection(CPara* pPara, CCharRun* pRun)
	{
	}

	public static void stlListAddElement(stlList* pList, CObject* pElement)
	{
		if (pList->nCount == pList->nCapacity)
		{
			int nCapacity = Math.Max(4, pList->nCapacity * 2);
			var ppItems = (CObject**) @new(nCapacity * sizeof(CObject*));
			for (int i = 0; i < pList->nCount; i++)
				ppItems[i] = pList->ppItems[i];
			delete(pList->ppItems);
			pList->ppItems = ppItems;
			pList->nCapacity = nCapacity;
		}
		pList->ppItems[pList->nCount++] = pElement;
	}

	public static stlList* GetParaRunList(CPara* pPara)
	{
		return &pPara->RunList;
	}

	public static stlList* GetParaListRunList(CParaList* pParaList)
	{
		return &pParaList->RunList;
	}

	public static int GetParaAttributedWidth(CPara* pPara)
	{
		return pPara->nAttributedWidth;
	}

	public static void SetParaAttributedWidth(CPara* pPara, int nWidth)
	{
		pPara->nAttributedWidth = nWidth;
	}

	public static int GetRunAttributedWidth(CRun* pRun)
	{
		return pRun->nAttributedWidth;
	}

	public static CParaStyle* GetDefaultParaStyle(CTitle* pTitle)
	{
		return pTitle == null ? null : pTitle->pDefaultParaStyle;
	}

	public static CFormat* GetParaStyleCharFormat(CParaStyle* pStyle)
	{
		return pStyle == null ? null : pStyle->pCharFormat;
	}

	public static int GetParaImplicitStart(stlList* pList)
	{
		return pList->bImplicitStart;
	}

	/// <summary>The title whose tables (fonts, formats) a paragraph of the title uses: the title itself.</summary>
	public static CTitle* GetParaTitle(CTitle* pTitle)
	{
		return pTitle;
	}

	public static void SetParaTitle(CPara* pPara, CTitle* pTitle)
	{
		if (pPara != null)
			pPara->pTitle = pTitle;
	}

	/// <summary>Constructs a paragraph with an empty run list in the memory given.</summary>
	public static CPara* stlCreateParaWithRunList_Copy(CPara* pMemory, CParaStyle* pStyle, CTitle* pTitle)
	{
		*pMemory = default(CPara);
		pMemory->Header.nKind = CObject.KindParagraph;
		pMemory->pStyle = pStyle;
		pMemory->pTitle = pTitle;
		return pMemory;
	}
}

/// <summary>The title's format table.</summary>
public static unsafe class gfxFormat
{
	/// <summary>The title's shared copy of the format; the stand-in keeps no table and hands the format back.</summary>
	public static CFormat* GetFormat(CTitle* pTitle, CFormat* pFormat)
	{
		return pFormat;
	}
}
