namespace Sytato.DigitalLibrary.RichText
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextResourceMediaLink : RichTextLink
	{
		public RichTextResourceMediaLink() { }
		public string ResourceId { get; set; }
		public string MediaPath { get; set; }
		public ResourceMediaKind? MediaKind { get; set; }
		public TimeSpan? Position { get; set; }
		public ReadOnlyCollection<RichTextElement> Label { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceMediaLink;
			if (typed_elem != null)
			{
				InheritResourceMediaLinkProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceMediaLink(RichTextResourceMediaLink elem)
			: base(elem)
		{
			InheritResourceMediaLinkProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceMediaLink(this); }
		protected override string XmlName { get { return "ResourceMediaLink"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.MediaPath, MediaPath);
			writer.WriteAttribute(RichTextAttributeName.MediaKind, DigitalLibraryRichText.ToString(MediaKind));
			writer.WriteAttribute(RichTextAttributeName.Position, RichTextSerializer.ToString(Position));
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			MediaPath = reader.GetAttribute(RichTextAttributeName.MediaPath);
			MediaKind = DigitalLibraryRichText.ToResourceMediaKind(reader.GetAttribute(RichTextAttributeName.MediaKind));
			Position = RichTextSerializer.ToTimeSpan(reader.GetAttribute(RichTextAttributeName.Position));
		}
		
		
		protected override void WriteXmlContent(XmlWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlContent(writer, serializer);
			
			if (Label != null && Label.Count > 0)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, this.XmlName + ".Label"))
				{
					if (serializer != null)
						serializer.WriteRichTextToXml(Label, writer);
				}
			}
		}
		
		
		protected override void ReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
			base.ReadXmlContent(reader, serializer);
			
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == (this.XmlName + ".Label") && !reader.IsEmptyElement)
			{
				this.Label = serializer.ReadRichTextFromXmlChildNodes(reader);
			}
		}
		
		
		static void InheritResourceMediaLinkProperties(RichTextResourceMediaLink from, RichTextResourceMediaLink to)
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
			
			if (to.Position == null)
			{
				to.Position = from.Position;
			}
			
			if (to.Label == null)
			{
				to.Label = from.Label;
			}
		}
	}
}
