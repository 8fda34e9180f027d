/*
 * Sets the current UI language as the default language in the metadata of the given documents. It
 * stops early if the culture has no supported match, if the culture is en-US, or if no metadata
 * manager is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DigitalLibrary.Documents.Metadata;
using Sytato.Utility;
using Sytato.Utility.Logging;
using MvvmCross.Platform;

namespace Torbevex.ReaderApp.Core.NotesTool
{
	public static class NotesToolUtility
	{
		private static readonly Logger Log = LogManager.GetLogger(nameof(NotesToolUtility));

		public static async Task SetNotebooksDefaultLanguageAsync(IEnumerable<string> documentIds, CancellationToken cancellationToken)
		{
			var currentLanguageName = Utility.Language.GetSupportedLanguageName();
			if (currentLanguageName == LanguageName.Neutral)
			{
				Log.Warn("SetNotebooksDefaultLanguage: Unsupported language");
				return;
			}

			// no need to set en-US as default language
			if (currentLanguageName == new LanguageName("en-US"))
				return;
			// all metadata need to be downloaded before setting the locale
			// not supporting partial collection resource document
			if (!Mvx.TryResolve<DocumentMetadataManager>(out var metadataManager))
				return;
			try
			{
				// Waits until metadata is available for every id, then maps each returned
				// DocumentId to the current language. ToDictionary throws if two results share a
				// DocumentId.
				var metadataDictionary = (await Task.WhenAll(documentIds.Select(async x => await metadataManager.GetMetadataWhenAvailable(x, cancellationToken).ConfigureAwait(false))).ConfigureAwait(false))
					.ToDictionary(x => x.DocumentId, x => currentLanguageName);
				await metadataManager.UpdateLanguage(metadataDictionary, cancellationToken).ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				// Cancellation is logged and swallowed, so callers see normal completion; other
				// exceptions propagate.
				Log.Warn("SetNotebooksDefaultLanguage: operation cancelled");
			}
		}
	}
}
