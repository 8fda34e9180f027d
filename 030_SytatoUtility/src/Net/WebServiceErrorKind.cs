/*
 * Marks a web service error as belonging to the request or to the response.
 */
namespace Sytato.Utility.Net
{
    public enum WebServiceErrorKind
    {
        Request,
        Response
    }
}
