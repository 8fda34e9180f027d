/*
 * Bundles what a data type navigator needs: the text navigator parameters, grouped data types,
 * services and navigation callback. These are fixed once the object is constructed. Callers may
 * set the pericope options, verse limit and preferred data types afterward.
 */
using Sytato.DataTypes;
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    public class DataTypeNavigatorParameters
    {
        public DataTypeNavigatorParameters(TextNavigatorParameters parameters, ReadOnlyCollection<ReadOnlyCollection<DataType>> dataTypeGroups, IDigitalLibraryServices services, Action<DataTypeReference, string> navigate)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            if (services == null)
            {
                throw new ArgumentNullException("services");
            }
            if (navigate == null)
            {
                throw new ArgumentNullException("navigate");
            }

            Services = services;
            Parameters = parameters;
            Navigate = navigate;
            // dataTypeGroups is not null-checked, unlike the other arguments, so DataTypeGroups
            // may be null.
            DataTypeGroups = dataTypeGroups;
        }

        public IDigitalLibraryServices Services { get; private set; }

        public TextNavigatorParameters Parameters { get; private set; }

        public Action<DataTypeReference, string> Navigate { get; private set; }

        public ReadOnlyCollection<ReadOnlyCollection<DataType>> DataTypeGroups { get; private set; }

        public bool UsePericopes { get; set; }

        public bool PericopesOnly { get; set; }

        public int? VerseLimit { get; set; }

        public ReadOnlyCollection<DataType> PreferredDataTypes { get; set; }
    }
}
