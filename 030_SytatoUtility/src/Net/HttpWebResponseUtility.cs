using System;
using System.IO;
using System.Net;
using System.Text;

namespace Sytato.Utility.Net
{
    public static class HttpWebResponseUtility
    {
        /// <summary>
        /// Helper for creating WebServiceException instances that set most of the read-only values for the caller.
        /// </summary>
        public static WebServiceException CreateWebServiceException(HttpWebResponse response, string message = null, Exception innerException = null, string contentPreview = null)
        {
            return new WebServiceException(
                message,
                response.Method,
                response.ResponseUri,
                response.StatusCode,
                response.Headers,
                response.ContentType,
                response.ContentLength == -1 ? default(long?) : response.ContentLength,
                contentPreview,
                innerException
            );
        }

        /// <summary>
        /// Helper for creating WebServiceException instances that set most of the read-only values for the caller,
        /// including a preview of the response content as read from the response.
        /// </summary>
        public static WebServiceException CreateWebServiceExceptionWithContentPreview(HttpWebResponse response, string message = null, Exception innerException = null)
        {
            return CreateWebServiceException(response, message, innerException, ReadContentPreview(response));
        }

        /// <summary>
        /// Helper for reading the start of an HTTP response contents for purposes of building diagnostic information.
        /// Do NOT call this on every response, as it can significantly slow down execution of the program.
        /// </summary>
        public static string ReadContentPreview(HttpWebResponse response)
        {
            const int maxLength = 2000;
            // Ownership.None leaves the response open, so the caller still disposes it after
            // taking a preview.
            return HttpWebRequestUtility.DoReadResponseStream(() => response, Ownership.None, response.ResponseUri, (res, stream) =>
            {
                using (var reader = new StreamReader(stream))
                {
                    // Read up to maxLength characters
                    var buffer = new char[maxLength];
                    // ReadBlock keeps reading until the buffer is full or the stream ends, so a
                    // short count means the whole body fit.
                    var contentLength = reader.ReadBlock(buffer, 0, buffer.Length);
                    // If the buffer was filled, mark the last character with an ellipsis
                    if (contentLength == buffer.Length)
                        buffer[contentLength - 1] = '…';
                    return new string(buffer, 0, contentLength);
                }
            });
        }

        public static string ReadResponseAsString(this HttpWebResponse response)
        {
            return HttpWebRequestUtility.DoReadResponseStream(() => response, Ownership.None, response.ResponseUri, (res, stream) =>
            {
                // The decoder follows the charset the response declares, falling back to
                // ISO-8859-1 when none is given.
                var encoding = Encoding.GetEncoding(GetCharacterSet(response));
                using (var reader = new StreamReader(stream, encoding))
                    return reader.ReadToEnd();
            });
        }

        public static byte[] ReadResponseAsBytes(this HttpWebResponse response)
        {
            // The whole body is buffered in memory, so large responses cost their full size.
            return HttpWebRequestUtility.DoReadResponseStream(() => response, Ownership.None, response.ResponseUri, (res, stream) => StreamUtility.ReadAllBytes(stream));
        }

        private static string GetCharacterSet(HttpWebResponse response)
        {
            // A blank or whitespace-only charset is treated as missing rather than passed to
            // Encoding.GetEncoding.
            return StringUtility.IsNullOrWhiteSpace(response.CharacterSet) ? "iso-8859-1" : response.CharacterSet;
        }
    }
}
