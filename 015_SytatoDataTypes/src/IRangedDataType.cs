/*
 * Declares an interface that tries to combine start and end references into a range that may be
 * null.
 */
#nullable enable

namespace Sytato.DataTypes
{
    public interface IRangedDataType
    {
        bool TryCreateReferenceRange(DataTypeReference refStart, DataTypeReference refEnd, out DataTypeReference? refRange);
    }
}
