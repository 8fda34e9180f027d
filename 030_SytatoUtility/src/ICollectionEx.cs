/*
 * Extends ICollection<T> with AddRange, which takes items from an enumerable in one call.
 */
using System.Collections.Generic;
using System.Collections;

namespace Sytato.Utility
{
    public interface ICollectionEx<T> : ICollection<T>
    {
        void AddRange(IEnumerable<T> collection);
    }
}
