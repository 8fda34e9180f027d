using System;

namespace Antlr.Runtime
{
    interface IIntStream
    {
        void Consume();

        /// <summary>
        /// Lookahead returns the symbol i positions from the current one as an int, so a sentinel
        /// such as end of input can sit outside the character or token range.
        /// </summary>
        int LA( int i );

        /// <summary>
        /// The marker returned here is what Rewind takes back. Markers nest like a stack.
        /// </summary>
        int Mark();

        int Index
        {
            get;
        }

        void Rewind(int marker);

        /// <summary>
        /// Reset the stream so that next call to index would return marker.
        ///	The marker will usually be index() but it doesn't have to be.  It's
        ///	just a marker to indicate what state the stream was in.  This is
        ///	essentially calling release() and seek().  If there are markers
        ///	created after this marker argument, this routine must unroll them
        ///	like a stack.  Assume the state the stream was in when this marker
        ///	was created.
        /// </summary>
        void Seek( int index );

        /// <summary>
        /// Count is the total size of the stream, not how many symbols are left to consume.
        /// </summary>
        int Count
        {
            get;
        }

        string SourceName
        {
            get;
        }
    }
}
