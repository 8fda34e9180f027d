/*
 * Holds a label property whose values are numbers, rendering and serializing each through
 * LabelProperty's shared helpers; the culture given for rendering is not passed on.
 */
namespace Sytato.DataTypes.Specific
{
    using System;
    using System.Collections.Generic;
    using Sytato.Globalization;

    public sealed class LabelNumberProperty : LabelProperty<Double>
    {
        public LabelNumberProperty(String name, IEnumerable<Double> value)
            : base(name, value)
        {

        }

        protected override String GetRenderedValue(Double value, Culture culture)
        {
            return LabelProperty.RenderValue(value);
        }

        protected override string GetSerializedValue(double value)
        {
            return LabelProperty.SaveValue(value);
        }
    }
}
