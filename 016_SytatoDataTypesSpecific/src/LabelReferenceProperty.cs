/*
 * Holds a property whose values are data type references. Values are grouped by data type name in
 * ordinal order and sorted within each group, so serialization does not depend on the order of the
 * incoming set. Rendering and saving each value use the shared LabelProperty helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Core;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public sealed class LabelReferenceProperty : LabelProperty<DataTypeReference>
    {
        public LabelReferenceProperty(string name, ICollection<object> value) : base(name, ConvertAndOrderValues(value))
        {

        }

        /// <summary>
        /// Zero or one value returns directly, with no grouping. Each element is cast to
        /// DataTypeReference, so any other value throws. For example, values of types "B", "A" and
        /// "B" give the "A" value first, then the two "B" values in sorted order.
        /// </summary>
        private static ReadOnlyCollection<DataTypeReference> ConvertAndOrderValues(ICollection<object> values)
        {
            DataTypeReference value;
            using (var e = values.GetEnumerator())
            {
                if (!e.MoveNext())
                    return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
                value = (DataTypeReference)e.Current;

                if (!e.MoveNext())
                    return new[] { value }.AsReadOnly();

                var map = new Dictionary<string, List<DataTypeReference>>() { { value.DataType.Name, new List<DataTypeReference>() { value } } };
                do
                {
                    var reference = (DataTypeReference)e.Current;
                    map.GetOrAddValue(reference.DataType.Name, () => new List<DataTypeReference>()).Add(reference);
                } while (e.MoveNext());

                var result = new List<DataTypeReference>(values.Count);
                foreach (var item in map.OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    // Each group is sorted with the default comparer, which uses the references'
                    // own comparison.
                    item.Value.Sort();
                    result.AddRange(item.Value);
                }
                return result.AsReadOnly();
            }
        }

        protected override string GetRenderedValue(DataTypeReference value, Culture culture)
        {
            return LabelProperty.RenderValue(value, culture);
        }

        protected override string GetSerializedValue(DataTypeReference value)
        {
            return LabelProperty.SaveValue(value);
        }
    }
}
