/*
 * Bible-specific navigator parameters that add no state or behavior, forwarding every constructor
 * argument unchanged to DataTypeNavigatorParameters.
 */
using Sytato.DataTypes.Bible;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    public class BibleNavigatorParameters : DataTypeNavigatorParameters
    {
        /// <summary>
        /// Data type groups arrive as read-only collections nested two deep and are passed on as
        /// given.
        /// </summary>
        public BibleNavigatorParameters(TextNavigatorParameters parameters, System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<DataType>> dataTypeGroups, IDigitalLibraryServices services, System.Action<DataTypeReference, string> navigate)
            : base(parameters, dataTypeGroups, services, navigate)
        {
        }
    }
}
