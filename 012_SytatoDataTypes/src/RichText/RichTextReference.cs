using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DataTypes.RichText
{
    /// <summary>
    /// Rich text data element that holds a data type reference
    /// </summary>
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    [ObjectiveCVisible]
    public class RichTextReference : RichTextData
    {
        private static readonly Logger Log = LogManager.GetLogger("RichTextReference");

        /// <summary>
        /// Initializes a new instance of the RichTextReference class
        /// </summary>
        public RichTextReference()
        {
        }

        /// <summary>
        /// Gets or sets the reference.
        /// </summary>
        /// <value>The reference.</value>
        public DataTypeReference Reference { get; set; }

        /// <summary>
        /// Gets or sets the reference fields.
        /// </summary>
        /// <value>The reference fields.</value>
        public ReadOnlyCollection<string> ReferenceFields { get; set; }
        /// <summary>
        /// Return a deep copy of this RichTextElement instance
        /// </summary>
        public RichTextReference Clone()
        {
            return (RichTextReference)CloneCore();
        }
        /// <summary>
        /// Fills in empty or null properties of the current instance with same properties of input instance.
        /// </summary>
        /// <param name="elem">The instance whose properties we copy if the destination instance does not have it set.</param>
        public override void InheritFrom(RichTextElement elem)
        {
            RichTextReference typedElem = elem as RichTextReference;
            if (typedElem != null)
            {
                InheritReferenceProperties(typedElem, this);
            }
            base.InheritFrom(elem);
        }
        /// <summary>
        /// Initializes a new instance of the RichTextReference class
        /// </summary>
        /// <param name="elem">The element to off which to base the new one off of.</param>
        protected RichTextReference(RichTextReference elem)
            : base(elem)
        {
            InheritReferenceProperties(elem, this);
        }
        /// <summary>
        /// Return a deep copy of this RichTextElement instance
        /// </summary>
        protected override RichTextElement CloneCore()
        {
            return new RichTextReference(this);
        }
        /// <summary>
        /// Gets the name of the element to be used in the XML document
        /// </summary>
        /// <value>The name of the XML element.</value>
        protected override string XmlName
        {
            get
            {
                return "Reference";
            }
        }
        /// <summary>
        /// Writes the XML attributes.
        /// </summary>
        /// <param name="writer">The writer object to use to write the attributes.</param>
        /// <param name="serializer">The serializer that is doing the writing.</param>
        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);
            if (Reference != null)
            {
                writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
            }
            if (ReferenceFields != null && ReferenceFields.Count > 0)
            {
                writer.WriteAttribute(RichTextAttributeName.ReferenceFields, StringUtility.Join(ReferenceFields, ";"));
            }
        }
        /// <summary>
        /// Reads the XML attributes.
        /// </summary>
        /// <param name="reader">The reader object to use to read the attributes.</param>
        /// <param name="serializer">The serializer that is doing the reading.</param>
        /// <param name="cache">The cache.</param>
        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);
            string reference = reader.GetAttribute(RichTextAttributeName.Reference);

            if (reference != null)
            {
                try
                {
                    Reference = DataTypeManager.Instance.LoadReference(reference);
                }
                catch (System.FormatException)
                {
                    Log.Error("Could not load reference: {0}", reference);
                }
            }
                
            ReferenceFields = cache.GetStrings(reader.GetAttribute(RichTextAttributeName.ReferenceFields));

        }

        private static void InheritReferenceProperties(RichTextReference from, RichTextReference to)
        {
            if (to.Reference == null)
            {
                to.Reference = from.Reference;
            }
            if (to.ReferenceFields == null)
            {
                to.ReferenceFields = from.ReferenceFields;
            }
        }
    }
}
