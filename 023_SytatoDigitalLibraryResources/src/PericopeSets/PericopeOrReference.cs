using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
    /// <summary>
    /// Holds either a <see cref="Pericope"/> or a <see cref="DataTypeReference"/>, so that common
    /// classes can work with both types.
    /// </summary>
    public class PericopeOrReference
    {
        /// <summary>
        /// Holds a pericope when this entry is one; otherwise Reference is used. Both are settable
        /// and neither is enforced.
        /// </summary>
        public Pericope Pericope { get; set; }
        public DataTypeReference Reference { get; set; }
    }
}
