using Sytato.Utility.WikiParser;

namespace Wintellect.PowerCollections
{
    /// <summary>A predicate, used for testing a condition between two objects.</summary>
    public delegate bool BinaryPredicate<T>(T item1, T item2);

    /// <summary>Specifies what should happen on a duplicate insert into a map or set.</summary>
    internal enum DuplicatePolicy
    {
        /// <summary>Insert the item closest to the beginning, discard the one at the end.</summary>
        InsertFirst,
        /// <summary>Insert the item closest to the end, discard the one at the beginning.</summary>
        InsertLast,
        /// <summary>Replace the item closest to the beginning with the one at the end.</summary>
        ReplaceFirst,
        /// <summary>Replace the item closest to the end with the one at the beginning.</summary>
        ReplaceLast,
        /// <summary>Do nothing, keep the existing item.</summary>
        DoNothing,
    }
}
