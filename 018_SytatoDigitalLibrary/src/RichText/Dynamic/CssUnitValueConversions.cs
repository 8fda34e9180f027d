/*
 * Extension methods that turn CSS unit values into em values rounded to multiples of 0.025. Points
 * convert at 12 points per em. The relative form divides by a parent value in the same unit. The
 * property overloads return null if any single value fails to convert.
 */
using System;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText.Dynamic
{
    public static class CssUnitValueConversions
    {
        public static CssUnitValue TryConvertPointsToEm(this CssUnitValue value)
        {
            if (value == null || value.Unit != CssUnit.Points)
                return null;
            
            // Example: 10pt gives 10 / 12 / 0.025 ≈ 33.33, which rounds to 33, and 33 × 0.025 =
            // 0.825em. Math.Round rounds midpoints to even by default.
            var newValue = Math.Round(value.Value / 12 / 0.025) * 0.025;
            
            return new CssUnitValue(newValue, CssUnit.Em);
        }

        public static CssProperty TryConvertPointsToEm(this CssProperty property)
        {
            if (property == null)
                return null;
            
            var newUnitValues =
                property.UnitValues.Select(TryConvertPointsToEm)
                    .WhereNotNull()
                    .ToReadOnlyCollection();

            // WhereNotNull drops the values that failed to convert, such as non-point units, so a
            // shorter result means at least one value failed.
            if (newUnitValues.Count != property.UnitValues.Count)
                return null;

            return CssProperty.Create(property.Name, newUnitValues);
        }

        public static CssUnitValue TryConvertToRelativeEm(this CssUnitValue value, CssUnitValue parent)
        {
            if (value == null || parent == null || value.Unit != parent.Unit)
                return null;
            
            // Example: 18 against a parent of 12 gives 1.5 / 0.025 = 60, which is 1.5em. A zero
            // parent value gives an infinite or NaN double here rather than an exception.
            var newValue = Math.Round(value.Value / parent.Value / 0.025) * 0.025;
            
            return new CssUnitValue(newValue, CssUnit.Em);
        }

        public static CssProperty TryConvertToRelativeEm(this CssProperty property, CssProperty parentProperty)
        {
            if (property == null || parentProperty == null || property.Name != parentProperty.Name)
                return null;

            var newUnitValues =
                property.UnitValues.Zip(parentProperty.UnitValues)
                    .Select(pair => TryConvertToRelativeEm(pair.First, pair.Second))
                    .WhereNotNull()
                    .ToReadOnlyCollection();

            if (newUnitValues.Count != property.UnitValues.Count)
                return null;

            return CssProperty.Create(property.Name, newUnitValues);
        }
    }
}
