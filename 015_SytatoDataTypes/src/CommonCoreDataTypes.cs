/*
 * Gives typed shortcuts to the "number" and "dayofyear" entries of the shared data type manager's
 * dictionary, cast to their concrete types on every access.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DataTypes
{
    public static class CommonCoreDataTypes
    {
        [SuppressMessage("ReSharper", "PossibleInvalidCastException")]
        public static NumberDataType Number => (NumberDataType) DataTypeManager.Instance.DataTypes["number"];

        [SuppressMessage("ReSharper", "PossibleInvalidCastException")]
        public static NumericHierarchyDataType DayOfYear => (NumericHierarchyDataType) DataTypeManager.Instance.DataTypes["dayofyear"];
    }
}
