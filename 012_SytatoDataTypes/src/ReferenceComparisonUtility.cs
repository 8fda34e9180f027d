namespace Sytato.DataTypes;

/// <summary>
/// Static class with no members; it holds no state and cannot be instantiated.
/// </summary>
public static class ReferenceComparisonUtility {
}
