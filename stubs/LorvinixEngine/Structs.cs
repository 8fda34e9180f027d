// Stand-in for the native structs of the Lorvinix resource engine that 022 reaches by pointer. Each holds only the
// fields the managed code reads or writes, at the sizes and offsets the native layout gives (FoundLocation is three
// 32-bit ints; PointSnapshot holds its parsed references at byte 148); the others are opaque blocks.
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>The native data of one opened book (decryption, title, image loader, data-type options).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct LorvinixResourceCoreData
	{
		public ISinaiImageLoader* pImageLoader;
		public DataTypeOptions* pDataTypeOptions;
		/// <summary>The number of articles in the book.</summary>
		public uint nArticleCount;
		/// <summary>The article ids, one null-terminated string per article.</summary>
		public char** ppszArticleIds;
		/// <summary>The absolute character offset at which each article starts.</summary>
		public uint* pnArticleStarts;
		/// <summary>The number of characters in the book.</summary>
		public uint nTotalCharacters;
	}

	/// <summary>The native image loader of a book.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct ImageLoader
	{
	}

	/// <summary>The native data-type options of a book.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct DataTypeOptions
	{
	}
}

namespace LlsUtil
{
	/// <summary>Parsed references held inside a point snapshot.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	public struct CParsedReferences
	{
	}
}

/// <summary>The image loader interface the renderer draws pictures through.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ISinaiImageLoader
{
}

/// <summary>A location found by the native find: article, offset and length, three 32-bit ints.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct FoundLocation
{
	public int nArticle;
	public int nOffset;
	public int nLength;
}

/// <summary>One posting handed to the managed indexer.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct PostingData
{
	public int nOffset;
	public int nLength;
	public int nDocPosition;
	public int nDocLength;
	public sbyte* pszFieldNames;
	public int nWordPosition;
	public int nWordLength;
	public int nPhrasePosition;
	public int nPhraseLength;
	public char* pszText;
	public int nTextLength;
}

/// <summary>One reverse-interlinear column posting: where the source word sits and where its target is.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct ReverseInterlinearColumnIndexData
{
	public int SourcePosition;
	public int TargetDocPosition;
	public int TargetWordPosition;
	public int TargetPhrasePosition;
	public int TargetPhraseLength;
}

/// <summary>The native indexer that walks a book's text and calls back into the managed indexer.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct NativeLorvinixResourceIndexer
{
}

/// <summary>A display point snapshot; its parsed references sit at byte 148.</summary>
[StructLayout(LayoutKind.Explicit, Size = 164)]
public struct PointSnapshot
{
	[FieldOffset(148)]
	public LlsUtil.CParsedReferences References;
}

/// <summary>A markup (highlighting) format.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CMarkupFormat
{
}

/// <summary>A list of markup formats.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CMarkupFormatList
{
}

/// <summary>The Win32 RECT.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct tagRECT
{
	public int left;
	public int top;
	public int right;
	public int bottom;
}

/// <summary>The display state of a paragraph list.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ParaListDisplayState
{
	/// <summary>A selection in a paragraph list.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct Selection
	{
	}
}

/// <summary>The renderer's parent callbacks.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct MySinaiParent
{
}

/// <summary>The column layout calculator.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ColumnLayoutCalculator
{
}

/// <summary>The renderer's device context.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct LorvinixDC
{
}

/// <summary>The renderer's rich-text editor.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct SinaiEditor
{
}

/// <summary>The data-type manager callback.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct DataTypeManagerCallback
{
}

/// <summary>The content display element's native parent.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ContentDisplayElementParent
{
}

/// <summary>The verse boundary data provider.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IVerseBoundaryDataProvider
{
}
