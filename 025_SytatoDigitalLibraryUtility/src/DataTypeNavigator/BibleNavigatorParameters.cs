using Sytato.DataTypes.Bible;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    /// <summary>
    /// Adds no members of its own; Bible navigation uses only what DataTypeNavigatorParameters
    /// defines.
    /// </summary>
    public class BibleNavigatorParameters : DataTypeNavigatorParameters
    {
    }
}
