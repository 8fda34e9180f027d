/*
 * A rich-text link element that carries a Bible knowledgebase reference and an optional media
 * reference, stored as XML attributes. Clone goes through CloneCore and the protected copy
 * constructor. Both the copy constructor and InheritFrom use one helper, which copies only the
 * values that are set. Reading parses the attribute strings, and writing leaves out attributes
 * whose properties are null.
 */
using System;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Resources.RichText
{
    public class RichTextBibleKnowledgebaseLink : RichTextLink
    {
        public RichTextBibleKnowledgebaseLink()
        {
        }

        public BibleKnowledgebaseReference Reference { get; set; }
        public MediaReference Media { get; set; }

        public RichTextBibleKnowledgebaseLink Clone()
        {
            return (RichTextBibleKnowledgebaseLink)CloneCore();
        }

        public override void InheritFrom(RichTextElement elem)
        {
            var link = elem as RichTextBibleKnowledgebaseLink;
            // Only a link of the same type contributes these properties. The base class still
            // inherits its own properties from any element.
            if (link != null)
                InheritBibleKnowledgebaseLinkProperties(link, this);
            base.InheritFrom(elem);
        }

        protected RichTextBibleKnowledgebaseLink(RichTextBibleKnowledgebaseLink elem) : base(elem)
        {
            InheritBibleKnowledgebaseLinkProperties(elem, this);
        }

        protected override RichTextElement CloneCore()
        {
            return new RichTextBibleKnowledgebaseLink(this);
        }

        protected override string XmlName
        {
            get { return "BibleKnowledgebaseLink"; }
        }

        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);

            string sRef = reader.GetAttribute(RichTextAttributeName.Reference);
            if (sRef != null)
            {
                try
                {
                    // The `as` cast yields null when the string loads as some other reference
                    // type.
                    Reference = DataTypeManager.Instance.LoadReference(sRef) as BibleKnowledgebaseReference;
                }
                catch (FormatException)
                {
                    // A FormatException is logged instead of thrown, and Reference keeps whatever
                    // value it had.
                    Log.Error("Could not load reference: {0}", sRef);
                }
            }

            string sMedia = reader.GetAttribute("Media");
            // The literal "Media" is used as the attribute name, and WriteXmlAttributes writes
            // under the same name.
            if (sMedia != null) Media = MediaReferenceUtility.Load(sMedia);
        }

        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);

            if (Reference != null)
                writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());

            if (Media != null) writer.WriteAttribute("Media", Media.Save());
        }

        private static void InheritBibleKnowledgebaseLinkProperties(RichTextBibleKnowledgebaseLink from, RichTextBibleKnowledgebaseLink to)
        {
            // Null values are skipped, so inheriting never clears a value the target already has.
            // The reference is assigned rather than copied, so both links share it.
            if (from.Reference != null)
                to.Reference = from.Reference;
            if (from.Media != null) to.Media = from.Media;
        }

        private static readonly Logger Log = LogManager.GetLogger("RichTextBibleKnowledgebaseLink");
    }
}
