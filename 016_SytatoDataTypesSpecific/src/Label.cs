/*
 * Stores label references: a class name plus named, typed property values, with a text form shaped
 * like "class|key=value|key=value" where each part is URL-encoded. Reading that text,
 * TryCreateFromData splits off the class name, LoadProperties decodes the pairs and groups runs of
 * the same key into value sets, CreateProperty picks a property subclass from the value type, and
 * OrderProperties sorts the properties by name. Writing reverses the path through ToData and each
 * property's GetDataForSerialization. Properties can be kept as the raw string and parsed on the
 * first read of Properties. Equality, hashing, ordering and sort keys are all computed from the
 * serialized form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Sytato.DataTypes.Core;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific {
    /// <summary>
    /// Represents a named property of a label reference.
    /// </summary>
    public abstract class LabelProperty {
        /// <summary>
        /// Returns an enumerable of key-value string pairs for  serialization.
        /// </summary>
        /// <remarks>
        /// This has to result in an enumerable rather than just a string value
        /// because some property types have multiple values.
        /// </remarks>
        public abstract IEnumerable<KeyValuePair<string, string>> GetDataForSerialization();

        /// <summary>
        /// Returns a rendered string of the property values.
        /// </summary>
        public abstract string GetRenderedForm(Culture culture);

        /// <summary>
        /// Returns the property name.
        /// </summary>
        public string Name { get; }

        #region member variables

        /// <summary>
        /// Indicates that the property is an indexing property.
        /// </summary>
        /// <remarks>
        /// Set when the name of the property starts with the character exclamation point ('!').
        /// </remarks>
        private readonly bool m_isIndexProperty;

        #endregion

        #region constructors

        /// <summary>
        /// A name whose first character is '!' marks an index property; an empty name leaves the
        /// flag false, and a null name throws on the Length check.
        /// </summary>
        protected LabelProperty(string name) {
            Name = name;
            if (Name.Length > 0 && Name[0] == '!')
                m_isIndexProperty = true;
        }

        #endregion
        #region interface

        /// <summary>
        /// The SaveValue overloads produce the tokens that LoadValue reads back: "t"/"f" for
        /// booleans, "R"-formatted invariant doubles, "#" before a saved reference and "$" before a
        /// string. An empty string saves as an empty token, which LoadValue returns as null, so it
        /// comes back as no value.
        /// </summary>
        protected static string SaveValue(bool value) { return value ? "t" : "f"; }

        /// <summary>
        /// The "R" format with the invariant culture lets the double round-trip exactly, so 0.1 is
        /// written as "0.1" regardless of the current culture.
        /// </summary>
        protected static string SaveValue(double value) { return value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

        protected static string SaveValue(DataTypeReference value) { return "#" + value.SaveToString(); }

        protected static string SaveValue(string value) { return (value != "") ? "$" + value : ""; }

        protected static string RenderValue(bool value) {
            return !value ? "false" : "true";
        }

        protected static string RenderValue(double value) { return value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>
        /// The output is the alias, a colon and the standard rendering, with backticks doubled and
        /// the whole wrapped in backticks; for a rendering "A:r`s" the result is "`A:r``s`", which
        /// the backtick branch of ParseValue reverses.
        /// </summary>
        protected static string RenderValue(DataTypeReference value, Culture culture)
        {
            DataTypeFormatInfo info = value.DataType.GetFormatInfo(culture);
            string reference = info.PrimaryAlias + ":" + info.RenderReference(value, DataTypeRenderStyle.Standard);
            reference = reference.Replace("`", "``");
            return "`" + reference + "`";
        }
        

        /// <summary>
        /// Quotes are escaped by doubling, so He said "hi" becomes "He said ""hi""", which the
        /// double-quote branch of ParseValue undoes.
        /// </summary>
        protected static string RenderValue(string value) {
            // for the moment we are rendering is using a very simple convention... doubled quotes for escape characters with quotes
            value = value.Replace("\"", "\"\"");
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Parse a string to determine its likely type and create an appropriate value.
        /// </summary>
        /// <param name="value">The string to parse.</param>
        /// <returns>An object of the appropriate type: string or double or bool or DataTypeReference or null.</returns>
        protected static object ParseValue(string value, Culture culture)
        {
            // The literal null yields an empty string, which ParseAndSaveValue then saves as an
            // empty token.
            if (value == "null")
            {
                return "";
            }
            // Length > 1 makes the opening and closing quote two different characters, so a lone
            // quote character skips these branches and ends up as null.
            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                return value;
            }
            else if (value.Length > 1 && value[0] == '\'' && value[value.Length - 1] == '\'')
            {
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
                return value;
            }
            else if (value.Length > 1 && value[0] == '`' && value[value.Length - 1] == '`')
            {
                value = value.Substring(1, value.Length - 2).Replace("``", "`");
                // Backtick text is unescaped and then resolved as a reference or rendered
                // attribute; whatever that returns is passed back to the caller.
                return DataTypeUtility.TryLoadReferenceOrRenderedAttribute(value, culture);
            }
            double dValue;
            // Numbers are parsed with the invariant culture and float style. Infinite results are
            // rejected and fall through to the boolean checks.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue) && !double.IsInfinity(dValue))
            {
                return dValue;
            }
            else if (value.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else if (value.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return null;
        }

        /// <summary>
        /// The first character of the stored token selects the type. An empty token gives null,
        /// which LoadProperties treats as no value. The '$' test comes first, so "$5" is the string
        /// "5" and not a number.
        /// </summary>
        internal static object LoadValue(string value) {
            if (value.Length == 0)
                return null;
            if (value[0] == '$')
                return value.Substring(1);
            if (value[0] == '#') {
                DataTypeReference reference = DataTypeUtility.TryLoadReference(value.Substring(1));
                // An undecodable '#' token throws, which keeps a broken reference from loading
                // silently as null.
                if (reference == null)
                    throw new FormatException("Failed to load reference from property: " + value);
                return reference;
            }

            double dValue;

            // The number test comes before the "t"/"f" checks and before the final throw, so any
            // other bare word, such as an unprefixed string, is rejected with FormatException.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue) && !double.IsInfinity(dValue))
                return dValue;
            if (value == "t") return true;
            if (value == "f") return false;

            throw new FormatException("Unknown property value type: " + value);
        }

        /// <summary>
        /// Converts user-entered text into a stored token: "TRUE" becomes "t", "2.5" stays "2.5",
        /// and a quoted "a""b" becomes "$a\"b". Input that ParseValue does not recognise returns
        /// null.
        /// </summary>
        internal static string ParseAndSaveValue(string value, Culture culture) {
            object val = ParseValue(value, culture);
            if (val is string)
                return SaveValue((string)val);
            if (val is double)
                return SaveValue((double)val);
            if (val is bool)
                return SaveValue((bool)val);
            if (val is DataTypeReference)
                return SaveValue((DataTypeReference)val);

            return null;
        }

        #endregion
    }

    /// <summary>
    /// Keeps a property's values as an ordered read-only collection, and subclasses supply how each
    /// single value is rendered and serialized. The collection order sets the output order for both
    /// forms.
    /// </summary>
    public abstract class LabelProperty<T> : LabelProperty {

        #region Member Variables

        private readonly ReadOnlyCollection<T> m_value;

        #endregion

        #region Constructors

        protected LabelProperty(string name, ReadOnlyCollection<T> value) : base(name) {
            m_value = value;
        }

        #endregion

        #region Properties/Methods

        protected abstract string GetRenderedValue(T value, Culture culture);

        protected abstract string GetSerializedValue(T value);

        public override string GetRenderedForm(Culture culture)
        {
            // The rendered form joins the values with ", ", for example two strings x and y render
            // as "x", "y".
            return m_value.Select(x =>
            {
                return GetRenderedValue(x, culture);
            }).Join(", ");
        }

        public override IEnumerable<KeyValuePair<string, string>> GetDataForSerialization()
        {
            // Each value becomes its own pair under the same Name, and LoadProperties later groups
            // these consecutive pairs back into one property. The Select is lazy, so each
            // enumeration computes the values again.
            return m_value.Select(value => new KeyValuePair<string, string>(Name, GetSerializedValue(value)));
        }

        #endregion
    }

	/// <summary>
	/// Value of a label data type, made of a normalized class name and a name-ordered list of
	/// properties. It is never a range, so both of its range ends are itself.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class LabelReference : DataTypeReference, IEquatable<LabelReference>, IComparable<LabelReference> {

		#region Member Variables

		private readonly string m_className;
		/// <summary>
		/// Holds either the raw property string from delayed loading or the parsed
		/// ReadOnlyCollection; the Properties getter replaces the first with the second on its
		/// first read.
		/// </summary>
		private object m_propertiesObject;

        #endregion

        #region Creation

        /// <summary>
        /// A null or empty value set gives a LabelNullProperty when the name is non-empty, and null
        /// when it is not; the null case happens at the start of LoadProperties, when the current
        /// key is "" and no set exists yet. Otherwise the type of the first element picks the
        /// subclass, and LoadProperties makes sure the elements share a type, except that
        /// references of different kinds may mix.
        /// </summary>
        public static LabelProperty CreateProperty(string name, HashSet<object> valueSet) {
			if (valueSet.IsNullOrEmpty()) {
				if (!name.IsNullOrEmpty())
					return new LabelNullProperty(name);

				return null;
			}
			else {
				LabelProperty result;
				object value = valueSet.First();
				if (value is bool)
					result = new LabelBooleanProperty(name, valueSet);
				else if (value is double)
					result = new LabelNumberProperty(name, valueSet);
				else if (value is string)
					result = new LabelStringProperty(name, valueSet);
				else if (value is DataTypeReference)
					result = new LabelReferenceProperty(name, valueSet);
				else
					throw new FormatException("Unknown type for property: " + name);

				return result;
			}
		}

		public LabelDataType DataType { get { return LabelDataType.Instance; } }

		public string ClassName { get { return m_className; } }

        public ReadOnlyCollection<LabelProperty> Properties {
            get {
                // A string here means loading was delayed, so a property format error surfaces on
                // this first read rather than at construction.
                if (m_propertiesObject is string) {
                    var result = OrderProperties(LoadProperties((string)m_propertiesObject));
                    m_propertiesObject = result;
                    return result;
                }

                return (ReadOnlyCollection<LabelProperty>)m_propertiesObject;
            }
        }

		public override bool IsRange { get { return false; } }

		#endregion

		#region DataTypeReference implementation.
        /// <summary>
        /// Two labels are equal when their serialized data match, so the class name and every
        /// ordered property value have to agree; this forces delayed properties to load.
        /// </summary>
        public bool Equals(LabelReference other) {
            if (other == null) return false;

            return (ToData() == other.ToData());
        }
        public override bool Equals(DataTypeReference other) { return Equals(other as LabelReference); }
        public override bool Equals(object obj) { return Equals(obj as LabelReference); }
        /// <summary>
        /// The hash comes from SaveToString, which is the data type name plus ToData, so it stays
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode() { return StringUtility.GetPersistentHashCode(SaveToString()); }
        public int CompareTo(LabelReference other) {
            if (other == null) return 1;
            if (Equals(other)) return 0;

            // Unequal labels are ordered by code point over SaveToString; the data type name
            // prefix is the same for every label, so in effect this orders by ToData.
            return StringUtility.CompareByCodePoint(SaveToString(), other.SaveToString());
        }
        public override int CompareTo(DataTypeReference other) { return CompareTo(this.DataType.CastReference(other, "other")); }

        public override int CompareTo(object obj) { return this.CompareTo(obj as DataTypeReference); }

		/// <summary>
		/// A label is a single point, so the range comparison wraps the plain CompareTo; a value
		/// that is not a label becomes null and compares as 1.
		/// </summary>
		public override RangeCompare CompareToRange(DataTypeReference other) {
			return new RangeCompare(CompareTo(other as LabelReference));
		}

		/// <summary>
		/// The key is the UTF-8 bytes of ToData joined through JoinBytes; GetPastEndSortKey differs
		/// only in passing OneByte in place of the second ZeroByte.
		/// </summary>
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset) {
			string strText = ToData();
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte, GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(strText)));

		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset) {
			return GetSortKey(aby, nOffset);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset) {
			string strText = ToData();
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte, GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(strText)));


		}

		public override string SaveToString() { return this.DataType.Name + "." + this.ToData(); }

		/// <summary>
		/// The byte form is the length-prefixed ToData, without the data type name prefix that
		/// SaveToString adds.
		/// </summary>
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset) { return GetBytesUtility.GetLengthPrefixedBytesForString(ToData(), aby, nOffset); }

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd) {
			refStart = refEnd = this;
		}

		public override int ComparePastEndTo(DataTypeReference other) { return ComparePastEndTo(other as LabelReference); }
		/// <summary>
		/// The past-end point of this label follows an equal label, so equality returns 1; every
		/// other case matches CompareTo.
		/// </summary>
		public int ComparePastEndTo(LabelReference other) {
            int result = CompareTo(other);
            if (result != 0) return result;
            return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other) {
			return ComparePastEndToPastEnd(other as LabelReference);
		}
		public int ComparePastEndToPastEnd(LabelReference other) {
            return CompareTo(other);
		}

		public static bool operator ==(LabelReference left, LabelReference right) {
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(LabelReference left, LabelReference right) {
			return ObjectImpl.OperatorInequality(left, right);
		}

		#endregion

		#region DataTypeReference overrides

		protected override DataType DataTypeCore { get { return this.DataType; } }

		#endregion

		#region Internal

		/// <summary>
		/// Null or empty properties give an empty collection. When delay is true the raw string is
		/// kept unparsed; otherwise it is parsed and ordered now.
		/// </summary>
		internal LabelReference(string className, string properties, bool delay)
			: this(className) {
			if (string.IsNullOrEmpty(properties))
				m_propertiesObject = ListUtility.CreateReadOnlyCollection<LabelProperty>();
			else if (delay) {
				m_propertiesObject = properties;
			} else {
				m_propertiesObject = OrderProperties(LoadProperties(properties));
			}
		}

		/// <summary>
		/// Converts LabelReference to its data form.
		/// </summary>
		internal string ToData() {
			// The class name is encoded with the label encoding settings, and "|" plus the
			// properties is appended only when at least one property serializes, so a label
			// without properties is just its encoded class name.
			StringBuilder sb = new StringBuilder(UrlEncoding.Encode(m_className, LabelDataType.EncodingSettings));

			string propertyString = SerializePropertiesToString();
			if (propertyString.Length > 0) {
				sb.Append("|");
				sb.Append(propertyString);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Throws FormatException when the class portion fails the character check in
		/// TryCreateFromData. Property errors come from LoadProperties, now or on a later read when
		/// delayed.
		/// </summary>
		internal static LabelReference FromData(string data, bool delay) {
			LabelReference value;
			if (!TryCreateFromData(data, delay, out value))
				throw new FormatException("Could not create LabelReference from: " + data);

			return value;
		}

		#endregion

		#region Private

		private LabelReference(string className) {
			m_className = StringUtility.NormalizeString(className);
		}

		/// <summary>
		/// Pairs are split on '|' and '=' before URL-decoding, so encoded separators inside keys
		/// and values survive. Keys are normalized after decoding and values decoded; a pair
		/// without '=' throws. Consecutive pairs with the same key form one value set. A key that
		/// appears again after a different key starts a new property rather than joining the
		/// earlier one.
		/// </summary>
		private static IEnumerable<LabelProperty> LoadProperties(string properties) {
			List<KeyValuePair<string, string>> listKvpProps = new List<KeyValuePair<string, string>>();
			if (!StringUtility.IsNullOrEmpty(properties)) {
				foreach (string strProp in properties.Split('|')) {
					int eq = strProp.IndexOf('=');
					if (eq < 0)
						throw new FormatException("Missing '=' in property string: " + strProp);
					string strKey = StringUtility.NormalizeString(UrlEncoding.Decode(strProp.Substring(0, eq)));
					string strVal = UrlEncoding.Decode(strProp.Substring(eq + 1));
					listKvpProps.Add(new KeyValuePair<string, string>(strKey, strVal));
				}
			}
			HashSet<LabelProperty> mapProperties = new HashSet<LabelProperty>();
			string strCurKey = "";
			HashSet<object> setCurValues = null;
			foreach (KeyValuePair<string, string> kvpProp in listKvpProps) {
				string strKey = kvpProp.Key;
				object objValue = LabelProperty.LoadValue(kvpProp.Value);
				// A key change closes the previous group. On the first pair the current key is ""
				// with no set, so CreateProperty returns null and nothing is added.
				if (strKey != strCurKey) {
					LabelProperty prop = CreateProperty(strCurKey, setCurValues);
					if (prop != null) {
						mapProperties.Add(prop);
						setCurValues = null;
					}
				}
				if (setCurValues == null) {
					setCurValues = new HashSet<object>();
					strCurKey = strKey;
				}

				// A new value must have the same runtime type as the existing ones, except that
				// two references of different kinds are allowed; mixing, for example, a string and
				// a number throws.
				object objFirst = setCurValues.FirstOrDefault(e => e != null);
				if (objFirst != null && objValue != null && objValue.GetType() != objFirst.GetType()) {
					if (!(objFirst is DataTypeReference) || !(objValue is DataTypeReference))
						throw new FormatException("Elements are not of same type for property: " + strKey);
				}

				// Null values, from empty tokens, skip the type check and are never stored, so a
				// key with only empty tokens becomes a null property.
				if (objValue != null)
					setCurValues.Add(objValue);
			}
			LabelProperty lastProp = CreateProperty(strCurKey, setCurValues);
			if (lastProp != null) {
				mapProperties.Add(lastProp);
			}

			return mapProperties;
		}

        /// <summary>
        /// Ordinal ordering by name makes ToData, and so equality and hashing, independent of the
        /// order in which the properties were collected.
        /// </summary>
        private static ReadOnlyCollection<LabelProperty> OrderProperties(IEnumerable<LabelProperty> properties) {
            return properties.OrderBy(x => x.Name, StringComparer.Ordinal).ToReadOnlyCollection();
        }
		private string SerializePropertiesToString() {
			return Properties.SelectMany(property => property.GetDataForSerialization()).Select(pair => { 
				return UrlEncoding.Encode(pair.Key, LabelDataType.EncodingSettings) + "=" + UrlEncoding.Encode(pair.Value, LabelDataType.EncodingSettings); 
			}).Join("|");
		}

		/// <summary>
		/// The text is split at the first '|'. The still-encoded class part is rejected if it
		/// contains '=', '{', '}', ':', ';' or any character at or below space, so "a b|k=$v"
		/// fails; otherwise the class name is decoded.
		/// </summary>
		private static bool TryCreateFromData(string data, bool delay, out LabelReference reference) {
			string strClass = data;
			string properties = null;

			int pipe = data.IndexOf('|');
			if (pipe >= 0) {
				strClass = strClass.Remove(pipe);
				properties = data.Substring(pipe + 1);
			}

			bool isError = strClass.ToCharArray().Any(ch => ch == '=' || ch == '{' || ch == '}' || ch == ':' || ch == ';' || ch <= ' ');
			reference = isError ? null : new LabelReference(UrlEncoding.Decode(strClass), properties, delay);

			return reference != null;
		}

		#endregion
	}
}
