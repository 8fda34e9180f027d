/*
 * Stack built on List<T> whose top is the list's last element, so Push appends and Pop removes
 * from the end. Peek and Pop throw InvalidOperationException on an empty stack or too deep a peek,
 * while TryPeek and TryPop return false with a default item.
 */
using System;
using System.Collections.Generic;

namespace Antlr.Runtime.Misc
{
    /** A generic list-based stack. */
    class ListStack<T> : List<T>
    {
        public T Peek()
        {
            return Peek( 0 );
        }

        public T Peek( int depth )
        {
            T item;
            if ( !TryPeek( depth, out item ) )
                throw new InvalidOperationException();
            return item;
        }

        public bool TryPeek( int depth, out T item )
        {
            if ( depth >= Count )
            {
                item = default( T );
                return false;
            }
            // Depth counts down from the top: with Count 3, depth 0 reads index 2 and depth 2
            // reads index 0.
            item = this[Count - depth - 1];
            return true;
        }

        public T Pop()
        {
            T item;
            if ( !TryPop( out item ) )
                throw new InvalidOperationException();
            return item;
        }

        public bool TryPop( out T item )
        {
            if ( Count == 0 )
            {
                item = default( T );
                return false;
            }
            item = this[Count - 1];
            RemoveAt( Count - 1 );
            return true;
        }

        public void Push( T item )
        {
            this.Add( item );
        }
    }
}
