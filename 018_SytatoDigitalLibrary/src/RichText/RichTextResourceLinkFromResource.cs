namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceLinkFromResource : RichTextResourceLink
	{
		public RichTextResourceLinkFromResource() { }
		public string SourceResourceId { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceLinkFromResource;
			if (typed_elem != null)
			{
				InheritResourceLinkFromResourceProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceLinkFromResource(RichTextResourceLinkFromResource elem)
			: base(elem)
		{
			InheritResourceLinkFromResourceProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceLinkFromResource(this); }
		protected override string XmlName { get { return "ResourceLinkFromResource"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.SourceResourceId, SourceResourceId);
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			SourceResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.SourceResourceId));
		}
		
		
		static void InheritResourceLinkFromResourceProperties(RichTextResourceLinkFromResource from, RichTextResourceLinkFromResource to)
		{
			if (to.SourceResourceId == null)
			{
				to.SourceResourceId = from.SourceResourceId;
			}
		}
	}
}
