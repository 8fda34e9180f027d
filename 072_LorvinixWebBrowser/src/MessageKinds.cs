/*
 * Holds the string identifiers used to tag interop request, response and broadcast messages, plus
 * uncaught-exception reports.
 */
namespace Lorvinix.WebBrowser
{
    public static class MessageKinds
    {
        public const string LorvinixInterop_Request = "lorvinix.interop.request";
        public const string LorvinixInterop_Response = "lorvinix.interop.response";
        public const string LorvinixInterop_Broadcast = "lorvinix.interop.broadcast";
        public const string UncaughtException = "lorvinix.uncaughtException";
    }
}
