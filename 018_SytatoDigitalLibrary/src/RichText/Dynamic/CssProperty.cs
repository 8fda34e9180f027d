/*
 * Models one CSS declaration, a name plus a value held in one of three forms: free text, a color,
 * or a list of CssUnitValue measurements. The factory methods fill exactly one form. Render then
 * writes "name:value", taking the text first, then the color, then the unit list. Equality and
 * hashing cover every field, and the unit list is compared in order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText.Dynamic {
    public class CssProperty : IEquatable<CssProperty> {
        public static CssProperty Create(string name, string value) => new CssProperty(name, stringValue: value);
        /// <summary>
        /// Forwards to the params overload with no extra values, so the property holds a single
        /// unit value. For example, ("width", 12, Pixels) renders "width:12px".
        /// </summary>
        public static CssProperty Create(string name, double value, CssUnit unit) => Create(name, unit, value);
        public static CssProperty Create(string name, Color32 value) => new CssProperty(name, colorValue: value);

        // ReSharper disable once UnusedMember.Global
        public static CssProperty Create(string name, CssUnit unit, double firstValue, params double[] additionalValues) {
            // NOTE: It's easier to implement params in terms of the non-params version than the other way around.
            return new CssProperty(name, unitValues: EnumerableUtility.Prepend(additionalValues.Select(x => new CssUnitValue(x, unit)), new CssUnitValue(firstValue, unit)));
        }

        /// <summary>
        /// The sequence must not contain null elements. The constructor checks this and throws
        /// ArgumentException.
        /// </summary>
        public static CssProperty Create(string name, [NotNull] System.Collections.Generic.IEnumerable<CssUnitValue> unitValues) => new CssProperty(name, unitValues: unitValues);

        /// <summary>
        /// At most one value form is expected to be set. Nothing enforces this, so when several are
        /// set, Render's precedence decides which one is written.
        /// </summary>
        private CssProperty([NotNull] string name, string stringValue = null, Color32? colorValue = null, [CanBeNull] System.Collections.Generic.IEnumerable<CssUnitValue> unitValues = null) {
            if (name == null) { throw new ArgumentNullException("name"); }
            m_name = name;
            m_stringValue = stringValue;
            m_colorValue = colorValue;
            // A null sequence becomes an empty collection, so UnitValues is never null and Count
            // can be checked safely.
            m_unitValues = EnumerableUtility.ToReadOnlyCollection(EnumerableUtility.EmptyIfNull(unitValues));
            // This runs after the collection is built, so a lazy input sequence is enumerated only
            // once.
            if (m_unitValues.Any(x => x == null)) { throw new ArgumentException("unitValues must not have any null values"); }
        }

        [NotNull]
        public string Name { get { return m_name; } }

        [CanBeNull]
        public string StringValue { get { return m_stringValue; } }

        [CanBeNull]
        public Color32? ColorValue { get { return m_colorValue; } }

        [NotNull]
        public ReadOnlyCollection<CssUnitValue> UnitValues { get { return m_unitValues; } }

        /// <summary>
        /// Throws InvalidOperationException when no value form is set, including an empty unit list
        /// with no text or color.
        /// </summary>
        public string Render() {
            string renderedValue;
            if (StringValue != null) {
                renderedValue = StringValue;
            } else if (ColorValue != null) {
                // Only R, G and B are written as two uppercase hex digits each. For example,
                // 255,128,0 gives "#FF8000".
                renderedValue = StringUtility.FormatInvariant("#{0:X2}{1:X2}{2:X2}", ColorValue.Value.R, ColorValue.Value.G, ColorValue.Value.B);
            } else if (UnitValues.Count != 0) {
                // Identical values collapse to one. Four 2pt values give "2pt", while 2pt and 4pt
                // give "2pt 4pt". Distinct relies on CssUnitValue's Equals and GetHashCode.
                renderedValue = UnitValues.Distinct().Count() == 1 ? UnitValues[0].Render() : StringUtility.Join(UnitValues.Select(x => x.Render()), " ");
            } else {
                throw new InvalidOperationException(StringUtility.FormatInvariant("Cannot render property: {0}", ToString()));
            }
            return StringUtility.FormatInvariant("{0}:{1}", Name, renderedValue);
        }

        /// <summary>
        /// Unit values must match in the same order, so "1px 2px" does not equal "2px 1px".
        /// </summary>
        public bool Equals(CssProperty other) {
            return other != null &&
                Name == other.Name &&
                StringValue == other.StringValue &&
                ColorValue == other.ColorValue &&
                UnitValues.SequenceEqual(other.UnitValues);
        }

        public override bool Equals(object obj) { return Equals(obj as CssProperty); }

        // ReSharper disable NonReadonlyMemberInGetHashCode
        public override int GetHashCode() {
            // Unit value hashes are folded in sequence order, matching the ordered comparison in
            // Equals.
            return HashCodeUtility.CombineHashCodes(
                ObjectUtility.GetHashCode(Name),
                ObjectUtility.GetHashCode(StringValue),
                ObjectUtility.GetHashCode(ColorValue),
                ObjectUtility.GetHashCode(UnitValues.Aggregate(0, (x, y) => HashCodeUtility.CombineHashCodes(x, y.GetHashCode()))));
        }
        // ReSharper restore NonReadonlyMemberInGetHashCode

        public override string ToString() {
            return StringUtility.FormatInvariant("CssProperty{{Name={0}, StringValue={1}, ColorValue={2}, UnitValues={3}}}",
                Name,
                StringValue,
                ColorValue,
                StringUtility.Join(UnitValues.ToStrings(), ";"));
        }

        private readonly string m_name;
        private readonly string m_stringValue;
        private readonly Color32? m_colorValue;
        private readonly ReadOnlyCollection<CssUnitValue> m_unitValues;

        public static bool operator==(CssProperty left, CssProperty right) { return ObjectImpl.OperatorEquality(left, right); }
        public static bool operator!=(CssProperty left, CssProperty right) { return ObjectImpl.OperatorInequality(left, right); }
    }
}
