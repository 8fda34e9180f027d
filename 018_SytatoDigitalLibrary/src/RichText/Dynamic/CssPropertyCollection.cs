/*
 * Stores CSS declarations keyed by property name, so a name holds at most one property. Add throws
 * when the name is already present, while Set inserts or overwrites. The Get methods throw when a
 * lookup fails, and the TryGet methods return null instead. Render and enumeration both walk the
 * dictionary's values. RemoveInheritedProperties compares this collection with a parent collection
 * and drops declarations the element would inherit anyway.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText.Dynamic
{
    public class CssPropertyCollection : IEnumerable<CssProperty>
    {
        /// <summary>
        /// Property names treated as inheritable by the one-argument RemoveInheritedProperties. The
        /// set is static and is exposed through DefaultInheritablePropertyNames, so any change made
        /// to it applies to every collection that uses the default overload.
        /// </summary>
        private static readonly HashSet<string> s_defaultInheritablePropertyNames =
            new HashSet<string>
            {
                "azimuth",
                "border-collapse",
                "border-spacing",
                "caption-side",
                "color",
                "cursor",
                "direction",
                "elevation",
                "empty-cells",
                "font-family",
                "font-size",
                "font-style",
                "font-weight",
                "font",
                "letter-spacing",
                "line-height",
                "list-style-image",
                "list-style-position",
                "list-style-type",
                "list-style",
                "orphans",
                "pitch-range",
                "pitch",
                "quotes",
                "richness",
                "speak-header",
                "speak-numeral",
                "speak-punctuation",
                "speak",
                "speak-rate",
                "stress",
                "text-align",
                "text-indent",
                "text-transform",
                "visibility",
                "voice-family",
                "volume",
                "white-space",
                "widows",
                "word-spacing"
            };

        /// <summary>
        /// Keys use the default string comparer, which is ordinal and case-sensitive, so "Color"
        /// and "color" are separate entries.
        /// </summary>
        private readonly Dictionary<string, CssProperty> m_nameToProperty;

        public CssPropertyCollection(IEnumerable<CssProperty> properties = null)
        {
            // ToDictionary throws ArgumentException when two incoming properties share a Name.
            m_nameToProperty = properties.EmptyIfNull().ToDictionary(x => x.Name);
        }

        public static HashSet<string> DefaultInheritablePropertyNames
        {
            get { return s_defaultInheritablePropertyNames; }
        }

        public IEnumerator<CssProperty> GetEnumerator()
        {
            // Values come in dictionary order, which the code does not otherwise define; Render
            // uses the same order.
            return m_nameToProperty.Values.GetEnumerator();
        }

        public void Add(CssProperty item)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name; use Set to replace an
            // existing entry.
            m_nameToProperty.Add(item.Name, item);
        }

        public void Add(string name, string value)
        {
            Add(CssProperty.Create(name, value));
        }

        public void Add(string name, double value, CssUnit unit)
        {
            // Reorders the arguments to reach the params overload with no additional values, so
            // Add("width", 10, unit) becomes a one-value property.
            Add(name, unit, value);
        }

        public void Add(string name, CssUnit unit, double firstValue, params double[] additionalValues)
        {
            Add(CssProperty.Create(name, unit, firstValue, additionalValues));
        }

        public void Add(string name, Color32 value)
        {
            Add(CssProperty.Create(name, value));
        }

        public void Set(CssProperty item)
        {
            m_nameToProperty[item.Name] = item;
        }

        public void Set(string name, string value)
        {
            Set(CssProperty.Create(name, value));
        }

        public void Set(string name, double value, CssUnit unit)
        {
            Set(CssProperty.Create(name, unit, value));
        }

        public void Set(string name, CssUnit unit, double firstValue, params double[] additionalValues)
        {
            Set(CssProperty.Create(name, unit, firstValue, additionalValues));
        }

        public void Set(string name, Color32 value)
        {
            Set(CssProperty.Create(name, value));
        }

        public string GetStringValue(string name)
        {
            // Throws KeyNotFoundException when the name is absent, and the same holds for the
            // other Get methods.
            return m_nameToProperty[name].StringValue;
        }

        public Color32 GetColorValue(string name)
        {
            return m_nameToProperty[name].ColorValue.Value;
        }

        public CssUnitValue GetSingleUnitValue(string name)
        {
            // Single throws unless the property holds exactly one unit value.
            return m_nameToProperty[name].UnitValues.Single();
        }

        public ReadOnlyCollection<CssUnitValue> GetUnitValues(string name)
        {
            return m_nameToProperty[name].UnitValues;
        }

        public string TryGetStringValue(string name)
        {
            var property = m_nameToProperty.GetValueOrDefault(name);
            if (property != null)
                return property.StringValue;
            return null;
        }

        public Color32? TryGetColorValue(string name)
        {
            var property = m_nameToProperty.GetValueOrDefault(name);
            if (property != null && property.ColorValue != null)
                return property.ColorValue.Value;
            return null;
        }
        
        public CssUnitValue TryGetSingleUnitValue(string name)
        {
            var property = m_nameToProperty.GetValueOrDefault(name);
            if (property != null)
            {
                // A property with zero or several values yields null here, where
                // GetSingleUnitValue would throw.
                if (property.UnitValues.Count == 1)
                    return property.UnitValues[0];
                else
                    return null;
            }
            return null;
        }

        public ReadOnlyCollection<CssUnitValue> TryGetUnitValues(string name)
        {
            var property = m_nameToProperty.GetValueOrDefault(name);
            if (property != null)
                return property.UnitValues;
            return null;
        }

        public string Render()
        {
            // Property renderings are separated by single semicolons, with none after the last
            // one, so two entries give "first;second".
            return m_nameToProperty.Values.Select(x => x.Render()).Join(";");
        }

        public void RemoveInheritedProperties(CssPropertyCollection parentProperties)
        {
            RemoveInheritedProperties(parentProperties, s_defaultInheritablePropertyNames);
        }

        public void RemoveInheritedProperties(CssPropertyCollection parentProperties,
            ISet<string> inheritablePropertyNames)
        {
            // A property is removed only when the parent has a property of the same name that
            // compares equal under == and the name is in the given set. The names are gathered
            // into a separate collection first because removing entries while enumerating the
            // dictionary's Values would throw InvalidOperationException.
            var namesToRemove =
                m_nameToProperty.Values.Where(
                    x => (x == parentProperties.GetValueOrDefault(x.Name)) && inheritablePropertyNames.Contains(x.Name))
                    .Select(x => x.Name)
                    .ToReadOnlyCollection();

            foreach (var name in namesToRemove)
                Remove(name);
        }

        public void Clear()
        {
            m_nameToProperty.Clear();
        }

        public bool Contains(string name)
        {
            return m_nameToProperty.ContainsKey(name);
        }

        public int Count
        {
            get { return m_nameToProperty.Count; }
        }

        public bool Remove(string name)
        {
            return m_nameToProperty.Remove(name);
        }

        public CssProperty this[string name]
        {
            get { return m_nameToProperty[name]; }
            // The setter stores the property under the indexer's name and does not check that name
            // against the property's own Name.
            set { m_nameToProperty[name] = value; }
        }

        public ICollection<string> Names
        {
            // Returns the dictionary's live key collection, so it reflects later additions and
            // removals.
            get { return m_nameToProperty.Keys; }
        }
        
        public CssProperty GetValueOrDefault(string name)
        {
            return m_nameToProperty.GetValueOrDefault(name);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
