/*
 * Rich text link element that carries a Bible knowledgebase reference and a media reference, each
 * stored as an XML attribute of a "BibleKnowledgebaseLink" element. Cloning goes through the
 * protected copy constructor, and InheritFrom uses the same helper to copy the two properties
 * before the base class copies its own.
 */
using System;
using System.Linq;

using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Views;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    public class RichTextBibleKnowledgebaseLink : RichTextLink
    {
        /// <summary>
        /// Used only when a stored reference string cannot be parsed.
        /// </summary>
        private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("RichTextBibleKnowledgebaseLink");

        public RichTextBibleKnowledgebaseLink() { }

        public BibleKnowledgebaseReference Reference
        {
            get;
            set;
        }

        public MediaReference Media
        {
            get;
            set;
        }

        public new RichTextBibleKnowledgebaseLink Clone()
        {
            // The cast holds because CloneCore is overridden to build this type.
            return (RichTextBibleKnowledgebaseLink)this.CloneCore();
        }

        public override void InheritFrom(RichTextElement elem)
        {
            // Elements of other types pass only their base link properties, through
            // base.InheritFrom.
            RichTextBibleKnowledgebaseLink richTextLink = elem as RichTextBibleKnowledgebaseLink;
            if (richTextLink != null)
                InheritBibleKnowledgebaseLinkProperties(richTextLink, this);

            base.InheritFrom(elem);
        }

        protected RichTextBibleKnowledgebaseLink(RichTextBibleKnowledgebaseLink elem)
            : base(elem)
        {
            InheritBibleKnowledgebaseLinkProperties(elem, this);
        }

        protected override RichTextElement CloneCore()
        {
            return new RichTextBibleKnowledgebaseLink(this);
        }

        protected override string XmlName { get { return "BibleKnowledgebaseLink"; } }

        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);

            string strReference = reader.GetAttribute(RichTextAttributeName.Reference);
            if (strReference != null)
            {
                try
                {
                    // If the loaded reference is some other type, 'as' yields null. A
                    // FormatException is only logged and leaves Reference as it was; other
                    // exceptions are not caught.
                    this.Reference = Sytato.DataTypes.DataTypeManager.Instance.LoadReference(strReference) as BibleKnowledgebaseReference;
                }
                catch (FormatException)
                {
                    RichTextBibleKnowledgebaseLink.Log.Error("Could not load reference: {0}", strReference);
                }
            }

            string media = reader.GetAttribute("Media");
            if (media != null)
                this.Media = MediaReferenceUtility.Load(media);
        }

        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);

            // A null property writes no attribute, so reading it back leaves that property null.
            if (this.Reference != null)
                writer.WriteAttribute(RichTextAttributeName.Reference, this.Reference.SaveToString());

            if (this.Media != null)
                writer.WriteAttribute("Media", this.Media.Save());
        }

        private static void InheritBibleKnowledgebaseLinkProperties(RichTextBibleKnowledgebaseLink from, RichTextBibleKnowledgebaseLink to)
        {
            // Null values in the source do not overwrite the target, so this merges rather than
            // copies exactly.
            if (from.Reference != null)
                to.Reference = from.Reference;

            if (from.Media != null)
                to.Media = from.Media;
        }
    }
}
