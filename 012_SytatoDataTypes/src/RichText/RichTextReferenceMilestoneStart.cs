using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DataTypes.RichText
{
    /// <summary>
    /// Rich text milestone start that holds data type references
    /// </summary>
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    public class RichTextReferenceMilestoneStart : RichTextMilestoneStart
    {
        private static readonly Logger Log = LogManager.GetLogger("RichTextReferenceMilestoneStart");

        /// <summary>
        /// Initializes a new instance of the RichTextReferenceMilestoneStart class
        /// </summary>
        public RichTextReferenceMilestoneStart()
        {
        }
        /// <summary>
        /// Gets or sets the references.
        /// </summary>
        /// <value>The references.</value>
        public ReadOnlyCollection<DataTypeReference> References { get; set; }
        /// <summary>
        /// Return a deep copy of this RichTextElement instance
        /// </summary>
        public RichTextReferenceMilestoneStart Clone()
        {
            return (RichTextReferenceMilestoneStart)CloneCore();
        }
        /// <summary>
        /// Fills in empty or null properties of the current instance with same properties of input instance.
        /// </summary>
        /// <param name="elem">The instance whose properties we copy if the destination instance does not have it set.</param>
        public override void InheritFrom(RichTextElement elem)
        {
            RichTextReferenceMilestoneStart typedElem = elem as RichTextReferenceMilestoneStart;
            if (typedElem != null)
            {
                InheritReferenceMilestoneStartProperties(typedElem, this);
            }
            base.InheritFrom(elem);
        }
        /// <summary>
        /// Initializes a new instance of the RichTextReferenceMilestoneStart class
        /// </summary>
        /// <param name="elem">The element to off which to base the new one off of.</param>
        protected RichTextReferenceMilestoneStart(RichTextReferenceMilestoneStart elem)
            : base(elem)
        {
            InheritReferenceMilestoneStartProperties(elem, this);
        }
        /// <summary>
        /// Return a deep copy of this RichTextElement instance
        /// </summary>
        protected override RichTextElement CloneCore()
        {
            return new RichTextReferenceMilestoneStart(this);
        }
        /// <summary>
        /// Gets the name of the element to be used in the XML document
        /// </summary>
        /// <value>The name of the XML element.</value>
        protected override string XmlName
        {
            get
            {
                return "ReferenceMilestoneStart";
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
            if (References != null)
            {
                string joinedReferences = StringUtility.Join(References.Select(r => r.SaveToString()), " ");
                writer.WriteAttribute(RichTextAttributeName.References, joinedReferences);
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


            string references = reader.GetAttribute(RichTextAttributeName.References);
            if (!String.IsNullOrEmpty(references))
            {
                try
                {
                    string[] referenceArray = references.Split(' ');
                    References = referenceArray.Select(x => DataTypeManager.Instance.LoadReference(x)).ToList().AsReadOnly();
                }
                catch (System.FormatException)
                {
                    Log.Error("Could not load a reference from: {0}", references);
                }
            }
        }

        private static void InheritReferenceMilestoneStartProperties(RichTextReferenceMilestoneStart from, RichTextReferenceMilestoneStart to)
        {
            if (to.References == null)
            {
                to.References = from.References;
            }
        }
    }
}
