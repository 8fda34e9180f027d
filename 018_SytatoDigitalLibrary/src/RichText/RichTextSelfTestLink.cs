using Sytato.RichText;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	public class RichTextSelfTestLink : RichTextLink
	{
		public RichTextSelfTestLink()
			: base()
		{
		}

		public string ResourceId
		{
			get;
			set;
		}

		public string BaggagePath
		{
			get;
			set;
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var inheritFrom = elem as RichTextSelfTestLink;
			if (inheritFrom != null)
			{
				InheritSelfTestLinkProperties(inheritFrom, this);

			}

			base.InheritFrom(elem);
		}

		protected RichTextSelfTestLink(RichTextSelfTestLink elem)
			: base(elem)
		{
			InheritSelfTestLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextSelfTestLink(this);
		}

		protected override string XmlName
		{
			get
			{
				return "SelfTestLink";
			}
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
#pragma warning disable 618
			writer.WriteAttribute(RichTextAttributeName.ResourceIndex, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.BaggagePath, BaggagePath);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
#pragma warning restore 618

			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceIndex));
			BaggagePath = reader.GetAttribute(RichTextAttributeName.BaggagePath);
		}

		private static void InheritSelfTestLinkProperties(RichTextSelfTestLink from, RichTextSelfTestLink to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}

			if (to.BaggagePath == null)
			{
				to.BaggagePath = from.BaggagePath;
			}
		}
	}
}
