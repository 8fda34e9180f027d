using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.SearchEngine.LocalizedResources;
using Sytato.Utility;
using Sytato.Utility.Logging;


namespace Sytato.SearchEngine
{
	/// <summary>
	/// Implementation details of the production search engine.
	/// </summary>
	internal static class SearchEngineImpl
	{
		#region Public Members

		// Private use area codepoints.
		public const string ImagePlaceholder = "\uEF7F";
		/// <summary>
		/// Private-use codepoints, so these placeholders never match ordinary text.
		/// </summary>
		public const string AudioPlaceholder = "\uEF7E";
		public const string VideoPlaceholder = "\uEF7D";


		/// <summary>
		/// Evicts all cached documents through the specified document number (inclusive).
		/// </summary>
		/// <param name="queueCachedDocuments">The priority queue of cached documents.</param>
		/// <param name="dictCache">The cached document or block reader dictionary.</param>
		/// <param name="nDocumentId">The highest document (inclusive) to evict from the cache.</param>
		public static void EvictDocumentFromCache<T>(PriorityQueue<int> queueCachedDocuments, IDictionary<int, T> dictCache, int nDocumentId)
		{
			// Evict documents in least-recently-used order from the cache.
			while (queueCachedDocuments.Count > 0)
			{
				// Check the priority of the next document to evict.
				int nCachedDocumentId = queueCachedDocuments.Peek();

				// If its priority exceeds the document we are trying to
				// evict, stop evicting.
				if (nCachedDocumentId > nDocumentId)
					break;

				// Remove it from the cache and priority queue.
				queueCachedDocuments.Dequeue();
				// The loop relies on Peek yielding the smallest id in the queue. Every id at or
				// below nDocumentId leaves both the queue and the cache. An id the dictionary no
				// longer holds is simply dropped from the queue.
				dictCache.Remove(nCachedDocumentId);
			}
		}


		/// <summary>
		/// Helper method for throwing an exception when the specified mode is unsupported by the caller.
		/// </summary>
		/// <typeparam name="T">The return type (output) of the caller.</typeparam>
		/// <param name="mode">The index mode.</param>
		/// <returns>An exception is always thrown.</returns>
		public static T UnsupportedMode<T>(IndexMode mode)
		{
			// The generic return type lets a caller write "return UnsupportedMode<T>(mode);" in
			// any branch of a switch. No value is ever returned.
			throw new ArgumentOutOfRangeException(nameof(mode));
		}
		#endregion

		#region Internal Members

		/// <summary>
		/// The fixed '#' tokens and their localized forms map to the same placeholder, so either
		/// spelling in a query finds the same media.
		/// </summary>
		public static readonly ReadOnlyCollection<Tuple<string, string>> MediaTokens = ListUtility.AsReadOnly(new[] {
			Tuple.Create("#image",					ImagePlaceholder),
			Tuple.Create("#audio",					AudioPlaceholder),
			Tuple.Create("#video",					VideoPlaceholder),
			Tuple.Create(OurResources.QueryTokenImage,	ImagePlaceholder),
			Tuple.Create(OurResources.QueryTokenAudio,	AudioPlaceholder),
			Tuple.Create(OurResources.QueryTokenVideo,	VideoPlaceholder),
		});
		public static readonly LanguageName ImageLanguage = new LanguageName("x-internal");

		public static readonly bool ShowHiddenUI = IsShowHiddenUIEnabled();
		/// <summary>
		/// With Is64BitProcess false and InstalledMemoryMegabytes 0, every memory-based setting
		/// below takes its smallest branch.
		/// </summary>
		public static readonly bool Is64BitProcess = false;
		public static readonly int InstalledMemoryMegabytes = 0;

		private const int c_smallMemory = 5120; // MB
		private const int c_mediumMemory = 9216; // MB
		public static int PostingArraySize
		{
			get
			{
				// 32 MB unless the process is 64-bit; then 32, 128 or 256 MB depending on
				// installed memory (below 5120 MB, below 9216 MB, or more).
				var megabytes = Is64BitProcess ? (InstalledMemoryMegabytes < c_smallMemory ? 32 : InstalledMemoryMegabytes < c_mediumMemory ? 128 : 256) : 32;
				var bytes = (megabytes * 1048576) - (1024); // 1MB less 1KB of padding for overhead
				// Example: 32 MB gives (33554432 - 1024) / 48 = 699029 postings.
				return bytes / 48; // Postings are 48 bytes
			}
		}
		/// <summary>
		/// False whenever Is64BitProcess is false.
		/// </summary>
		public static bool UseMemoryMappedFilesForPostingMerging => Is64BitProcess && !(InstalledMemoryMegabytes < c_mediumMemory);
		public static bool IsLibApiServer => false;

		private static bool IsShowHiddenUIEnabled()
		{
			return false;
		}

		#endregion

		private static readonly Logger Log = LogManager.GetLogger(nameof(SearchEngineImpl));

		public static bool UseNativeSearchEngine()
		{
			// An explicit setting always wins. Otherwise only a LibApi server uses the native
			// engine, and IsLibApiServer is fixed at false.
			if (SearchUtility.UseNativeSearchEngine != null)
				return SearchUtility.UseNativeSearchEngine.Value;

			if (IsLibApiServer)
				return true;

			return false;
		}
	}
}
