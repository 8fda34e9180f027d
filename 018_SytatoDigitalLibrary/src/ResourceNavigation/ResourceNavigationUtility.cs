using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.Utility.Collections;

namespace Sytato.DigitalLibrary.ResourceNavigation
{
    /// <summary>
    /// Utility methods for resource navigation.
    /// </summary>
    public static class ResourceNavigationUtility
    {
        /// <summary>
        /// Order runs from coarsest to finest unit for Bible data.
        /// </summary>
        private static readonly ReadOnlyCollection<ResourceNavigationUnit> s_listBibleNavigationUnits =
            ListUtility.CreateReadOnlyCollection(ResourceNavigationUnit.Book, ResourceNavigationUnit.Chapter,
                                                 ResourceNavigationUnit.Verse);
        private static readonly ReadOnlyCollection<ResourceNavigationUnit> s_listPageNavigationUnits =
            ListUtility.CreateReadOnlyCollection(ResourceNavigationUnit.Page);
        private static readonly ReadOnlyCollection<ResourceNavigationUnit> s_listAnyDataTypeNavigationUnits =
            ListUtility.CreateReadOnlyCollection(ResourceNavigationUnit.Reference);

        /// <summary>
        /// Gets a <see cref="ReadOnlyCollection{T}"/> of <see cref="ResourceNavigationUnit"/>s that are supported for the specified <see cref="DataType"/>.
        /// </summary>
        /// <param name="dataType">The <see cref="DataType"/> to get the navigation units for.</param>
        /// <returns><see cref="Bible.BibleDataType"/>:  <see cref="ResourceNavigationUnit.Book"/>, <see cref="ResourceNavigationUnit.Chapter"/>, <see cref="ResourceNavigationUnit.Verse"/>;  <see cref="PageDataType"/>, <see cref="VolumePageDataType"/>:  <see cref="ResourceNavigationUnit.Page"/>;  Otherwise:  <see cref="ResourceNavigationUnit.Reference"/>.</returns>
        public static ReadOnlyCollection<ResourceNavigationUnit> GetSupportedNavigationUnits(DataType dataType)
        {
            if (dataType is BibleDataType)
            {
                return s_listBibleNavigationUnits;
            }
            if (dataType is PageDataType || dataType is VolumePageDataType)
            {
                return s_listPageNavigationUnits;
            }
            return s_listAnyDataTypeNavigationUnits;
        }

        /// <summary>
        /// Gets whether <paramref name="dtrLeft"/> equals <paramref name="dtrRight"/> to the specified level of <paramref name="unit"/>.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="dtrLeft"></param>
        /// <param name="dtrRight"></param>
        /// <returns>
        /// <c>false</c> if <paramref name="dtrLeft"/> or <paramref name="dtrRight"/> is <c>null</c>.
        /// <see cref="BibleReference"/> to <see cref="ResourceNavigationUnit.Book"/>:  <paramref name="dtrLeft"/> and <paramref name="dtrRight"/> have the same first and last books.
        /// <see cref="BibleReference"/> to <see cref="ResourceNavigationUnit.Chapter"/>:  if <paramref name="dtrLeft"/> and <paramref name="dtrRight"/> have a specified chapter, <paramref name="dtrLeft"/> and <paramref name="dtrRight"/> have the same first and last chapters; otherwise <see cref="object.Equals(object, object)"/>.
        /// <see cref="BibleReference"/> to <see cref="ResourceNavigationUnit.Verse"/>:  <see cref="object.Equals(object, object)"/>.
        /// <see cref="PageDataType"/>, <see cref="VolumePageDataType"/> to <see cref="ResourceNavigationUnit.Page"/>:  <see cref="object.Equals(object, object)"/>.
        /// Other <see cref="DataType"/>s and <see cref="ResourceNavigationUnit.Reference"/>:  <see cref="object.Equals(object, object)"/>.
        /// </returns>
        /// <exception cref="WrongDataTypeException"><paramref name="dtrLeft"/> and <paramref name="dtrRight"/> do not have the same <see cref="DataTypeReference.DataType"/>.</exception>
        public static bool EqualsByNavigationUnit(ResourceNavigationUnit unit, DataTypeReference dtrLeft,
                                                  DataTypeReference dtrRight)
        {
            // Null never equals anything here, not even another null.
            if (dtrLeft == null || dtrRight == null)
            {
                return false;
            }

            // Mixed data types are treated as a caller error rather than simply unequal.
            if (dtrLeft.DataType != dtrRight.DataType)
            {
                throw new WrongDataTypeException(null, "dtrRight");
            }

            // Finest units, and units the data type does not support, fall back to full reference
            // equality.
            if (unit == ResourceNavigationUnit.Verse || unit == ResourceNavigationUnit.Page ||
                unit == ResourceNavigationUnit.Reference || !GetSupportedNavigationUnits(dtrLeft.DataType).Contains(unit))
            {
                return dtrLeft == dtrRight;
            }

            if (dtrLeft.DataType is BibleDataType)
            {
                return BibleReferenceEqualsByNavigationUnit(unit, (BibleReference)dtrLeft, (BibleReference)dtrRight);
            }

            return dtrLeft == dtrRight;
        }

        /// <summary>
        /// Gets whether <paramref name="brLeft"/> equals <paramref name="brRight"/> by book or by chapter.
        /// </summary>
        private static bool BibleReferenceEqualsByNavigationUnit(ResourceNavigationUnit unit, BibleReference brLeft,
                                                                 BibleReference brRight)
        {
            bool bEquals = false;
            switch (unit)
            {
                case ResourceNavigationUnit.Book:
                    bEquals = (BibleReference) brLeft.FirstBook == (BibleReference) brRight.FirstBook &&
                              (BibleReference) brLeft.LastBook == (BibleReference) brRight.LastBook;
                    break;
                case ResourceNavigationUnit.Chapter:
                    // Chapter comparison applies only when both sides name a chapter; a point
                    // checks its own chapter, a range checks either end.
                    bool bHasChapters = (brLeft is BibleReferencePoint
                                             ? ((BibleReferencePoint) brLeft).HasChapter
                                             : brLeft.StartPoint.HasChapter || brLeft.EndPoint.HasChapter) &&
                                        ((brRight is BibleReferencePoint && ((BibleReferencePoint) brRight).HasChapter) ||
                                         brRight.StartPoint.HasChapter || brRight.EndPoint.HasChapter);
                    // Without chapters on both sides, for example whole-book references, the
                    // references must match exactly.
                    bEquals = bHasChapters
                                  ? (BibleReference) brLeft.FirstChapter == (BibleReference) brRight.FirstChapter &&
                                    (BibleReference) brLeft.LastChapter == (BibleReference) brRight.LastChapter
                                  : brLeft == brRight;
                    break;
            }
            return bEquals;
        }
    }
}
