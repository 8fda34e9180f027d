/*
 * Enumerates references verse by verse or book by book between two references. It also splits a
 * reference that spans books into one piece per book.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DataTypes.Bible
{
    public static class BibleReferenceUtility
    {
        public static IEnumerable<BibleReference> EnumerateVerses( BibleReference refStart, BibleReference refEnd )
        {
            // Runs from the first verse of refStart to the last verse of refEnd.
            return EnumerateBibleReferences( refStart, refEnd, r => r.FirstVerse, r => r.LastVerse, r => r.NextVerse );
        }

        public static IEnumerable<BibleReference> EnumerateBooks( BibleReference refStart, BibleReference refEnd )
        {
            return EnumerateBibleReferences( refStart, refEnd, r => r.FirstBook, r => r.LastBook, r => r.NextBook );
        }

        /// <summary>
        /// This method is not an iterator itself, so the null and order checks throw at the call
        /// rather than on first enumeration. The order check compares the references passed in, not
        /// the derived start and end.
        /// </summary>
        static IEnumerable<BibleReference> EnumerateBibleReferences( BibleReference refStart, BibleReference refEnd, Func<BibleReference, BibleReferencePoint> fnGetStart, Func<BibleReference, BibleReferencePoint> fnGetEnd, Func<BibleReference, BibleReference> fnGetNext )
        {
            if ( refStart == null )
                throw new ArgumentNullException( "refStart" );
            if ( refEnd == null )
                throw new ArgumentNullException( "refEnd" );

            var start = fnGetStart( refStart );
            var end = fnGetEnd( refEnd );

            if ( refStart.CompareTo( refEnd ) > 0 )
                throw new ArgumentException( "End must not precede start.", "refEnd" );

            return DoEnumerateBibleReferences( start, end, fnGetNext );
        }

        /// <summary>
        /// Yields refStart first and stops after the reference that == refEnd, so equal bounds
        /// yield a single item.
        /// </summary>
        static IEnumerable<BibleReference> DoEnumerateBibleReferences( BibleReference refStart, BibleReference refEnd, Func<BibleReference, BibleReference> fnGetNext )
        {
            BibleReference reference = refStart;
            while ( true )
            {
                yield return reference;
                if ( reference == refEnd )
                    break;
                reference = fnGetNext( reference );
            }
        }

        /// <summary>
        /// A reference within one book comes back unchanged. Otherwise the pieces are the start's
        /// part of its book, every whole book in between, and the end's part of its book.
        /// </summary>
        public static IEnumerable<BibleReference> SplitOnBookBoundaries( BibleReference reference )
        {
            if ( reference.FirstBook == reference.LastBook )
            {
                yield return reference;
                yield break;
            }

            BibleReferencePoint start = reference.StartPoint;
            BibleReferencePoint end = reference.EndPoint;

            // A start that already equals its book's last book, chapter or verse point is yielded
            // alone. Otherwise it is extended to its book's last chapter, or to its last verse
            // when the start has a verse.
            if ( start == start.LastBook || start == start.LastBook.LastChapter || start == start.LastBook.LastVerse )
                yield return start;
            else if ( !start.HasVerse )
                yield return start.DataType.CreateReferenceRange( start, start.LastBook.LastChapter );
            else
                yield return start.DataType.CreateReferenceRange( start, start.LastBook.LastVerse );

            // Whole books are listed only when a book lies between the two. For example, a start
            // in one book and an end two books later lists the single book between them.
            if ( start.NextBook != end.FirstBook )
            {
                foreach ( var book in EnumerateBooks( start.NextBook, end.PreviousBook ) )
                    yield return book;
            }

            // Mirrors the start: the end is yielded alone when it equals its book's first book,
            // chapter or verse point. Otherwise the range begins at that book's first chapter, or
            // at its first verse when the end has a verse.
            if ( end == end.FirstBook || end == end.FirstBook.FirstChapter || end == end.FirstBook.FirstVerse )
                yield return end;
            else if ( !end.HasVerse )
                yield return end.DataType.CreateReferenceRange( end.FirstBook.FirstChapter, end );
            else
                yield return end.DataType.CreateReferenceRange( end.FirstBook.FirstVerse, end );
        }
    }
}
