namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceExpandToggle : RichTextInlineObject
	{
		public RichTextResourceExpandToggle() { }
		public string ToggleId { get; set; }
		public ReadOnlyCollection<RichTextElement> ExpandedRichText { get; set; }
		public ReadOnlyCollection<RichTextElement> CollapsedRichText { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceExpandToggle;
			if (typed_elem != null)
			{
				InheritResourceExpandToggleProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceExpandToggle(RichTextResourceExpandToggle elem)
			: base(elem)
		{
			InheritResourceExpandToggleProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceExpandToggle(this); }
		protected override string XmlName { get { return "ResourceExpandToggle"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.ToggleId, ToggleId);
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			ToggleId = reader.GetAttribute(RichTextAttributeName.ToggleId);
		}
		
		protected override void WriteXmlContent(XmlWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlContent(writer, serializer);
			
			if (ExpandedRichText != null && ExpandedRichText.Count > 0)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, XmlName + ".ExpandedRichText"))
				{
					if (serializer != null)
						serializer.WriteRichTextToXml(ExpandedRichText, writer);
				}
			}
			
			if (CollapsedRichText != null && CollapsedRichText.Count > 0)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, XmlName + ".CollapsedRichText"))
				{
					if (serializer != null)
						serializer.WriteRichTextToXml(CollapsedRichText, writer);
				}
			}
		}
		
		
		protected override void ReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
			base.ReadXmlContent(reader, serializer);
			
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == XmlName + ".ExpandedRichText" && !reader.IsEmptyElement)
			{
				this.ExpandedRichText = serializer.ReadRichTextFromXmlChildNodes(reader);
			}
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == XmlName + ".CollapsedRichText" && !reader.IsEmptyElement)
			{
				this.CollapsedRichText = serializer.ReadRichTextFromXmlChildNodes(reader);
			}
		}
		
		
		static void InheritResourceExpandToggleProperties(RichTextResourceExpandToggle from, RichTextResourceExpandToggle to)
		{
			if (to.ToggleId == null)
			{
				to.ToggleId = from.ToggleId;
			}
			
			if (to.ExpandedRichText == null)
			{
				to.ExpandedRichText = from.ExpandedRichText;
			}
			
			if (to.CollapsedRichText == null)
			{
				to.CollapsedRichText = from.CollapsedRichText;
			}
		}
	}
}
