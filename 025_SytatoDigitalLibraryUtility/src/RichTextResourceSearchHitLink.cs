/*
 * A rich-text resource link that also carries an integer TermId, which is kept through cloning,
 * inheritance from another element and XML serialization. Each path lets the base class handle its
 * own properties and adds TermId either through the shared copy helper or through the TermId
 * attribute.
 */
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility {
    [ObjectiveCVisible]
    public class RichTextResourceSearchHitLink : RichTextResourceLink {
        public RichTextResourceSearchHitLink() {
        }

        public int TermId { get; set; }

        /// <summary>
        /// Hides the base Clone to return this type; the cast holds because CloneCore here builds a
        /// RichTextResourceSearchHitLink.
        /// </summary>
        public new RichTextResourceSearchHitLink Clone() {
            return (RichTextResourceSearchHitLink)CloneCore();
        }

        /// <summary>
        /// TermId is copied only when the source is also a search-hit link, and other elements
        /// leave it unchanged. The base properties are inherited either way.
        /// </summary>
        public override void InheritFrom(RichTextElement elem) {
            var elemRichTextResourceSearchHitLink = elem as RichTextResourceSearchHitLink;
            if (elemRichTextResourceSearchHitLink != null)
                InheritResourceSearchHitLinkProperties(elemRichTextResourceSearchHitLink, this);

            base.InheritFrom(elem);
        }

        protected RichTextResourceSearchHitLink(RichTextResourceSearchHitLink elem)
            : base(elem) {
            InheritResourceSearchHitLinkProperties(elem, this);
        }

        protected override RichTextElement CloneCore() {
            return new RichTextResourceSearchHitLink(this);
        }

        protected override string XmlName {
            get { return "ResourceSearchHitLink"; }
        }

        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache) {
            base.ReadXmlAttributes(reader, serializer, cache);

            // A missing attribute, or one that ToInt32 turns into null, yields 0.
            TermId = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.TermId)).GetValueOrDefault();
        }

        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer) {
            base.WriteXmlAttributes(writer, serializer);

            // Written every time, including when TermId is 0.
            writer.WriteAttribute(RichTextAttributeName.TermId, RichTextSerializer.ToString((int?) TermId));
        }

        private static void InheritResourceSearchHitLinkProperties(RichTextResourceSearchHitLink from, RichTextResourceSearchHitLink to) {
            to.TermId = from.TermId;
        }
    }
}
