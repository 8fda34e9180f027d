using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Indicates an operation used to combine values in a set, for example, in a list merge.
    /// </summary>
    [ObjectiveCVisible]
    public enum MergeOption
    {
        /// <summary>
        /// Union (or) operation
        /// </summary>
        Union = 0, 
        
        /// <summary>
        /// Intersection (and) operation
        /// </summary>
        Intersection = 1,
        
        /// <summary>
        /// Difference operation.
        /// </summary>
        Difference = 2,

        /// <summary>
        /// Symmetric difference
        /// </summary>
        SymmetricDifference = 3,

        /// <summary>
        /// Replace operation: of two equal items, the first is kept as it is
        /// </summary>
        Replace = 4
    }
}
