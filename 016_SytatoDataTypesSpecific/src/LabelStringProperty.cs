/*
 * Holds string property values in ordinal order, rendering each as a double-quoted string and
 * saving each with the "$" prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Morph;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.DataTypes.Core;

namespace Sytato.DataTypes.Specific {
    public sealed class LabelStringProperty : LabelProperty<string> 
    {
        public LabelStringProperty(string name, ICollection<object> value) : base(name, ConvertAndOrderValues(value))
        {

        }

        protected override string GetRenderedValue(string value, Culture culture) 
        {
            return LabelProperty.RenderValue(value);
        }

        protected override string GetSerializedValue(string value)
        {
            return LabelProperty.SaveValue(value);
        }

        /// <summary>
        /// Elements that are not strings become null through the as cast. The ordinal sort places
        /// nulls first and is case-sensitive, so "B" comes before "a". The sorted array is wrapped
        /// read-only.
        /// </summary>
        internal static ReadOnlyCollection<string> ConvertAndOrderValues(ICollection<object> values)
        {
            string[] stringValues = new string[values.Count];
            int i = 0;
            foreach (object value in values)
                stringValues[i++] = value as string;

            Array.Sort<string>(stringValues, StringComparer.Ordinal);
            return ((IList<string>)stringValues).AsReadOnly();
        }
    }
}
