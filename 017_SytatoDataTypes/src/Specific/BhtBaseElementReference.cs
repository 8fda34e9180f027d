/*
 * A string reference that also keeps its data type typed as the BHT base element type.
 */
namespace Sytato.DataTypes.Specific
{
    using Utility;

    public sealed class BhtBaseElementReference : StringReference
    {
        private readonly BhtBaseElementDataType m_dataType; 
        internal BhtBaseElementReference(BhtBaseElementDataType dataType, string value)
            : base(dataType, value)
        {
            m_dataType = dataType;
        }
    }
}
