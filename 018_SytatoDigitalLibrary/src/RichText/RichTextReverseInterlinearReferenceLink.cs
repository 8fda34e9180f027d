using Sytato.RichText;
using Sytato.Utility;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextReverseInterlinearReferenceLink : RichTextLink
	{
		public RichTextReverseInterlinearReferenceLink()
			: base()
		{
		}

		public string ResourceId
		{
			get;
			set;
		}

		public Sytato.DataTypes.DataTypeReference Reference
		{
			get;
			set;
		}

		public int? DocumentPosition
		{
			get;
			set;
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var inheritFrom = elem as RichTextReverseInterlinearReferenceLink;
			if (inheritFrom != null)
			{
				InheritReverseInterlinearReferenceLinkProperties(inheritFrom, this);

			}

			base.InheritFrom(elem);
		}

		protected RichTextReverseInterlinearReferenceLink(RichTextReverseInterlinearReferenceLink elem)
			: base(elem)
		{
			InheritReverseInterlinearReferenceLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReverseInterlinearReferenceLink(this);
		}

		protected override string XmlName
		{
			get
			{
				return "ReverseInterlinearReferenceLink";
			}
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
#pragma warning disable 618
			writer.WriteAttribute(RichTextAttributeName.ResourceIndex, ResourceId);
			if (Reference != null)
				writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
			writer.WriteAttribute(RichTextAttributeName.DocumentPosition, RichTextSerializer.ToString(DocumentPosition));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
#pragma warning restore 618

			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceIndex));
			Reference = Sytato.DataTypes.RichText.RichTextReferenceUtility.LoadReference(serializer, reader.GetAttribute(RichTextAttributeName.Reference));
			DocumentPosition = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.DocumentPosition));
		}

		private static void InheritReverseInterlinearReferenceLinkProperties(RichTextReverseInterlinearReferenceLink from, RichTextReverseInterlinearReferenceLink to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}

			if (to.Reference == null)
			{
				to.Reference = from.Reference;
			}

			if (to.DocumentPosition == null)
			{
				to.DocumentPosition = from.DocumentPosition;
			}
		}
	}
}
