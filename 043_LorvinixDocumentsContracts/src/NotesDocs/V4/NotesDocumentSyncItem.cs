using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.NotesDocs.Synchronization;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    /// <summary>
    /// A notes document.</summary>
    public sealed class NotesDocumentSyncItem 
        : JsonPatchableSyncItem<NotesDocumentSyncItem>, IHasTitle
    {
        public const string ServiceName = "Notes";

        public NotesDocumentSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImportId { get; set; }

        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> Items { get; set; }

        [JsonIgnore]
        public bool HasV3Data { get; set; }

        public NotesDocumentSyncItem Clone()
        {
            return (NotesDocumentSyncItem) CloneCore();
        }

        public static Guid ConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
        }

        public static Guid? TryConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.TryConvertDocumentIdToGuid(documentId);
        }

        public static string ConvertIdToString(Guid id)
        {
            return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, id);
        }

        public override void ClearContent()
        {
            Items = null;
            Patch = null;
            PatchCheck = null;
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            if (!base.IsEquivalentToCore(other))
                return false;

            var od = other as NotesDocumentSyncItem;
            return od != null &&
                        od.Title == Title &&
                        od.ImportId == ImportId &&
                        od.CreatedDate == CreatedDate &&
                        od.HasV3Data == HasV3Data &&
                        od.Items.AreEqual(Items, Equivalence.GetEqualityComparer<NotesItemRevisionId>());
        }

        protected override SyncItem CloneCore()
        {
            return new NotesDocumentSyncItem(this);
        }

        protected override void ValidateCore()
        {
            if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
                throw new SyncItemException("Id does not round-trip.");

            if(!IsPatch() && Title == null)
                throw new SyncItemException("Title must not be null");
        }

        private NotesDocumentSyncItem(NotesDocumentSyncItem source)
            : base(source)
        {
            Title = source.Title;
            ImportId = source.ImportId;
            CreatedDate = source.CreatedDate;
            Items = source.Items.IfNotNull(x => x.Select(r => r.Clone()).ToList().AsReadOnly());
            Patch = source.Patch.IfNotNull(x => x.Clone());
            PatchCheck = source.PatchCheck;
            HasV3Data = source.HasV3Data;
        }
    }
}
#endif
