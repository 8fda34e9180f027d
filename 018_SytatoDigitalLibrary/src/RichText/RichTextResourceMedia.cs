namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceMedia : RichTextInlineObject
	{
		public RichTextResourceMedia() { }
		public string ResourceId { get; set; }
		public string MediaPath { get; set; }
		public ResourceMediaKind? MediaKind { get; set; }
		public double? Height { get; set; }
		public double? Width { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceMedia;
			if (typed_elem != null)
			{
				InheritResourceMediaProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceMedia(RichTextResourceMedia elem)
			: base(elem)
		{
			InheritResourceMediaProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceMedia(this); }
		protected override string XmlName { get { return "ResourceMedia"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.MediaPath, MediaPath);
			writer.WriteAttribute(RichTextAttributeName.MediaKind, DigitalLibraryRichText.ToString(MediaKind));
			writer.WriteAttribute(RichTextAttributeName.Height, RichTextSerializer.ToString(Height));
			writer.WriteAttribute(RichTextAttributeName.Width, RichTextSerializer.ToString(Width));
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			MediaPath = reader.GetAttribute(RichTextAttributeName.MediaPath);
			MediaKind = DigitalLibraryRichText.ToResourceMediaKind(reader.GetAttribute(RichTextAttributeName.MediaKind));
			Height = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Height));
			Width = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Width));
		}
		
		
		static void InheritResourceMediaProperties(RichTextResourceMedia from, RichTextResourceMedia to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}
			
			if (to.MediaPath == null)
			{
				to.MediaPath = from.MediaPath;
			}
			
			if (to.MediaKind == null)
			{
				to.MediaKind = from.MediaKind;
			}
			
			if (to.Height == null)
			{
				to.Height = from.Height;
			}
			
			if (to.Width == null)
			{
				to.Width = from.Width;
			}
		}
	}
}
