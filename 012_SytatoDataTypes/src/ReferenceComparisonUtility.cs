namespace Sytato.DataTypes;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static class with no members; it holds no state and cannot be instantiated.
/// </summary>
public static class ReferenceComparisonUtility {
    /// <summary>
    /// Orders references of several data types by the first of the priority-ordered data types that both convert
    /// to, comparing them there; references that share no such data type order by the rank of their own data type
    /// in the list (unlisted ones last), then by data type name. Null sorts first.
    /// </summary>
    public static IComparer<DataTypeReference> CreateComparer(IEnumerable<DataType> priorityOrderedDataTypes) {
        List<DataType> dataTypes = priorityOrderedDataTypes.ToList();
        return Comparer<DataTypeReference>.Create((x, y) => {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x.DataType == y.DataType)
                return x.CompareTo(y);

            foreach (DataType dataType in dataTypes) {
                if ((x.DataType == dataType || x.CanConvertTo(dataType)) && (y.DataType == dataType || y.CanConvertTo(dataType))) {
                    DataTypeReference convertedX = x.DataType == dataType ? x : x.ConvertToSingle(dataType);
                    DataTypeReference convertedY = y.DataType == dataType ? y : y.ConvertToSingle(dataType);
                    if (convertedX != null && convertedY != null)
                        return convertedX.CompareTo(convertedY);
                }
            }

            int nRankX = dataTypes.IndexOf(x.DataType), nRankY = dataTypes.IndexOf(y.DataType);
            if (nRankX != nRankY)
                return (nRankX == -1 ? int.MaxValue : nRankX).CompareTo(nRankY == -1 ? int.MaxValue : nRankY);
            return string.CompareOrdinal(x.DataType.Name, y.DataType.Name);
        });
    }
}
