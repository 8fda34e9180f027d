namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextResourceSearchHitLink : RichTextResourceLink
	{
		public RichTextResourceSearchHitLink() { }
		public int? TermId { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceSearchHitLink;
			if (typed_elem != null)
			{
				InheritResourceSearchHitLinkProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceSearchHitLink(RichTextResourceSearchHitLink elem)
			: base(elem)
		{
			InheritResourceSearchHitLinkProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceSearchHitLink(this); }
		protected override string XmlName { get { return "ResourceSearchHitLink"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.TermId, RichTextSerializer.ToString(TermId));
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			TermId = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.TermId));
		}
		
		
		static void InheritResourceSearchHitLinkProperties(RichTextResourceSearchHitLink from, RichTextResourceSearchHitLink to)
		{
			if (to.TermId == null)
			{
				to.TermId = from.TermId;
			}
		}
	}
}
