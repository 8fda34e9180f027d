/*
 * Defines an inline rich-text element that carries a data type reference, a resource id and a
 * filter string, and round-trips them as XML attributes on an element named DynamicTextRun.
 * Cloning goes through CloneCore to the protected copy constructor. Both cloning and InheritFrom
 * use InheritDynamicTextProperties, which only fills properties the target still has as null.
 * Writing emits the base attributes first, then only the properties that are set, and reading
 * follows the same order.
 */
namespace Sytato.DigitalLibrary.RichText
{
    using System;

    using Sytato.RichText;
    using Sytato.DataTypes;
    using Sytato.Utility.Logging;
    using Sytato.Utility;

    public class RichTextResourceDynamicTextRun : RichTextInlineObject
    {
        private static readonly Logger Log = LogManager.GetLogger("RichTextResourceDynamicTextRun");

        public RichTextResourceDynamicTextRun()
        {
        }

        public DataTypeReference Reference { get; set; }

        public string ResourceId { get; set; }

        public string Filter { get; set; }

        /// <summary>
        /// Hides the base Clone to return the derived type; the cast holds because CloneCore here
        /// always builds a RichTextResourceDynamicTextRun.
        /// </summary>
        public new RichTextResourceDynamicTextRun Clone()
        {
            return (RichTextResourceDynamicTextRun)this.CloneCore();
        }

        /// <summary>
        /// Only when elem is also a dynamic text run are its three properties copied, and only into
        /// those still null here; base inheritance runs afterwards for every element type.
        /// </summary>
        public override void InheritFrom(RichTextElement elem)
        {
            RichTextResourceDynamicTextRun otherRun = elem as RichTextResourceDynamicTextRun;
            if (otherRun != null)
            {
                InheritDynamicTextProperties(otherRun, this);
            }

            base.InheritFrom(elem);
        }

        /// <summary>
        /// After the base copy, any of the three properties still null take the source's values.
        /// </summary>
        protected RichTextResourceDynamicTextRun(RichTextResourceDynamicTextRun elem)
            : base(elem)
        {
            InheritDynamicTextProperties(elem, this);
        }

        protected override RichTextElement CloneCore()
        {
            return new RichTextResourceDynamicTextRun(this);
        }

        protected override string XmlName
        {
            get
            {
                return "DynamicTextRun";
            }
        }

        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);

            if (this.Reference != null)
                writer.WriteAttribute(RichTextAttributeName.U, this.Reference.SaveToString());

            if (!StringUtility.IsNullOrEmpty(ResourceId))
                writer.WriteAttribute(RichTextAttributeName.Resource, this.ResourceId);

            if (!StringUtility.IsNullOrEmpty(Filter))
                writer.WriteAttribute(RichTextAttributeName.Filter, this.Filter);
        }

        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);

            string refString = reader.GetAttribute(RichTextAttributeName.U);
            // A malformed reference string is logged and Reference keeps whatever value it had, so
            // one bad attribute does not stop the rest of the run from being read.
            if (refString != null)
            {
                try
                {
                    Reference = DataTypeManager.Instance.LoadReference(refString);
                }
                catch (FormatException)
                {
                    Log.Error("Could not load reference: {0}", refString);
                }
            }

            ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.Resource));
            Filter = reader.GetAttribute(RichTextAttributeName.Filter);
        }

        /// <summary>
        /// Copies each property only where the target's value is null, so values already on the
        /// target win; an empty ResourceId or Filter counts as set and is not overwritten.
        /// </summary>
        private static void InheritDynamicTextProperties(RichTextResourceDynamicTextRun from, RichTextResourceDynamicTextRun to)
        {
            if (to.Reference == null)
            {
                to.Reference = from.Reference;
            }
            if (to.ResourceId == null)
            {
                to.ResourceId = from.ResourceId;
            }
            if (to.Filter == null)
            {
                to.Filter = from.Filter;
            }
        }
    }
}
