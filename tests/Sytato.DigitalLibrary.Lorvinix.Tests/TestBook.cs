using System;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.SearchEngine.Resource;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	/// <summary>
	/// A book as the native engine would hand it over: core data (article ids and starts) in the stand-in's memory and an
	/// optional milestone index file, wrapped in the driver's core.
	/// </summary>
	internal sealed unsafe class TestBook : IDisposable
	{
		public TestBook(string strResourceId, string[] articleIds, uint[] articleStarts, uint nTotalCharacters, TextSegmentIndexManager indexManager = null)
		{
			var pCoreData = (LorvinixResourceCoreData*) Module1.@new(sizeof(LorvinixResourceCoreData));
			pCoreData->nArticleCount = (uint) articleIds.Length;
			pCoreData->ppszArticleIds = (char**) Marshal.AllocHGlobal(IntPtr.Size * articleIds.Length);
			pCoreData->pnArticleStarts = (uint*) Marshal.AllocHGlobal(sizeof(uint) * articleIds.Length);
			for (int n = 0; n < articleIds.Length; n++)
			{
				pCoreData->ppszArticleIds[n] = (char*) Marshal.StringToHGlobalUni(articleIds[n]);
				pCoreData->pnArticleStarts[n] = articleStarts[n];
			}
			pCoreData->nTotalCharacters = nTotalCharacters;
			Core = new LorvinixResourceCore(null, strResourceId, "1", pCoreData, null, indexManager);
			Resource = (LorvinixResource) Core.Shim;
		}

		public LorvinixResourceCore Core { get; }

		public LorvinixResource Resource { get; }

		public void Dispose()
		{
			Core.Dispose();
		}

		/// <summary>
		/// A headword index of the given segments in a temporary file; the caller deletes the file.
		/// </summary>
		public static TextSegmentIndexManager CreateHeadwordIndex(string path, params (int Offset, int Length, string Headword)[] segments)
		{
			var manager = TextSegmentIndexManager.Create(path, "1");
			var items = new (TextSegment, string)[segments.Length];
			for (int n = 0; n < segments.Length; n++)
				items[n] = (new TextSegment(segments[n].Offset, segments[n].Length), segments[n].Headword);
			manager.AddHeadwordIndex(new Sytato.Utility.LanguageName("en"), items, Sytato.Utility.Threading.WorkState.None);
			return manager;
		}
	}
}
