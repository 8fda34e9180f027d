using Sytato.RichText;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	public class RichTextReverseInterlinearPlaceholder : RichTextInlineObject
	{
		public RichTextReverseInterlinearPlaceholder()
			: base()
		{
		}

		public string ResourceId
		{
			get;
			set;
		}

		public int? ColumnId
		{
			get;
			set;
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var inheritFrom = elem as RichTextReverseInterlinearPlaceholder;
			if (inheritFrom != null)
			{
				InheritReverseInterlinearPlaceholderProperties(inheritFrom, this);

			}

			base.InheritFrom(elem);
		}

		protected RichTextReverseInterlinearPlaceholder(RichTextReverseInterlinearPlaceholder elem)
			: base(elem)
		{
			InheritReverseInterlinearPlaceholderProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReverseInterlinearPlaceholder(this);
		}

		protected override string XmlName
		{
			get
			{
				return "ReverseInterlinearPlaceholder";
			}
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
#pragma warning disable 618
			writer.WriteAttribute(RichTextAttributeName.ResourceIndex, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.ColumnId, RichTextSerializer.ToString(ColumnId));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
#pragma warning restore 618

			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceIndex));
			ColumnId = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.ColumnId));
		}

		private static void InheritReverseInterlinearPlaceholderProperties(RichTextReverseInterlinearPlaceholder from, RichTextReverseInterlinearPlaceholder to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}

			if (to.ColumnId == null)
			{
				to.ColumnId = from.ColumnId;
			}
		}
	}
}
