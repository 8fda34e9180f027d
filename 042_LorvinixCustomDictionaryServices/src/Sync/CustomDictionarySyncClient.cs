/*
 * Adapts the generic sync V3 client to custom dictionary words and hands the document client to
 * the base class, which drives syncing. Creating new items and downloading missing parents do
 * nothing and report SyncStatus.None. Pending items are cut into upload batches, and an ID counts
 * as valid only when SyncId parses it. A bad request coded as a wrong server is reported as
 * SyncStatus.None rather than as an error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Net.Http;
using Sytato.Utility.Net.Json.Http;
using Sytato.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V2;
using Lorvinix.Sync.V3;
using SyncItem = Lorvinix.Sync.V3.SyncItem;
using Lorvinix.Sync.V3.Responses;
using Sytato.Utility.Json.Linq;
using Lorvinix.Sync.V3.ItemCache;

namespace Lorvinix.CustomDictionaryServices.Client.Sync {
   public sealed class CustomDictionarySyncClient : SyncV3Client {
      public CustomDictionarySyncClient(Func<SyncClientRepository> openRepository, CustomDictionaryDocumentClient client, TimeSpan? syncUploadDelay, IUserEventManager userEventManager)
         : base(openRepository, client, syncUploadDelay, userEventManager) {
      }

      protected override Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState) {
         return Task.FromResult(SyncStatus.None);
      }

      /// <summary>
      /// Gathers pending items, including items in error when asked, and batches them at maxItems
      /// per batch, or 100 when maxItems is null.
      /// </summary>
      protected override IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems) {
         var items = repository.GatherItemsToSubmit(includeErrorItems);
         return items.EnumerateBatches(maxItems ?? MaxItems);
      }

      protected override bool IsValidSyncId(string syncId) {
         return SyncId.TryParse(syncId) != null;
      }

      protected override async Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
      {
         return await Task.FromResult(SyncStatus.None);
      }

      /// <summary>
      /// Every bad request is logged first. Only a code that maps to WrongServer returns None; any
      /// other code, or one the mapper does not know, returns Error.
      /// </summary>
      protected override SyncV3Client.SyncStatus HandleBadRequest(BadRequestResponse badRequest) {
         Log.Error(StringUtility.FormatInvariant("The client submitted a bad request. Code: {0}", badRequest.Code));
         if (CustomDictionaryDocumentResponseCodeMapper.Map(badRequest.Code) == CustomDictionaryDocumentResponseCode.WrongServer) {
            return SyncStatus.None;
         }
         return SyncStatus.Error;
      }

      /// <summary>
      /// Reports the service name from ServiceInfo as this client's short name.
      /// </summary>
      protected override string ShortNameCore {
         get {
            return ServiceInfo.ServiceName;
         }
      }

      private const int MaxItems = 100;
   }

}
