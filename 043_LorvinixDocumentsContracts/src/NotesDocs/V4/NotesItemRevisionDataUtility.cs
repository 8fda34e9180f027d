using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Documents.Contracts.Labels.V1;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public static class NotesItemRevisionDataUtility
    {
        public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data)
        {
            return new NotesItemRevisionId { Id = data.Id, Revision = data.Revision, HasV3Data = data.HasV3Data() };
        }

        public static bool HasV3Data(this NotesItemRevisionData data)
        {
            return data.Labels != null || data.Tags != null || ListUtility.EmptyIfNull(data.AttachmentPoints).CountIsAtLeast(2) || ListUtility.EmptyIfNull(data.AttachmentPoints).Any(attachmentPoint => attachmentPoint.Kind == NotesItemKind.Wikipedia);
        }
    }
}
#endif
