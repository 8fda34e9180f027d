/*
 * Turns raw reference strings into display titles. It reads titles first from a persisted
 * key-value store and requests only the missing ones in a single batched library resources call.
 * Fetched titles are merged with the stored ones and written back under their reference, so later
 * calls skip the request. Results keep the input order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torbevex.LibraryResourcesApi.v1;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Lorvinix.Mobile;
using Lorvinix.SermonWriterApi.Client;
using Shared.Api;

namespace Torbevex.ReaderApp.Core.Utility
{
	// re-implement the functionality from SermonsApiDataTypeReferenceMapperClient in SermonWriterApi.NET45
	public sealed class SermonsApiDataTypeReferenceMapper : KeyValueSettings, ISermonsApiDataTypeReferenceMapper
	{
		private static readonly Logger Log = LogManager.GetLogger(nameof(SermonsApiDataTypeReferenceMapper));
		private readonly ILibraryResourcesApi m_libraryResourcesApi;

		public SermonsApiDataTypeReferenceMapper(IConnectorProviderFactory connectorProviderFactory, ILibraryResourcesApi libraryResourcesApi)
			: base(connectorProviderFactory, "DataTypeReferenceMapper")
		{
			m_libraryResourcesApi = libraryResourcesApi;
		}

		public async Task<IReadOnlyList<(string Reference, string Title)>> MapAsync(IEnumerable<string> rawReferences)
		{
			var found = new Dictionary<string, string>();
			foreach (var reference in rawReferences)
			{
				if (TryGetStringValue(reference, out var refTitle))
					found[reference] = refTitle;
			}
			Log.Debug($"Found cached keys: {found.Keys.Select(x => x).Join(",")}");

			// This is a deferred query over rawReferences, which is enumerated again by Count, by
			// Select and at the end, so the input must be safely re-iterable.
			var toLookup = rawReferences.Where(x => !found.ContainsKey(x));
			if (toLookup.Count() > 0)
			{
				Log.Debug($"Looking up: {toLookup.Select(x => x).Join(",")} in {Culture.Current.LanguageName.Language}");
				var request = new GetReferenceEntityBatchRequestDto
				{
					Items = toLookup.Select(x => new ReferenceEntityIdDto { Reference = x }).ToReadOnlyCollection(),
					Settings = new ReferenceEntitySettingsDto
					{
						Language = Culture.Current.LanguageName.Language,
						TitleField = true,
					},
				};

				var result = await m_libraryResourcesApi.GetReferenceEntityBatchAsync(request, default);
				if (result.IsSuccess)
				{
					foreach (var item in result.Value.Results)
					{
						// Items that fail, like a failed batch, simply stay unresolved and fall
						// back below.
						if (!item.IsSuccess)
							continue;

						var value = item.Value;
						found[value.Reference] = value.Title;

						// cache for later use
						Log.Debug($"Caching key: {value.Reference}");
						SetStringValue(value.Reference, value.Title);
					}
				}
			}

			// A reference without a title maps to itself: for inputs [a, b] where only a resolved
			// to "A", this returns [(a, "A"), (b, b)].
			return rawReferences.Select(x => (x, found.GetValueOrDefault(x, x))).ToList();
		}
	}
}
