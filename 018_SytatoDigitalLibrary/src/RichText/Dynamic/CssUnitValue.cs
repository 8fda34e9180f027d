/*
 * Holds one numeric CSS measurement with its unit and renders it as CSS text. Points are written
 * with at most one decimal place, and other units with at most three. Magnitudes too small to show
 * become a bare "0". Equality compares the exact double value together with the unit.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText.Dynamic {
    public class CssUnitValue : IEquatable<CssUnitValue> {
        public CssUnitValue(double value, CssUnit unit) {
            m_value = value;
            m_unit = unit;
        }

        public double Value { get { return m_value; } }
        public CssUnit Unit { get { return m_unit; } }

        /// <summary>
        /// Both branches take the absolute value first, so a small negative number such as -0.02cm
        /// also renders "0" with no unit.
        /// </summary>
        public string Render() {
            var renderedUnit = RenderUnit(Unit);
            if (Unit == CssUnit.Points) {
                // Values below half a point would round to nothing under the one-decimal format,
                // so a plain "0" is returned instead.
                if (Math.Abs(Value) < .5) { return "0"; }
                // The format has no zero placeholder before the point, so 0.7pt renders ".7pt" and
                // 12.34pt renders "12.3pt".
                return StringUtility.FormatInvariant("{0:###.#}{1}", Value, renderedUnit);
            } else {
                if (Math.Abs(Value) < .05) { return "0"; }
                // Renders 1.5 cm as "1.5cm", and renders 0.25 as ".25" followed by the unit.
                return StringUtility.FormatInvariant("{0:###.###}{1}", Value, renderedUnit);
            }
        }

        private static string RenderUnit(CssUnit unit) {
            switch (unit) {
            case CssUnit.Percent: return "%";

            case CssUnit.Centimeters: return "cm";
            case CssUnit.Millimeters: return "mm";
            case CssUnit.Inches: return "in";
            case CssUnit.Points: return "pt";
            case CssUnit.Picas: return "pc";
            case CssUnit.Pixels: return "px";

            case CssUnit.Degrees: return "deg";
            case CssUnit.Gradians: return "grad";
            case CssUnit.Radians: return "rad";
            case CssUnit.Turns: return "turn";

            case CssUnit.Seconds: return "s";
            case CssUnit.Milliseconds: return "ms";

            case CssUnit.Hertz: return "Hz";
            case CssUnit.KiloHertz: return "kHz";

            // Any unit without an explicit case is written as its enum member name in lowercase.
            default: return unit.ToString().ToLowerInvariant();
            }
        }

        public bool Equals(CssUnitValue other) {
            // The doubles are compared exactly, so values that differ only in a far decimal are
            // unequal even if they render the same.
            return other != null && Value == other.Value && Unit == other.Unit;
        }

        public override bool Equals(object obj) { return Equals(obj as CssUnitValue); }

        // ReSharper disable once NonReadonlyMemberInGetHashCode
        public override int GetHashCode() { return HashCodeUtility.CombineHashCodes(Unit.GetHashCode(), ObjectUtility.GetHashCode(Value)); }

        public override string ToString() { return StringUtility.FormatInvariant("CssUnitValue{{Value={0}, Unit={1}}}", Value, Unit); }

        private readonly double m_value;
        private readonly CssUnit m_unit;

        public static bool operator==(CssUnitValue left, CssUnitValue right) { return ObjectImpl.OperatorEquality(left, right); }
        public static bool operator!=(CssUnitValue left, CssUnitValue right) { return ObjectImpl.OperatorInequality(left, right); }
    }
}
