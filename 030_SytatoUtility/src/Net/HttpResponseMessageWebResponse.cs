/*
 * Presents an HttpResponseMessage and an already opened body stream through the HttpWebResponse
 * API. The base class is built through its serialization constructor from a SerializationInfo
 * filled in from the response. Reflection then replaces the private webHeaders field with a
 * collection holding every response and content header. The overridden properties read directly
 * from the wrapped response, Headers returns a second collection with joined values, and Close
 * closes the supplied stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Reflection;
using System.Runtime.Serialization;

namespace Sytato.Utility.Net
{
    // this is a hack to provide a replacement for what was previously HttpWebResponse
    internal sealed class HttpResponseMessageWebResponse : HttpWebResponse
    {
        public HttpResponseMessageWebResponse( HttpResponseMessage response, Stream stream ) : base( CreateSerializationInfo( response ), default( StreamingContext ) )
        {
            m_response = response ?? throw new ArgumentNullException( nameof( response ) );
            m_stream = stream ?? throw new ArgumentNullException( nameof( stream ) );

            // The lookup targets a non-public field by name. If the runtime's HttpWebResponse has
            // no such field, construction fails with InvalidOperationException rather than leaving
            // the base headers unset.
            FieldInfo webHeadersField = typeof( HttpWebResponse ).GetField( "webHeaders", BindingFlags.Instance | BindingFlags.NonPublic );
            if ( webHeadersField == null )
                throw new InvalidOperationException( "Could not find expected webHeaders property of HttpWebResponse." );

            // The content headers (Content-Type with its charset) are copied too, so CharacterSet follows them.
            var headers = new WebHeaderCollection();
            // Each header value is added separately here, while CreateHeaders joins multiple
            // values into one comma-separated entry for the Headers override.
            foreach ( var originalHeader in response.Headers.Concat( response.Content.Headers ) )
            {
                foreach ( var value in originalHeader.Value )
                    headers.Add( originalHeader.Key, value );
            }
            webHeadersField.SetValue( this, headers );

            m_headers = CreateHeaders( m_response );
        }

        public override bool IsFromCache
        {
            get { throw new NotSupportedException(); }
        }

        public override Stream GetResponseStream()
        {
            return m_stream;
        }

        public override void Close()
        {
            // The flag ensures that repeated Close calls close the body stream only once;
            // base.Close still runs on every call.
            if ( !m_disposed )
            {
                m_disposed = true;
                m_stream.Close();
            }

            base.Close();
        }

        public override long ContentLength
        {
            // -1 signals an unknown length, the same value passed to the base class in
            // CreateSerializationInfo.
            get { return m_response.Content.Headers.ContentLength ?? -1; }
        }

        public override string ContentType
        {
            // The whole header with its charset, as HttpWebResponse gives it (Mono reads CharacterSet from it).
            get { return m_response.Content.Headers.ContentType?.ToString(); }
        }

        public override WebHeaderCollection Headers
        {
            get { return m_headers; }
        }

        public override string Method
        {
            // Method and ResponseUri read the request attached to the response, which
            // CreateSerializationInfo also dereferences during construction.
            get { return m_response.RequestMessage.Method.Method; }
        }

        public override Uri ResponseUri
        {
            get { return m_response.RequestMessage.RequestUri; }
        }

        public override HttpStatusCode StatusCode
        {
            get { return m_response.StatusCode; }
        }

        public override string StatusDescription
        {
            get { return m_response.ReasonPhrase; }
        }

        private static WebHeaderCollection CreateHeaders( HttpResponseMessage response )
        {
            var responseHeaders = new WebHeaderCollection();

            foreach ( var header in response.Headers )
            {
                responseHeaders.Add( header.Key, string.Join( ", ", header.Value ) );
            }
            foreach ( var header in response.Content.Headers )
            {
                responseHeaders.Add( header.Key, string.Join( ", ", header.Value ) );
            }

            return responseHeaders;
        }

        private static SerializationInfo CreateSerializationInfo( HttpResponseMessage response )
        {
            // Supplies the values for the base serialization constructor. The status description
            // and cookies are set to null and the version is fixed at 1.1, while the overrides in
            // this class report the real status code, reason phrase and headers.
            var info = new SerializationInfo( typeof( HttpWebResponse ), new FormatterConverter() );
            info.AddValue( "uri", response.RequestMessage.RequestUri );
            info.AddValue( "contentLength", response.Content.Headers.ContentLength ?? -1 );
            info.AddValue( "contentType", response.Content.Headers.ContentType );
            info.AddValue( "method", response.RequestMessage.Method.Method );
            info.AddValue( "statusDescription", null );
            info.AddValue( "cookieCollection", null );
            info.AddValue( "version", HttpVersion.Version11 );
            info.AddValue( "statusCode", response.StatusCode );
            return info;
        }

        private readonly HttpResponseMessage m_response;
        private readonly Stream m_stream;
        private readonly WebHeaderCollection m_headers;
        private bool m_disposed;
    }
}
