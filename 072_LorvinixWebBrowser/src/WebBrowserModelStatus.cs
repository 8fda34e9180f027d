/*
 * Enumerates the six status values a browser model can report, New through Disposed.
 */
namespace Lorvinix.WebBrowser
{
    public enum WebBrowserModelStatus
    {
        New,
        Ready,
        Navigating,
        Loading,
        Crashed,
        Disposed
    }
}
