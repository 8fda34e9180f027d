/*
 * Holds a label property whose values are strings, rendering and serializing each through
 * LabelProperty's shared helpers; the culture given for rendering is not passed on.
 */
namespace Sytato.DataTypes.Specific
{
    using System;
    using System.Collections.Generic;
    using Sytato.Globalization;
    using Sytato.Utility;

    public sealed class LabelStringProperty : LabelProperty<String>
    {
        public LabelStringProperty(String name, IEnumerable<String> value)
            : base(name, value)
        {

        }

        protected override String GetRenderedValue(String value, Culture culture)
        {
            return LabelProperty.RenderValue(value);
        }

        protected override string GetSerializedValue(string value)
        {
            return LabelProperty.SaveValue(value);
        }
    }
}
