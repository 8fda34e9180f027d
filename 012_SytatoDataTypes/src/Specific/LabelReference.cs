/*
 * Holds one label value: its LabelDataType, a normalized class name and a read-only list of
 * properties ordered by name. Its data form is the URL-encoded class name, then '|' and the
 * properties' encoded `name=value` pairs joined by '|'. ToData writes this form, and
 * TryCreateFromData with LoadProperties reads it back, merging adjacent pairs that share a name
 * into one typed property. Equality, hashing, ordering, sort keys and the saved string and bytes
 * all come from that form, so references that write the same data compare equal.
 */
namespace Sytato.DataTypes.Specific
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Text;
    using Sytato.Utility;

    [Serializable]
    public sealed class LabelReference : DataTypeReference, IEquatable<LabelReference>, IComparable<LabelReference>
    {
        private readonly LabelDataType m_dt;
        private readonly String m_className;
        private readonly ReadOnlyCollection<LabelProperty> m_properties;

        /// <summary>
        /// Encodes the characters the data form relies on: '=' and '|' as separators, '%' as the
        /// escape, and spaces and control characters, which TryCreateFromData rejects in a raw
        /// class name.
        /// </summary>
        private static readonly UrlEncodingSettings s_encodeSettings = new UrlEncodingSettings()
        {
            ShouldEncodeChar =
            ch =>
                ch == '=' ||
                (ch < 0x0020) ||
                ch == ' ' ||
                ch == '%' ||
                ch == '|',
        };

        public LabelDataType DataType
        {
            get
            {
                return m_dt;
            }
        }

        public String ClassName
        {
            get
            {
                return m_className;
            }
        }

        public ReadOnlyCollection<LabelProperty> Properties
        {
            get
            {
                return m_properties;
            }
        }

        /// <summary>
        /// A label is a single point, never a range; SplitRange returns it as both ends.
        /// </summary>
        public override Boolean IsRange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Used for data-form input: the class name is URL-decoded before NormalizeString, and
        /// LoadProperties throws FormatException on malformed property text.
        /// </summary>
        internal LabelReference(LabelDataType dt, String className, String properties)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }

            m_dt = dt;
            m_className = UrlEncoding.Decode(className).NormalizeString();
            m_properties = LoadProperties(properties);
        }

        /// <summary>
        /// A reference of the class with the properties given; null properties are left out and the rest ordered by
        /// name, as LoadProperties orders those it reads.
        /// </summary>
        internal LabelReference(LabelDataType dt, String className, IEnumerable<LabelProperty> properties)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }

            m_dt = dt;
            // This path takes an already decoded name, so no URL decoding is done.
            m_className = className.NormalizeString();
            m_properties = properties.Where(property => property != null).OrderBy(x => x.Name).ToReadOnlyCollection();
        }

        /// <summary>
        /// Because s_encodeSettings encodes '|', TryCreateFromData can split the class name off at
        /// the first '|'; with no properties, no '|' is written.
        /// </summary>
        internal String ToData()
        {
            String strClassName = UrlEncoding.Encode(m_className, s_encodeSettings);
            StringBuilder sb = new StringBuilder(strClassName);

            String strProperties = this.SerializePropertiesToString();

            if (strProperties.Length > 0)
            {
                sb.Append("|");
                sb.Append(strProperties);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Used for stored data, so bad input throws FormatException instead of returning null as
        /// parsing does.
        /// </summary>
        internal static LabelReference FromData(LabelDataType dt, String data)
        {
            if (!TryCreateFromData(dt, data, out LabelReference result))
            {
                throw new FormatException("Could not create LabelReference from: " + data);
            }

            return result;
        }

        /// <summary>
        /// Gets the specified property if one exists with that name.
        /// </summary>
        /// <param name="name">The name of the property to search for.</param>
        /// <returns>The property or null if none has that name.</returns>
        public LabelProperty GetProperty(String name)
        {
            return m_properties.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Gets the specified property if one exists that has the specified name and type.
        /// </summary>
        /// <typeparam name="TProperty">The strongly typed property.</typeparam>
        /// <param name="name">The name of the property.</param>
        /// <returns>The property or null if none has the matching name and type.</returns>
        public TProperty GetProperty<TProperty>(String name)
            where TProperty : LabelProperty
        {
            return m_properties.OfType<TProperty>().FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Equal only when both share one data type instance and write identical data; both
        /// constructors sort properties by name, so property order cannot differ.
        /// </summary>
        public Boolean Equals(LabelReference other)
        {
            if (other == null || this.DataType != other.DataType)
            {
                return false;
            }

            return this.ToData() == other.ToData();
        }

        public override Boolean Equals(DataTypeReference other)
        {
            return this.Equals(other as LabelReference);
        }

        public override Boolean Equals(Object obj)
        {
            return this.Equals(obj as LabelReference);
        }

        /// <summary>
        /// The saved string is the type name plus ToData, so references equal under Equals hash
        /// alike.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return this.SaveToString().GetPersistentHashCode();
        }

        /// <summary>
        /// Null sorts before any label, and a label of another data type throws. Otherwise the
        /// saved strings are compared by code point; both start with the same type name, so the
        /// order is that of their ToData strings.
        /// </summary>
        public int CompareTo(LabelReference other)
        {
            if (other == null)
            {
                return 1;
            }

            if (this.DataType != other.DataType)
            {
                throw new WrongDataTypeException(null, "other");
            }

            if (this.Equals(other))
            {
                return 0;
            }

            return this.SaveToString().CompareByCodePoint(other.SaveToString());
        }

        public override int CompareTo(DataTypeReference other)
        {
            return this.CompareTo(DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }

        /// <summary>
        /// A non-label reference becomes null here and so compares as 1.
        /// </summary>
        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            return new RangeCompare(CompareTo(other as LabelReference));
        }

        /// <summary>
        /// Splits each pair at its first '=' and URL-decodes both halves; a pair with no '=' throws
        /// FormatException. Only adjacent pairs with one name merge, and identical values collapse
        /// in the set, so `size=a|size=b|color=c` gives a size property with two values and a color
        /// property with one.
        /// </summary>
        private static ReadOnlyCollection<LabelProperty> LoadProperties(String properties)
        {
            List<KeyValuePair<String, String>> pairs = new List<KeyValuePair<String, String>>();

            if (!properties.IsNullOrEmpty())
            {
                String[] strPairs = properties.Split('|');

                foreach (String strPair in strPairs)
                {
                    Int32 equalIndex = strPair.IndexOf('=');

                    if (equalIndex < 0)
                    {
                        throw new FormatException("Missing '=' in property string: " + strPair);
                    }

                    string strName = UrlEncoding.Decode(strPair.Substring(0, equalIndex)).NormalizeString();
                    string strValue = UrlEncoding.Decode(strPair.Substring(equalIndex + 1));

                    pairs.Add(new KeyValuePair<string, string>(strName, strValue));
                }
            }

            HashSet<LabelProperty> properties2 = new HashSet<LabelProperty>();
            // With an empty name and a null set to start, the first name change builds nothing,
            // because CreateProperty returns null for a null set.
            String propertyName = "";
            HashSet<Object> valueSet = null;

            foreach (KeyValuePair<String, String> pair in pairs)
            {
                String name = pair.Key;
                String strValue = pair.Value;

                Object refValue = LabelProperty.LoadValue(strValue);

                // A new name closes the set gathered so far; valueSet is cleared only after a
                // property is built, so the next pair starts a fresh set.
                if (name != propertyName)
                {
                    // available diff prop name.
                    LabelProperty prop = CreateProperty(propertyName, valueSet);

                    if (prop != null)
                    {
                        properties2.Add(prop);
                        valueSet = null;
                    }
                }

                if (valueSet == null)
                {
                    valueSet = new HashSet<Object>();
                    propertyName = name;
                }

                Object found = valueSet.FirstOrDefault(e => e != null);

                // Values of one property must share a runtime type, except that references of
                // different data types may mix; any other mix throws FormatException.
                if (found != null && refValue.GetType() != found.GetType())
                {
                    if (!(found is DataTypeReference) || !(refValue is DataTypeReference))
                    {
                        throw new FormatException("Elements are not of same type for property: " + name);
                    }
                }

                valueSet.Add(refValue);
            }

            {
                // add last property.
                LabelProperty prop = CreateProperty(propertyName, valueSet);

                if (prop != null)
                {
                    properties2.Add(prop);
                }
            }

            // Sorting by name makes property order, and with it ToData, independent of the order
            // in the input.
            return properties2.OrderBy(x => x.Name).ToReadOnlyCollection();
        }

        /// <summary>
        /// Inverse of LoadProperties: every serialized pair of every property, with both halves
        /// encoded, joined by '|'.
        /// </summary>
        private String SerializePropertiesToString() 
        {
            String strProperties = m_properties.SelectMany(property => property.GetDataForSerialization())
                .Select(pair => UrlEncoding.Encode(pair.Key, s_encodeSettings) + "=" + UrlEncoding.Encode(pair.Value, s_encodeSettings)).Join("|");

            return strProperties;
        }

        /// <summary>
        /// The property class follows the type of the set's first element: Boolean, Double, String
        /// or DataTypeReference. Any other type throws, and a null or empty set gives null.
        /// LoadProperties has already checked that the other values match that type.
        /// </summary>
        public static LabelProperty CreateProperty(String name, HashSet<Object> valueSet)
        {
            if (valueSet.IsNullOrEmpty())
            {
                return null;
            }

            LabelProperty property;

            Object firstValue = valueSet.First();

            if (firstValue is Boolean)
            {
                property = new LabelBooleanProperty(name, valueSet.Cast<Boolean>());
            }
            else if (firstValue is Double)
            {
                property = new LabelNumberProperty(name, valueSet.Cast<Double>());
            }
            else if (firstValue is String)
            {
                property = new LabelStringProperty(name, valueSet.Cast<String>());
            }
            else if (firstValue is DataTypeReference)
            {
                property = new LabelReferenceProperty(name, valueSet.Cast<DataTypeReference>());
            }
            else
            {
                throw new FormatException("Unknown type for property: " + name);
            }

            return property;
        }

        /// <summary>
        /// Splits at the first '|'. The raw name may not hold braces, ':', '=', ';', spaces or
        /// control characters, and the decoded name may not hold braces, ':' or ';'; such data
        /// returns false. '=' may appear after decoding because ToData encodes it.
        /// </summary>
        private static Boolean TryCreateFromData(LabelDataType dt, String data, out LabelReference reference)
        {
            String strClassName = data;
            String strProperties = null;

            // break off the properties after the first '|'
            int nCutoff = data.IndexOf('|');

            if (nCutoff >= 0)
            {
                strClassName = strClassName.Remove(nCutoff);
                strProperties = data.Substring(nCutoff + 1);
            }

            // Make sure no invalid chars.
            Boolean blnInvalidChars = strClassName.Any(ch => ch == '{' || ch == '}' || ch == ':' || ch == '=' || ch == ';' || ch <= ' ')
                || UrlEncoding.Decode(strClassName).Any(ch => ch == '{' || ch == '}' || ch == ':' || ch == ';');

            reference = blnInvalidChars ? null : new LabelReference(dt, strClassName, strProperties);

            return reference != null;
        }

        /// <summary>
        /// The data type is looked up by the name GetObjectData stored and must resolve to a
        /// LabelDataType. The class name is used as stored, without URL decoding, because
        /// GetObjectData writes the decoded name.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private LabelReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as LabelDataType;
            Verify.IsNotNull(m_dt);
            m_className = info.GetString("classname");
            m_properties = LoadProperties(info.GetString("properties"));
        }

        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue("dt", this.m_dt.Name);
            info.AddValue("classname", this.m_className);
            // Properties are saved in data form so the constructor above can read them back with
            // LoadProperties.
            info.AddValue("properties", this.SerializePropertiesToString());
        }

        #region Operators

        public static Boolean operator ==(LabelReference left, LabelReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static Boolean operator !=(LabelReference left, LabelReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        public static Boolean operator <(LabelReference left, LabelReference right)
        {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        public static Boolean operator >(LabelReference left, LabelReference right)
        {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        public static Boolean operator <=(LabelReference left, LabelReference right)
        {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static Boolean operator >=(LabelReference left, LabelReference right)
        {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

        #endregion
        #region Internal Serialzation Implementation

        /// <summary>
        /// Built by JoinBytes from two ZeroByte markers and the UTF-8 bytes of ToData; UTF-8 byte
        /// order matches code point order.
        /// </summary>
        public override GetBytesResult GetSortKey(Byte[] aby, Int32 nOffset)
        {
            String strData = ToData();

            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                null,
                DataTypeAlgorithms.ZeroByte,
                DataTypeAlgorithms.ZeroByte,
                GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(strData))
                );
        }

        /// <summary>
        /// A label covers a single point, so its start key is its sort key.
        /// </summary>
        public override GetBytesResult GetStartSortKey(Byte[] aby, Int32 nOffset)
        {
            return this.GetSortKey(aby, nOffset);
        }

        public override GetBytesResult GetPastEndSortKey(Byte[] aby, Int32 nOffset)
        {
            // Differs from GetSortKey only in the second marker, OneByte instead of ZeroByte,
            // which keeps a label's past-end key distinct from its start key.
            String strData = ToData();

            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                null,
                DataTypeAlgorithms.ZeroByte,
                DataTypeAlgorithms.OneByte,
                GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(strData))
                );
        }

        /// <summary>
        /// GetHashCode and CompareTo both use this string.
        /// </summary>
        public override String SaveToString()
        {
            return this.DataType.Name + "." + ToData();
        }

        /// <summary>
        /// LabelDataType.LoadReferenceFromBytes reads this length-prefixed string back.
        /// </summary>
        public override GetBytesResult SaveToBytes(Byte[] aby, Int32 nOffset)
        {
            String strData = ToData();

            return GetBytesUtility.GetLengthPrefixedBytesForString(
                strData,
                aby,
                nOffset
                );
        }

        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
        }

        protected override DataType DataTypeCore
        {
            get
            {
                return this.DataType;
            }
        }

        public override Int32 ComparePastEndTo(DataTypeReference other)
        {
            return this.ComparePastEndTo(other as LabelReference);
        }

        /// <summary>
        /// A label's past-end point lies just after it: against a different label it orders as
        /// CompareTo does, and against the same label it gives 1.
        /// </summary>
        public Int32 ComparePastEndTo(LabelReference other)
        {
            Int32 nCompare = this.CompareTo(other);

            if (nCompare != 0)
            {
                return nCompare;
            }

            return 1;
        }

        public override Int32 ComparePastEndToPastEnd(DataTypeReference other)
        {
            return this.ComparePastEndToPastEnd(other as LabelReference);
        }

        public Int32 ComparePastEndToPastEnd(LabelReference other)
        {
            // Past-end points order like the labels themselves.
            return this.CompareTo(other);
        }

        #endregion
    }
}
