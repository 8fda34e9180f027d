using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Provides utility methods for working with the search engine.
	/// </summary>
	public static class SearchUtility
	{
		#region Public Members

		/// <summary>
		/// Identifies the content verse document section type.
		/// </summary>
		public const string ContentVerseDocumentSectionType = "content-verse";

		private const double k1 = 1.2;
		private const double b = 0.75;

		/// <summary>
		/// Specifies the type of search engine to use, or null for a platform dependent default.
		/// </summary>		
		[SuppressMessage("ReSharper", "NotAccessedField.Global")]
		public static bool? UseNativeSearchEngine { get; set; }

		/// <summary>
		/// Gets a value indicating whether the process is a LibApi server.
		/// </summary>
		public static bool IsLibApiServer
		{
			// Fixed at false by SearchEngineImpl.
			get { return SearchEngineImpl.IsLibApiServer; }
		}

		/// <summary>
		/// Gets the number of additional indexing threads to use.
		/// </summary>
		/// <remarks>
		/// <para>Because the number of threads needed to process indexing may exceed the number of available processors, the number of threads to create is different than the number of processors that can be used. This value does not include the main thread. For the total number of indexing threads, increment this value by one.</para>
		/// </remarks>
		/// <returns>The number of additional indexing threads.</returns>
		public static int GetAdditionalIndexingThreadCount()
		{
			// If there are more than 6 cores available, we can pretty safely just prefer additional disk reader threads to improve 
			// I/O throughput. If we want this to scale to more cores, we need to decide what percent of the available cores should be
			// processing data and do I/O, or just evaluate hardware setups to see what works best.
			int threadCount = Math.Min(Environment.ProcessorCount, 6) - 1;

			// More threads means more memory. On systems with low available memory, use less threads to reduce memory pressure.
			if (SearchEngineImpl.InstalledMemoryMegabytes < 5120)
			{
				// Example: 8 processors give Min(8, 6) - 1 = 5, capped here to 3.
				// InstalledMemoryMegabytes is 0 in SearchEngineImpl, so this cap applies every
				// time. A single processor gives 0 additional threads.
				threadCount = Math.Min(threadCount, 3);
				Log.Info("Setting additional indexing thread count to {0} due to available memory ({1}MB).", threadCount, SearchEngineImpl.InstalledMemoryMegabytes);
			}

			Log.Info("Will create {0} additional indexing threads.", threadCount);

			return threadCount;
		}


		private static readonly Logger Log = LogManager.GetLogger(nameof(SearchUtility));
		/// <summary>
		/// Caches metadata and precalculated settings about the document collection within an index.
		/// </summary>
		/// <param name="info">The index to enhance.</param>
		/// <param name="onCorruptionDetected">Called when the index is found to be corrupt; if null, the exception is rethrown.</param>
		public static void CacheDocumentMetadata(IndexInfo info, Action<IndexInfo, CorruptIndexException> onCorruptionDetected = null)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));
			try
			{
				using (info.TryLockRead(out bool isLocked))
				{
					if (isLocked)
						info.UnsafeCacheDocumentMetadata();
				}
			}
			catch (CorruptIndexException exception)
			{
				// The event is raised before the callback or rethrow, so subscribers hear of every
				// corruption however the caller handles it.
				RaiseCorruptIndexDetected(exception, info);
				// Without a callback the exception propagates; "throw;" keeps its original stack
				// trace.
				if (onCorruptionDetected != null)
					onCorruptionDetected(info, exception);
				else
					throw;
			}
		}

		/// <summary>
		/// Frees the cached document metadata of an index.
		/// </summary>
		[Obsolete("No longer necessary; will be removed.")]
		public static void FreeDocumentMetadataCache(IndexInfo info)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			info.UnsafeFreeDocumentMetadata();
		}



		public static event EventHandler<CorruptIndexEventArgs> CorruptIndexDetected;

		internal static void RaiseCorruptIndexDetected(CorruptIndexException exception, IndexInfo indexInfo)
		{
			// The event is static, so the sender is null; subscribers get the index through the
			// event args.
			EventHandlerUtility.Raise(CorruptIndexDetected, null, new CorruptIndexEventArgs(exception, indexInfo));
		}
		#endregion





		#region Nested Types

		[DebuggerDisplay("T: {TermId}; D: {DataOffset}")]
		private struct TermInfo
		{
			public TermInfo(int termId, int dataOffset)
			{
				this.TermId = termId;
				this.DataOffset = dataOffset;
			}

			public int TermId { get; }

			public int DataOffset { get; }
		}

		[DebuggerDisplay("B: {BucketId}; FO: {FileOffset}")]
		private struct BucketIdFileOffset
		{
			public BucketIdFileOffset(int bucketId, long fileOffset)
			{
				this.BucketId = bucketId;
				this.FileOffset = fileOffset;
			}

			public int BucketId { get; }

			public long FileOffset { get; }
		}
		#endregion

	}
}
