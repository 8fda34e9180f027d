using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.Utility
{
    /// <summary>
    /// Use the Visitor pattern to iterate over a set of objects with a common interface.
    /// </summary>
    /// <typeparam name="T">The common interface that all iterated objects implement.</typeparam>
    /// <example>
    /// Example of usage:
    /// <code>
    /// new ConcreteVisitor&lt;Interface&gt;().VisitAll(sourceCollection);
    /// </code>
    /// </example>
    public abstract class Visitor<T>
    {
        /// <summary>
        /// Called once per element by VisitAll, in the order the sequence yields them.
        /// </summary>
        public abstract void Visit(T t);

        /// <summary>
        /// Visit all of the objects in a sequence.
        /// </summary>
        /// <typeparam name="T2">The common interface that all iterated objects implement.</typeparam>
        /// <param name="seq">The sequence of objects to visit.</param>
        /// <example>
        /// Example of usage:
        /// <code>
        /// new ConcreteVisitor&lt;Interface&gt;().VisitAll(sourceCollection);
        /// </code>
        /// </example>
        public void VisitAll<T2>( IEnumerable<T2> seq ) where T2 : T
        {
            // The constraint T2 : T lets any sequence of a more derived type be visited without
            // casting; an empty sequence visits nothing.
            foreach( T2 obj in seq )
                Visit( obj );
        }        
    }
}
