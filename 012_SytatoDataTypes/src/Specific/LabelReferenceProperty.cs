/*
 * Holds a label property whose values are references of other data types; rendering passes the
 * culture on to LabelProperty.RenderValue.
 */
namespace Sytato.DataTypes.Specific
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sytato.Globalization;
    using Sytato.Utility;

    public sealed class LabelReferenceProperty : LabelProperty<DataTypeReference>
    {
        public LabelReferenceProperty(String name, IEnumerable<DataTypeReference> value)
            : base(name, value)
        {

        }

        protected override IEnumerable<DataTypeReference> OrderValues(IEnumerable<DataTypeReference> values)
        {
            // Groups values by data type, orders the groups by type name and sorts within each
            // group, so a value is only compared with values of its own type;
            // LabelReference.CompareTo, for one, throws across types.
            IEnumerable<IEnumerable<DataTypeReference>> results =
                from g in values.GroupBy(dtr => dtr.DataType).OrderBy(g => g.Key.Name)
                select g.Order();
                
            IEnumerable<DataTypeReference> flat = results.SelectMany(g => g);

            return flat;
        }

        protected override String GetRenderedValue(DataTypeReference value, Culture culture)
        {
            return LabelProperty.RenderValue(value, culture);
        }

        protected override string GetSerializedValue(DataTypeReference value)
        {
            return LabelProperty.SaveValue(value);
        }
    }
}
