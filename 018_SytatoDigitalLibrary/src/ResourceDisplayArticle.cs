using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public abstract class ResourceDisplayArticle : ResourceObject, IComparable
    {
        /// <summary>
        /// Implemented explicitly, so ordering is reached only through IComparable, as list sorting
        /// does; the comparison itself is left to ComparableImpl.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject(this, obj);
        }
    }

}//end of namespace Sytato.DigitalLibrary
