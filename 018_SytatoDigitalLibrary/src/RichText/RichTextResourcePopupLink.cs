namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourcePopupLink : RichTextLink
	{
		public RichTextResourcePopupLink() { }
		public string ResourceId { get; set; }
		public string Position { get; set; }
		public bool? IsSidebar { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourcePopupLink;
			if (typed_elem != null)
			{
				InheritResourcePopupLinkProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourcePopupLink(RichTextResourcePopupLink elem)
			: base(elem)
		{
			InheritResourcePopupLinkProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourcePopupLink(this); }
		protected override string XmlName { get { return "ResourcePopupLink"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.Position, Position);
			writer.WriteAttribute(RichTextAttributeName.IsSidebar, RichTextSerializer.ToString(IsSidebar));
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			Position = reader.GetAttribute(RichTextAttributeName.Position);
			IsSidebar = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsSidebar));
		}
		
		
		static void InheritResourcePopupLinkProperties(RichTextResourcePopupLink from, RichTextResourcePopupLink to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}
			
			if (to.Position == null)
			{
				to.Position = from.Position;
			}
			
			if (to.IsSidebar == null)
			{
				to.IsSidebar = from.IsSidebar;
			}
		}
	}
}
