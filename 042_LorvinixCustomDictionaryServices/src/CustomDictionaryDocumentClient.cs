/*
 * Sends the custom dictionary's sync calls over HTTP and turns the service's replies into the
 * shared sync V3 response types. Each Core override checks its arguments first and throws before
 * any request is built. It then picks a route template and a vendor Accept media type and runs the
 * request. A continuation maps the reply: a success payload becomes sync items, and any other
 * outcome goes through MapCommonResponses. The nested response classes are the type arguments
 * given to CreateRequest for each call.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Linq;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.CustomDictionaryServices.Client.Dtos;
using Sytato.Utility.IO;
using Lorvinix.CustomDictionaryServices.Client.Properties;
using Lorvinix.Sync.V3.Responses;
using Lorvinix.Sync.V3;
using SyncItem = Lorvinix.Sync.V3.SyncItem;
using System.Threading.Tasks;
using Lorvinix.Sync;

namespace Lorvinix.CustomDictionaryServices.Client {
   public sealed class CustomDictionaryDocumentClient : DocumentClient {
      /// <summary>
      /// Delegates to the other constructor, using the base URI from Settings.Default so that only
      /// the client settings vary.
      /// </summary>
      public CustomDictionaryDocumentClient(JsonWebServiceClientSettings settings)
         : this(Settings.Default.BaseUri, settings) {
      }
      public CustomDictionaryDocumentClient(Uri baseUri, JsonWebServiceClientSettings settings)
         : base(baseUri, settings) {
      }

      /// <summary>
      /// Argument errors are thrown at once, before any task is created, rather than being reported
      /// through the returned task.
      /// </summary>
      protected override Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId) {
         if (syncId == null) {
            throw new ArgumentNullException(nameof(syncId));
         }
         // TryParse returns null for an ID it cannot parse instead of throwing, and the next check
         // turns that null into an ArgumentException.
         var parsedSyncId = SyncId.TryParse(syncId);
         if (parsedSyncId == null) {
            throw new ArgumentException(StringUtility.Format("{0} must be a valid sync ID.", nameof(syncId)), nameof(syncId));
         }
         // The route uses the parsed ID rendered back to text, not the caller's raw string, and
         // asks for the word media type.
         return CreateRequest<GetSyncItemResponse>("sync/words/{syncId}", new { syncId = parsedSyncId.Render() })
            .WithAccept("application/vnd.lorvinix.sync.customdictionary.word+json")
            .GetResponseAsync().ContinueWith(x => {
               // If the request task failed, reading Result rethrows its exception wrapped in an
               // AggregateException, so the continuation's task faults too.
               GetSyncItemResponse response = x.Result;
               // Only an OK body is mapped to a sync item, with epochs kept; every other outcome
               // falls back to the shared error mapping, which leaves OK null.
               if (response.OK != null) {
                  return new SyncItemResponse { OK = SyncItemUtility.MapForDownload(response.OK, includeEpochs: true) };
               } else {
                  return MapCommonResponses<SyncItemResponse>(response);
               }
            });
      }

      /// <summary>
      /// The reply is returned as it arrives, with no continuation, because the request already
      /// yields the sync layer's ServerIdResponse type.
      /// </summary>
      protected override Task<ServerIdResponse> GetServerIdAsyncCore() {
         return CreateRequest<ServerIdResponse>("/sync")
            .WithAccept("application/vnd.lorvinix.sync.customdictionary.serverid+json")
            .GetResponseAsync();
      }

      protected override Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items) {
         if (items == null) {
            throw new ArgumentNullException(nameof(items));
         }
         // The checks below and the request body both work on this mapped read-only collection
         // rather than on the caller's sequence.
         var itemsArray = items.Select(SyncItemUtility.MapForUpload).ToReadOnlyCollection();
         if (serverId == null) {
            throw new ArgumentNullException(nameof(serverId));
         }
         if (serverId.IsNullOrWhiteSpace()) {
            throw new ArgumentException(StringUtility.Format("{0} must not be empty or whitespace.", nameof(serverId)), nameof(serverId));
         }
         if (clientId == null) {
            throw new ArgumentNullException(nameof(clientId));
         }
         if (clientId.IsNullOrWhiteSpace()) {
            throw new ArgumentException(StringUtility.Format("{0} must not be empty or whitespace.", nameof(clientId)), nameof(clientId));
         }
         // Being non-blank is not enough: the client ID must also pass ClientIdUtility's format
         // check.
         if (!ClientIdUtility.IsValidClientId(clientId)) {
            throw new ArgumentException(StringUtility.Format("{0} must be a well-formed client ID.", nameof(clientId)), nameof(clientId));
         }
         if (itemsArray == null || itemsArray.Count == 0) {
            throw new ArgumentException(StringUtility.Format("{0} must be non-empty.", nameof(items)), nameof(items));
         }
         if (itemsArray.Any(x => x == null)) {
            throw new ArgumentException(StringUtility.Format("{0} must not contain null sync items.", nameof(items)), nameof(items));
         }
         // serverId and clientId fill the route template, and the posted body is written with the
         // compact settings in m_outputSettings.
         return CreateRequest<SubmitItemsResponse>("sync/up", new { serverId, clientId })
            .WithPostMethod()
            .WithJsonContent(new SubmitItemsRequestDto { Items = itemsArray }, m_outputSettings)
            .WithAccept("application/vnd.lorvinix.sync.customdictionary.up+json").GetResponseAsync().ContinueWith(x => {
               SubmitItemsResponse response = x.Result;
               // The too-large flag is checked before Accepted, so when it is set the result
               // carries only that flag and no upload ID.
               if (response.RequestEntityTooLarge) {
                  return new UploadItemsResponse {
                     RequestEntityTooLarge = response.RequestEntityTooLarge
                  };
               } else if (response.Accepted != null) {
                  // Only the upload ID is carried over from the accepted DTO.
                  return new UploadItemsResponse { Accepted = new UploadInfo { UploadId = response.Accepted.UploadId } };
               } else {
                  return MapCommonResponses<UploadItemsResponse>(response);
               }
            });
      }

      /// <summary>
      /// milestone goes into the route without any check, unlike serverId and clientId, which must
      /// be non-blank and the client ID well formed.
      /// </summary>
      protected override Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone) {
         if (serverId == null) {
            throw new ArgumentNullException(nameof(serverId));
         }
         if (serverId.IsNullOrWhiteSpace()) {
            throw new ArgumentException(StringUtility.Format("{0} must not be empty or whitespace.", nameof(serverId)), nameof(serverId));
         }
         if (clientId == null) {
            throw new ArgumentNullException(nameof(clientId));
         }
         if (clientId.IsNullOrWhiteSpace()) {
            throw new ArgumentException(StringUtility.Format("{0} must not be empty or whitespace.", nameof(clientId)), nameof(clientId));
         }
         if (!ClientIdUtility.IsValidClientId(clientId)) {
            throw new ArgumentException(StringUtility.Format("{0} must be a well-formed client ID.", nameof(clientId)), nameof(clientId));
         }
         return CreateRequest<GetLatestItemsResponse>("sync/down", new { serverId, clientId, milestone })
            .WithAccept("application/vnd.lorvinix.sync.customdictionary.down+json")
            .GetResponseAsync().ContinueWith(x => {
               GetLatestItemsResponse response = x.Result;
               // A null Items list becomes an empty collection, and so do null Conflicts, Errors
               // and Success lists inside each upload. A null Uploads list stays null, though, so
               // "no uploads" and "empty" remain distinct there. Each conflict maps all four of
               // its versions with epochs.
               if (response.OK != null) {
                  return new LatestItemsResponse {
                     OK = new Lorvinix.Sync.V3.Responses.LatestItems {
                        Items = response.OK.Items.EmptyIfNull().Select(item => SyncItemUtility.MapForDownload(item, includeEpochs: true)).ToReadOnlyCollection(),
                        Milestone = response.OK.Milestone,
                        Partial = response.OK.Partial,
                        Requests = response.OK.Requests,
                        Uploads = response.OK.Uploads == null ? null : response.OK.Uploads.Select(upload => new Lorvinix.Sync.V3.Responses.UploadResult {
                           Id = upload.Id,
                           Conflicts = upload.Conflicts.EmptyIfNull().Select(conflict => new Lorvinix.Sync.V3.Responses.ConflictingItem {
                              Id = conflict.Id,
                              Conflict = SyncItemUtility.MapForDownload(conflict.Conflict, includeEpochs: true),
                              Original = SyncItemUtility.MapForDownload(conflict.Original, includeEpochs: true),
                              Recommended = SyncItemUtility.MapForDownload(conflict.Recommended, includeEpochs: true),
                              Submitted = SyncItemUtility.MapForDownload(conflict.Submitted, includeEpochs: true)
                           }).ToReadOnlyCollection(),
                           Errors = upload.Errors.EmptyIfNull().Select(error => new Lorvinix.Sync.V3.Responses.ErrorItem {
                              ErrorCode = error.ErrorCode,
                              Id = error.Id,
                              Message = error.Message
                           }).ToReadOnlyCollection(),
                           Success = upload.Success.EmptyIfNull().Select(success => new Lorvinix.Sync.V3.Responses.SuccessfulItem {
                              Id = success.Id,
                              Epoch = success.Epoch,
                              Version = success.Version
                           }).ToReadOnlyCollection()
                        }).ToReadOnlyCollection()
                     }
                  };
               } else {
                  return MapCommonResponses<LatestItemsResponse>(response);
               }
            });
      }

      /// <summary>
      /// Holds the error payloads that every request here can return; MapCommonResponses copies
      /// them into the sync layer's DocumentResponse members.
      /// </summary>
      public abstract class CustomDictionaryDocumentResponse : DocumentResponse {
         public BadRequestResponseDto BadRequest { get; set; }
         public NotAcceptableResponseDto NotAcceptable { get; set; }
         public UnavailableResponseDto ServiceUnavailable { get; set; }
      }
      public sealed class CreateSyncItemResponse : CustomDictionaryDocumentResponse {
         public SyncItemDto Created { get; set; }
      }
      public sealed class GetSyncItemResponse : CustomDictionaryDocumentResponse {
         public SyncItemDto OK { get; set; }
      }
      public sealed class SubmitItemsResponse : CustomDictionaryDocumentResponse {
         public SubmitItemsResponseDto Accepted { get; set; }
         public bool RequestEntityTooLarge { get; set; }
      }
      public sealed class GetLatestItemsResponse : CustomDictionaryDocumentResponse {
         public GetLatestItemsResponseDto OK { get; set; }
      }

      /// <summary>
      /// One instance is shared by every upload this client sends; IsIndented false keeps the JSON
      /// body on a single line.
      /// </summary>
      private readonly JsonOutputSettings m_outputSettings = new JsonOutputSettings {
         IsIndented = false
      };
      /// <summary>
      /// Creates a fresh T holding only error outcomes. Each DTO that is present becomes its sync
      /// counterpart, and each absent one stays null. NotFound is copied straight from the base
      /// response, and T's success members keep their defaults.
      /// </summary>
      private static T MapCommonResponses<T>(CustomDictionaryDocumentResponse response) where T : DocumentResponse, new() {
         T result = new T();
         result.BadRequestResponse = response.BadRequest == null ? null : new BadRequestResponse {
            Code = response.BadRequest.Code,
            Message = response.BadRequest.Message
         };
         result.NotAcceptableResponse = response.NotAcceptable == null ? null : new NotAcceptableResponse {
            AcceptableTypes = response.NotAcceptable.AcceptableTypes
         };
         result.NotFound = response.NotFound;
         result.UnavailableResponse = response.ServiceUnavailable == null ? null : new UnavailableResponse {
            Code = response.ServiceUnavailable.Code
         };
         return result;
      }
   }
}
