/*
 * Wraps a payload in a small framed format: a one-byte format marker, the uncompressed length as
 * four BitConverter bytes, a gzip stream of the data, then zero padding.
 * CreateCompressedContentType builds the matching content type, carrying the inner content type in
 * its "type" parameter. CompressStream writes the frame, and the private counting stream tracks
 * the bytes that pass through it so the padding loop knows when to stop.
 */
using System;
using System.IO;
using System.Net.Mime;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Net
{
    public static class CompressedWebRequestUtility
    {
        public static ContentType CreateCompressedContentType( ContentType contentType )
        {
            var result = new ContentType { MediaType = "application/x-vnd.lorvinix.compressed" };
            result.Parameters.Add( "type", contentType.ToString() );
            return result;
        }

        public static void CompressStream( Stream decompressedReadStream, int decompressedByteCount, Stream compressedWriteStream, IWorkState state )
        {
            using ( var writeStream = new CountBytesWrittenStream( compressedWriteStream, Ownership.None ) )
            {
                writeStream.WriteByte( 1 ); // version 1 === gzip compression
                // BitConverter uses the machine's byte order, so a reader must decode these four
                // bytes with the same order. When the count is zero, only these five header bytes
                // are written.
                writeStream.Write( BitConverter.GetBytes( decompressedByteCount ), 0, 4 );

                if ( decompressedByteCount != 0 )
                {
                    using ( Stream gzipStream = GzipUtility.CreateCompressingWriteStream( compressedWriteStream, Ownership.None ) )
                    {
                        // If the source yields fewer than decompressedByteCount bytes,
                        // EndOfStreamException is thrown instead of a truncated frame being
                        // written.
                        if ( StreamUtility.CopyStream( decompressedReadStream, gzipStream, decompressedByteCount, 4096, state ) != decompressedByteCount )
                            throw new EndOfStreamException();
                    }

                    // pad the response data to an appropriate size so download progress doesn't jump around too much
                    int targetByteCount = (int)Math.Ceiling( decompressedByteCount * 0.05 );
                    byte[] buffer = new byte[ 4096 ];
                    // The gzip output goes straight to compressedWriteStream, so the counter holds
                    // only the five header bytes plus any padding. Zeros are written in chunks of
                    // up to 4096 until the counter reaches the target. Example: 1000 decompressed
                    // bytes give a target of 50, so 45 zero bytes follow the header.
                    while ( writeStream.BytesWrittenCount < targetByteCount )
                        writeStream.Write( buffer, 0, Math.Min( buffer.Length, targetByteCount - writeStream.BytesWrittenCount ) );
                }
            }
        }
        
        /// <summary>
        /// Adds the length of each Write or WriteByte call to a running total before forwarding the
        /// bytes, and reports itself as write-only and non-seekable.
        /// </summary>
        private sealed class CountBytesWrittenStream : WrappingStream
        {
            public CountBytesWrittenStream( Stream streamBase, Ownership ownership ) : base( streamBase, ownership ) { }
            
            public int BytesWrittenCount { get { return m_bytesWrittenCount; } }
            
            public override void Write( byte[] buffer, int offset, int count )
            {
                m_bytesWrittenCount += count;
                base.Write( buffer, offset, count );
            }

            public override void WriteByte( byte value )
            {
                m_bytesWrittenCount += 1;
                base.WriteByte( value );
            }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }

            private int m_bytesWrittenCount;
        } // class CountBytesWrittenStream
    } // class CompressedWebRequestUtility
}
