using Sytato.RichText;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceTodayLink : RichTextLink
	{
		public RichTextResourceTodayLink()
			: base()
		{
		}

		public string ResourceId
		{
			get;
			set;
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var inheritFrom = elem as RichTextResourceTodayLink;
			if (inheritFrom != null)
			{
				InheritResourceTodayLinkProperties(inheritFrom, this);

			}

			base.InheritFrom(elem);
		}

		protected RichTextResourceTodayLink(RichTextResourceTodayLink elem)
			: base(elem)
		{
			InheritResourceTodayLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextResourceTodayLink(this);
		}

		protected override string XmlName
		{
			get
			{
				return "ResourceTodayLink";
			}
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
#pragma warning disable 618
			writer.WriteAttribute(RichTextAttributeName.ResourceIndex, ResourceId);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
#pragma warning restore 618

			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceIndex));
		}

		private static void InheritResourceTodayLinkProperties(RichTextResourceTodayLink from, RichTextResourceTodayLink to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}
		}
	}
}
