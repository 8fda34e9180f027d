/*
 * Abstract base for a position within a resource, whose untyped comparison is passed on to
 * ComparableImpl.CompareToObject.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
	public abstract class ResourcePosition : ResourceObject, IComparable
	{
        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject(this, obj);
        }
        #endregion

    }
}
