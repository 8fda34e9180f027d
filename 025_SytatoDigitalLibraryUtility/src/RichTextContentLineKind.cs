/*
 * Identifies a kind of rich-text content line by a sub-kind plus an optional language or data
 * type, with value equality, an ordering and XML persistence. Every instance comes from the Create
 * overloads, Load or the None field, and all of them go through the private constructor. Save
 * writes the same SubKind, Language and DataTypeName attributes that Load reads. The ordering
 * compares sub-kinds first, so sorting keeps each sub-kind's kinds together.
 */
using System;
using System.Xml;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility {
    [ObjectiveCVisible]
    public sealed class RichTextContentLineKind : IEquatable<RichTextContentLineKind>, IComparable<RichTextContentLineKind>, IComparable {
        public static RichTextContentLineKind Create(RichTextContentLineSubKind subKind) {
            return new RichTextContentLineKind(subKind, null, null);
        }

        public static RichTextContentLineKind Create(RichTextContentLineSubKind subKind, LanguageName language) {
            return new RichTextContentLineKind(subKind, language, null);
        }

        public static RichTextContentLineKind Create(RichTextContentLineSubKind subKind, DataType dataType) {
            return new RichTextContentLineKind(subKind, null, dataType);
        }

        /// <summary>
        /// Reads attributes of the element the reader is on. An absent Language or DataTypeName
        /// attribute leaves that value null, and the data type is looked up by name in the shared
        /// DataTypeManager registry.
        /// </summary>
        public static RichTextContentLineKind Load(XmlReader reader) {
            string languageString = reader.GetAttribute("Language");
            string dataTypeName = reader.GetAttribute("DataTypeName");

            return
                new RichTextContentLineKind(
                    EnumUtility.Parse<RichTextContentLineSubKind>(reader.GetAttribute("SubKind")),
                    languageString == null ? (LanguageName?)null : new LanguageName(languageString),
                    dataTypeName == null ? null : DataTypeManager.Instance.DataTypes[dataTypeName]);
        }


        public RichTextContentLineSubKind SubKind {
            get { return m_subKind; }
        }

        public LanguageName? Language {
            get { return m_languageName; }
        }

        public DataType DataType {
            get { return m_dataType; }
        }

        /// <summary>
        /// The optional attributes are written only when set, which matches the null checks in
        /// Load.
        /// </summary>
        public void Save(XmlWriter writer) {
            using (XmlWriterUtility.WriteScopedElement(writer, XmlName, "SubKind", m_subKind.ToString())) {
                if (m_languageName != null)
                    XmlWriterUtility.WriteAttribute(writer, "Language", m_languageName.Value.FullName);
                if (m_dataType != null)
                    XmlWriterUtility.WriteAttribute(writer, "DataTypeName", m_dataType.Name);
            }
        }

        /// <summary>
        /// Hashes the same three values that Equals compares.
        /// </summary>
        public override int GetHashCode() {
            return
                HashCodeUtility.CombineHashCodes(
                    SubKind.GetHashCode(),
                    ObjectUtility.GetHashCode(Language),
                    ObjectUtility.GetHashCode(DataType));
        }

        /// <summary>
        /// Language uses lifted nullable equality, so two null languages match and a null never
        /// matches a set one. DataType is compared by reference.
        /// </summary>
        public bool Equals(RichTextContentLineKind other) {
            return
                other != null &&
                m_subKind == other.m_subKind &&
                m_languageName == other.m_languageName &&
                (object) m_dataType == (object) other.m_dataType;
        }

        public override bool Equals(object obj) {
            return obj is RichTextContentLineKind && Equals((RichTextContentLineKind) obj);
        }

        /// <summary>
        /// Within one sub-kind, a kind with neither value must be compared only with another such
        /// kind, which Verify checks, and the result is 0. Otherwise two languages use
        /// LanguageName's order and two data types compare ordinally by name. When one kind has a
        /// language and the other only a data type, the one with the language sorts after: this
        /// with a data type against other with a language falls through to -1.
        /// </summary>
        public int CompareTo(RichTextContentLineKind other) {
            if (m_subKind != other.m_subKind)
                return m_subKind.CompareTo(other.m_subKind);

            if (m_languageName == null && m_dataType == null) {
                Verify.IsTrue(other.m_languageName == null && other.m_dataType == null);
                return 0;
            }

            if (m_languageName != null && other.m_languageName != null)
                return m_languageName.Value.CompareTo(other.m_languageName.Value);
            else if (m_dataType != null && other.m_dataType != null)
                return string.CompareOrdinal(m_dataType.Name, other.m_dataType.Name);
            else if (m_languageName != null)
                return 1;
            else
                return -1;
        }

        public int CompareTo(object obj) {
            return ComparableImpl.CompareToObject(this, obj);
        }

        public static bool operator ==(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ObjectImpl.OperatorInequality(left, right);
        }

        public static bool operator <(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        public static bool operator >(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        public static bool operator <=(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static bool operator >=(RichTextContentLineKind left, RichTextContentLineKind right) {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }


        /// <summary>
        /// Stores the values without validation, so any combination read by Load is accepted.
        /// </summary>
        private RichTextContentLineKind(RichTextContentLineSubKind subKind, LanguageName? languageName, DataType dataType) {
            m_subKind = subKind;
            m_languageName = languageName;
            m_dataType = dataType;
        }


        /// <summary>
        /// Because Equals is value-based, any kind created from the None sub-kind alone equals this
        /// instance.
        /// </summary>
        public static readonly RichTextContentLineKind None = Create(RichTextContentLineSubKind.None);


        /// <summary>
        /// Element name used by Save; Load never checks it.
        /// </summary>
        public static readonly string XmlName = "RichTextContentLineKind";


        private readonly RichTextContentLineSubKind m_subKind;
        /// <summary>
        /// Each Create overload sets at most one of this and m_dataType, but Load sets both when
        /// both attributes are present.
        /// </summary>
        private readonly LanguageName? m_languageName;
        private readonly DataType m_dataType;
    }
}
