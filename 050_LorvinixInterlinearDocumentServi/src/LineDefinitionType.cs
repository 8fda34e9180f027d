/*
 * Tagged union describing what a line definition holds, chosen by Kind. A List carries a non-empty
 * list of strings, a DataType carries a non-empty name, a Text carries a LineDefinitionTextType,
 * and a Number carries nothing. Each factory validates its payload and passes null for the other
 * slots to the private constructor, so only the slot that matches Kind is set. Equivalence
 * compares the kind and all three slots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineDefinitionType
        :
            IHasEquivalence<LineDefinitionType>
    {
        /// <summary>
        /// Emptiness is checked on the converted collection, so an empty sequence is rejected:
        /// ["a", "b"] passes and [] throws. The elements themselves are not checked, so null or
        /// empty strings are accepted.
        /// </summary>
        public static LineDefinitionType CreateListLine(IEnumerable<string> list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            var listReadOnlyCollection = list.ToReadOnlyCollection();

            if (listReadOnlyCollection.Count == 0)
                throw new ArgumentException("list must not be an empty collection.", "list");

            return new LineDefinitionType(LineDefinitionTypeKind.List, listReadOnlyCollection, null, null);
        }

        /// <summary>
        /// The name must be non-null and non-empty; its content is not checked against any set of
        /// allowed names.
        /// </summary>
        public static LineDefinitionType CreateDataTypeLine(string dataType)
        {
            if (dataType == null)
                throw new System.ArgumentNullException("dataType");
            if (dataType.Length == 0)
                throw new System.ArgumentException("dataType must not be empty.", "dataType");

            return new LineDefinitionType(LineDefinitionTypeKind.DataType, null, dataType, null);
        }

        public static LineDefinitionType CreateTextLine(LineDefinitionTextType text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            return new LineDefinitionType(LineDefinitionTypeKind.Text, null, null, text);
        }

        /// <summary>
        /// Needs no payload, and each call builds a new instance with all three slots null.
        /// </summary>
        public static LineDefinitionType CreateNumberLine()
        {
            return new LineDefinitionType(LineDefinitionTypeKind.Number, null, null, null);
        }

        /// <summary>
        /// Compares the kind, the list through AreEqual, the data type name ordinally and the text
        /// settings through Equivalence.AreEquivalent.
        /// </summary>
        public bool IsEquivalentTo(LineDefinitionType other)
        {
            return
                other.Kind == this.Kind &&
                other.List.AreEqual(this.List) &&
                other.DataType == this.DataType &&
                Equivalence.AreEquivalent(other.Text, this.Text);
        }

        public LineDefinitionTypeKind Kind
        {
            get
            {
                return m_kind;
            }
        }

        public ReadOnlyCollection<string> List
        {
            get
            {
                return m_list;
            }
        }

        public string DataType
        {
            get
            {
                return m_dataType;
            }
        }

        public LineDefinitionTextType Text
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Private, so only the factories can pair a kind with its payload.
        /// </summary>
        private LineDefinitionType(
            LineDefinitionTypeKind kind,
            ReadOnlyCollection<string> list,
            string dataType,
            LineDefinitionTextType text
        )
        {
            m_kind = kind;
            m_list = list;
            m_dataType = dataType;
            m_text = text;
        }

        private readonly LineDefinitionTypeKind m_kind;

        private readonly ReadOnlyCollection<string> m_list;

        private readonly string m_dataType;

        private readonly LineDefinitionTextType m_text;
    }
}
