using System.IO;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Represents content to be sent with a web service request.
    /// </summary>
    public abstract class WebServiceContent
    {
        /// <summary>
        /// Wraps the caller's buffer without copying it, so later changes to the array show up in
        /// anything sent afterwards.
        /// </summary>
        private sealed class ByteArrayWebServiceContent : WebServiceContent
        {
            private readonly string m_contentType;
            private readonly byte[] m_contentBuffer;
            private readonly int m_contentLength;

            public ByteArrayWebServiceContent(string contentType, byte[] contentBuffer, int contentLength)
            {
                m_contentType = contentType;
                m_contentBuffer = contentBuffer;
                m_contentLength = contentLength;
            }

            public override string ContentType { get { return m_contentType; } }

            public override long? ContentLength { get { return m_contentLength; } }

            public override Stream CreateStream()
            {
                // Each call returns a new read-only stream over the same buffer, so content can be
                // resent without rewinding a shared stream.
                return new MemoryStream(m_contentBuffer, 0, m_contentLength, false);
            }

            public override void WriteToStream(Stream stream, IWorkState state)
            {
                // Writes in 4096-byte batches and passes state along with each write.
                StreamUtility.WriteBatched(stream, m_contentBuffer, 0, m_contentLength, 4096, state);
            }
        }

        /// <summary>
        /// Creates a <see cref="WebServiceContent"/> around an existing byte buffer.
        /// </summary>
        /// <remarks>
        /// The contents of the provided buffer SHOULD NOT be modified while a request
        /// is being handled that depends on its value.
        /// </remarks>
        public static WebServiceContent Create(string contentType, byte[] contentBuffer, int contentLength)
        {
            // contentLength may be shorter than the buffer; only bytes from index 0 up to it are
            // ever sent.
            return new ByteArrayWebServiceContent(contentType, contentBuffer, contentLength);
        }

        public abstract string ContentType { get; }

        /// <summary>
        /// Null means the length is unknown in advance; subclasses that know it override this.
        /// </summary>
        public virtual long? ContentLength { get { return null; } }

        public abstract Stream CreateStream();

        public abstract void WriteToStream(Stream stream, IWorkState state);
    }
}
