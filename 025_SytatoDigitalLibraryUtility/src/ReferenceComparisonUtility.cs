using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
    public static class ReferenceComparisonUtility
    {
        /// <summary>
        /// Performs a general comparison of two references.
        ///
        /// Negative numbers indicate that 'refA' comes before 'refB'.
        /// Positive numbers indicate that 'refA comes after 'refB'.
        /// Zero indicates that the references are equivalent.
        ///
        /// Bible references are evaluated according to the order they appear in the given
        /// sequence of Bible data types.
        /// </summary>
        public static int CompareReferences(DataTypeReference refA, DataTypeReference refB,
                                            IEnumerable<BibleDataType> seqBibleDataTypes, IWorkState workState)
       {
           // Cancellation throws, because a comparer has no result that could mean "stopped";
           // callers sorting with this must catch it.
           if(workState.Canceled)
               throw new CompareReferencesCanceledException();

           return CompareReferences(refA, refB, seqBibleDataTypes);            
        }

        public static int CompareReferences(DataTypeReference refA, DataTypeReference refB, IEnumerable<BibleDataType> seqBibleDataTypes)
        {
            if (refA == null && refB == null)
                return 0;

            // Null sorts before any reference.
            if (refA == null)
                return -1;

            if (refB == null)
                return 1;

            // Bible references are converted first, so references in different Bible schemes
            // compare as the same type when the conversion succeeds.
            if (refA is BibleReference)
                refA = ConvertToBestBibleDataType(refA, seqBibleDataTypes);
            if (refB is BibleReference)
                refB = ConvertToBestBibleDataType(refB, seqBibleDataTypes);

            var dataTypeA = refA.DataType;
            var dataTypeB = refB.DataType;

            // If the two references are different types, then there is a set
            // ordering of preference that we follow.  Also, the range flag has
            // no importance / significance when the types of the arguments is
            // different.
            if (dataTypeA != dataTypeB)
                return CompareDataTypes(dataTypeA, dataTypeB, seqBibleDataTypes);

            // If the references are of the same type, they may both be ranged and
            // they may contain exactly the same text.  In this case, there's a secondary
            // ordering of preference which favors the original type.
            if (dataTypeA is IRangedDataType)
            {
                DataTypeReference refAStart; DataTypeReference refAEnd;
                refA.SplitRange(out refAStart, out refAEnd);

                DataTypeReference refBStart; DataTypeReference refBEnd;
                refB.SplitRange(out refBStart, out refBEnd);

                // Equal starts put the longer range first, because the end comparison is reversed:
                // for 1:1-5 and 1:1-3, 1:1-5 sorts first.
                int iResult = refAStart.CompareTo(refBStart);
                if (iResult == 0)
                    iResult = refBEnd.ComparePastEndToPastEnd(refAEnd);

                // Identical ranges fall back to the type order; with equal types that is 0.
                if (iResult == 0)
                    return CompareDataTypes(dataTypeA, dataTypeB, seqBibleDataTypes);

                return iResult;
            }

            return refA.CompareTo(refB);
        }

        /// <summary>
        /// Converts the given reference to its most preferred Bible data type.
        /// </summary>
        public static DataTypeReference GetComparableReference(DataTypeReference reference, IEnumerable<BibleDataType> seqBibleDataTypes)
        {
            return reference is BibleReference ? ConvertToBestBibleDataType(reference, seqBibleDataTypes) : reference;
        }

        private static int CompareDataTypes(DataType dtA, DataType dtB, IEnumerable<BibleDataType> seqBibleDataTypes)
        {
            if (dtA == dtB)
                return 0;

            if (dtA is BibleDataType && dtB is BibleDataType)
                return seqBibleDataTypes.FirstOrDefault(x => ReferenceEquals(x, dtA) || ReferenceEquals(x, dtB)) == dtA ? -1 : 1;
            // Any Bible type sorts before any non-Bible type; non-Bible types sort by localized
            // sort title.
            if (dtA is BibleDataType)
                return -1;
            if (dtB is BibleDataType)
                return 1;

            return Culture.Current.StringComparer.Compare(dtA.CurrentCultureFormatInfo.SortTitle, dtB.CurrentCultureFormatInfo.SortTitle);
        }

        private static DataTypeReference ConvertToBestBibleDataType(DataTypeReference reference, IEnumerable<BibleDataType> seqBibleDataTypes)
        {
            var dataType = reference.DataType;
            // The first preferred type the reference already has or converts into wins; when none
            // works, the reference keeps its own type.
            foreach (var bibleType in seqBibleDataTypes)
            {
                if (dataType == bibleType)
                    return reference;

                var refConverted = DataTypeUtility.ConvertToSingle(reference, bibleType);
                if (refConverted != null)
                    return refConverted;
            }
            return reference;
        }
    }// class ReferenceComparisonUtility

    /// <summary>
    /// Thrown only from the cancellable CompareReferences overload.
    /// </summary>
    public class CompareReferencesCanceledException : Exception
    {
        public CompareReferencesCanceledException()
        { }
    }  // class CompareReferencesCanceledException
}
