// Stand-in for the native half of the Lorvinix resource engine: the C++/CLI <Module> functions (Module1) that 022's
// managed code calls. The real engine (renderer and book-format engine) is not rebuilt here: memory is allocated and
// freed on the unmanaged heap, end points and found locations are written at the offsets the native structs use, and
// destructors only release what the stand-in itself allocated.
using System;
using System.Runtime.InteropServices;
using Sytato.DigitalLibrary.Lorvinix;

public static unsafe class Module1
{
	/// <summary>
	/// The native "mark force to top" string constant. Its value lives in the native engine and is not known here, so the
	/// stand-in holds an empty string.
	/// </summary>
	public static readonly char* c_pszMarkForceToTop = (char*) Marshal.StringToHGlobalUni(string.Empty);

	/// <summary>
	/// Allocates a zeroed block of the given size (operator new).
	/// </summary>
	public static void* @new(int cb)
	{
		int n = Math.Max(cb, 1);
		byte* p = (byte*) Marshal.AllocHGlobal(n);
		for (int i = 0; i < n; i++)
			p[i] = 0;
		return p;
	}

	/// <summary>
	/// Frees a block allocated by <see cref="new"/> (operator delete); null is ignored.
	/// </summary>
	public static void delete(void* p)
	{
		if (p != null)
			Marshal.FreeHGlobal((IntPtr) p);
	}

	/// <summary>CMarkupFormat destructor: the stand-in's markup format owns nothing.</summary>
	public static void DestroyMarkupFormat(CMarkupFormat* p)
	{
	}

	/// <summary>LorvinixResourceCoreData destructor: the stand-in's core data owns nothing.</summary>
	public static void DestroyResourceCoreData(LorvinixResourceCoreData* p)
	{
	}

	/// <summary>LorvinixResourceCoreData scalar deleting destructor: runs the destructor, and frees when bit 1 of the flags is set.</summary>
	public static void* DeleteResourceCoreData(LorvinixResourceCoreData* p, uint flags)
	{
		DestroyResourceCoreData(p);
		if ((flags & 1) != 0)
			delete(p);
		return p;
	}

	/// <summary>LlsUtil::CParsedReferences destructor: the stand-in's parsed references own nothing.</summary>
	public static void DestroyParsedReferences(LlsUtil.CParsedReferences* p)
	{
	}

	/// <summary>LorvinixTextRangeEndPoint copy assignment: copies the 12 bytes (total offset, article, offset).</summary>
	public static void* AssignEndPoint(void* destination, void* source)
	{
		Buffer.MemoryCopy(source, destination, 12, 12);
		return destination;
	}

	/// <summary>LorvinixTextRangeEndPoint constructor: writes total offset, article and offset at bytes 0, 4 and 8.</summary>
	public static void* ConstructEndPoint(void* endpoint, uint nTotalCharOffset, uint nArticle, uint nOffset)
	{
		uint* p = (uint*) endpoint;
		p[0] = nTotalCharOffset;
		p[1] = nArticle;
		p[2] = nOffset;
		return endpoint;
	}

	/// <summary>FoundLocation constructor: writes article, offset and length as three 32-bit ints.</summary>
	public static FoundLocation* ConstructFoundLocation(FoundLocation* location, uint nArticle, uint nOffset, uint nLength)
	{
		location->nArticle = (int) nArticle;
		location->nOffset = (int) nOffset;
		location->nLength = (int) nLength;
		return location;
	}

	/// <summary>LorvinixResourceCoreData::GetImageLoader: the image loader the core data holds.</summary>
	public static ISinaiImageLoader* GetImageLoader(LorvinixResourceCoreData* p)
	{
		return p == null ? null : p->pImageLoader;
	}

	/// <summary>LorvinixResourceCoreData::GetDataTypeOptions: the data-type options the core data holds.</summary>
	public static DataTypeOptions* GetDataTypeOptions(LorvinixResourceCoreData* p)
	{
		return p == null ? null : p->pDataTypeOptions;
	}

	/// <summary>
	/// The folder the engine reads its shared data from, as set by <see cref="SetHomeFolder"/>.
	/// </summary>
	public static string HomeFolder { get; private set; }

	/// <summary>Sets the engine's home folder (Lorvinix Platform Services).</summary>
	public static void SetHomeFolder(string strFolder)
	{
		HomeFolder = strFolder;
	}

	/// <summary>
	/// Opens a book file and returns its core data with the book's resource id and version. The stand-in is no book-format
	/// engine: it refuses every file (returns null).
	/// </summary>
	public static LorvinixResourceCoreData* OpenCoreData(string strPath, out string strResourceId, out string strVersion)
	{
		strResourceId = null;
		strVersion = null;
		return null;
	}

	/// <summary>LorvinixResourceCoreData::GetArticleCount.</summary>
	public static uint GetArticleCount(LorvinixResourceCoreData* p)
	{
		return p->nArticleCount;
	}

	/// <summary>LorvinixResourceCoreData::GetArticleId: the id of an article, or null past the last one.</summary>
	public static char* GetArticleId(LorvinixResourceCoreData* p, uint nArticle)
	{
		return nArticle < p->nArticleCount && p->ppszArticleIds != null ? p->ppszArticleIds[nArticle] : null;
	}

	/// <summary>LorvinixResourceCoreData::GetArticleStart: the absolute character offset at which an article starts.</summary>
	public static uint GetArticleStart(LorvinixResourceCoreData* p, uint nArticle)
	{
		return nArticle < p->nArticleCount && p->pnArticleStarts != null ? p->pnArticleStarts[nArticle] : p->nTotalCharacters;
	}

	/// <summary>LorvinixResourceCoreData::GetTotalCharacters.</summary>
	public static uint GetTotalCharacters(LorvinixResourceCoreData* p)
	{
		return p->nTotalCharacters;
	}
}
