/*
 * Defines vendor media type strings for interlinear sync payloads, one constant per payload kind,
 * each ending in the +json suffix that marks a JSON body.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
    /// <summary>
    /// Const values are copied into calling assemblies at compile time, so changing a string here
    /// needs those callers rebuilt.
    /// </summary>
    public static class SyncContentType
    {
        public const string ServerId = "application/vnd.lorvinix.sync.interlinear.serverid+json";

        public const string Down = "application/vnd.lorvinix.sync.interlinear.down+json";

        public const string Up = "application/vnd.lorvinix.sync.interlinear.up+json";
        
        public const string DocumentHeading = "application/vnd.lorvinix.sync.interlinear.document+json";
        
        public const string Line = "application/vnd.lorvinix.sync.interlinear.line+json";
        
        public const string Fragment = "application/vnd.lorvinix.sync.interlinear.fragment+json";
        
        public const string Word = "application/vnd.lorvinix.sync.interlinear.word+json";

        public const string Preferences = "application/vnd.lorvinix.sync.interlinear.preferences+json";
    }
}
