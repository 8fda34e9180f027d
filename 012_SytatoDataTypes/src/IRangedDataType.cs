/*
 * Data types that build a range from two references; one method returns the range, the Try form
 * reports success and hands the range back through out.
 */
using Sytato.Utility;

namespace Sytato.DataTypes
{
    public interface IRangedDataType
    {
        DataTypeReference CreateReferenceRange( DataTypeReference refStart, DataTypeReference refEnd );
        bool TryCreateReferenceRange( DataTypeReference refStart, DataTypeReference refEnd, out DataTypeReference refRange );
    }
}
