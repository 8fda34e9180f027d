using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.CodeDom.Compiler;

using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using System.Collections.ObjectModel;

namespace Sytato.DataTypes.RichText
{
    /// <summary>
    /// Tags reference-specific start data.
    /// </summary>
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    [ObjectiveCVisible]
    public class RichTextReferenceStart : RichTextInlineStart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextReferenceStart"/> class.
        /// </summary>
        public RichTextReferenceStart()
        {
        }

        /// <summary>
        /// Gets or sets the reference details for the tag.
        /// </summary>
        public DataTypeReference Reference { get; set; }

        /// <summary>
        /// Gets or sets the 'display label' if the associated reference's type supports such display labels.
        /// </summary>
        public ReadOnlyCollection<string> ReferenceFields { get; set; }
        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element.</returns>
        public RichTextReferenceStart Clone()
        {
            return (RichTextReferenceStart) this.CloneCore();
        }

        /// <summary>
        /// Inherits the properties of the given element, if the given element is the same type as this element.
        /// </summary>
        /// <param name="elem">Inherits properties from this element if it is the correct type.</param>
        public override void InheritFrom(RichTextElement elem)
        {
            RichTextReferenceStart other = elem as RichTextReferenceStart;
            if (other != null)
            {
                InheritReferenceStartProperties(other, this);
            }

			//
			// It was critical this call I put this super call after the subtype inheritance.
			// This is because when inheriting the TextStyle, the inheritance rules say that the style
			// that will allow the greatest amount of change will be done.
			//
			// The problem is that since the tag always has a style now, it means that the DT instance can
			// never inherit the proper style starting character so that we can get back cleared formatting
			// when changing references.
			//
			base.InheritFrom(elem);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextReferenceStart" /> class.
        /// </summary>
        /// <param name="elem">The other element.</param>
        protected RichTextReferenceStart(RichTextReferenceStart elem)
            : base(elem)
        {
            InheritReferenceStartProperties(elem, this);
        }

        /// <summary>
        /// Gets the element's XML name.
        /// </summary>
        protected override string XmlName
        {
            get { return "ReferenceStart"; }
        }

        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element</returns>
        protected override RichTextElement CloneCore()
        {
            return new RichTextReferenceStart(this);
        }

        /// <summary>
        /// Writes XML attributes for this element.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="serializer">Additional data for serializing.</param>
        /// <remarks>
        /// <para>Some elements may have no elements to write, so this call is optional in that case.</para>
        /// <para>This call should always occur after the XML tag has been written but before child content is written.</para>
        /// </remarks>
        protected override void WriteXmlAttributes([NotNull] RichTextAttributeWriter writer, [NotNull] RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);
            if (this.Reference != null)
            {
                writer.WriteAttribute(RichTextAttributeName.ReferenceEx, this.Reference.SaveToString());
            }

            if (this.ReferenceFields == null || this.ReferenceFields.Count == 0)
            {
                return;
            }

            writer.WriteAttribute(RichTextAttributeName.ReferenceLabel, StringUtility.Join(this.ReferenceFields, ";"));
        }

        /// <summary>
        /// Reads XML attributes for this element.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        /// <param name="serializer">Additional data for serializing.</param>
        /// <param name="cache">The cache to use for deserializing.</param>
        /// <remarks>
        /// <para>Some elements may have no elements to write, so this call is optional in that case.</para>
        /// <para>This call should always occur before the XML tag is closed on reading the XML tag.</para>
        /// </remarks>
        protected override void ReadXmlAttributes([NotNull] RichTextAttributeReader reader, [NotNull] RichTextSerializer serializer, [NotNull] RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);

            string refstr = reader.GetAttribute(RichTextAttributeName.ReferenceEx);
            if (refstr != null)
            {
                try
                {
					Reference = DataTypeManager.Instance.LoadReference(refstr);
                }
                catch (FormatException)
                {
                    Log.Error("Could not load reference: {0}", refstr);
                }
            }

            this.ReferenceFields = cache.GetStrings(reader.GetAttribute(RichTextAttributeName.ReferenceLabel));
        }

        private static void InheritReferenceStartProperties(RichTextReferenceStart from, RichTextReferenceStart to)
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

        private static readonly Logger Log = LogManager.GetLogger("RichTextReferenceStart");
    }

}
