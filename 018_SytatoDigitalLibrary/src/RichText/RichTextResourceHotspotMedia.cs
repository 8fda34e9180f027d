namespace Sytato.DigitalLibrary.RichText
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceHotspotMedia : RichTextResourceMedia
	{
		public RichTextResourceHotspotMedia() { }
		public ReadOnlyCollection<ResourceMediaHotspot> Hotspots { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceHotspotMedia;
			if (typed_elem != null)
			{
				InheritResourceHotspotMediaProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceHotspotMedia(RichTextResourceHotspotMedia elem)
			: base(elem)
		{
			InheritResourceHotspotMediaProperties (elem, this);
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceHotspotMedia(this); }
		protected override string XmlName { get { return "ResourceHotspotMedia"; } }
		
		protected override void WriteXmlContent(XmlWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlContent(writer, serializer);
			
			if (Hotspots != null && Hotspots.Count > 0)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, XmlName + ".Hotspots"))
				{
					foreach (var typedElement in Hotspots)
					{
						using (XmlWriterUtility.WriteScopedElement(writer, "ResourceMediaHotspot", "Area", typedElement.Area.ToString(System.Globalization.CultureInfo.InvariantCulture)))
						{
							if (typedElement.RichText != null && typedElement.RichText.Count > 0)
							{
								using (XmlWriterUtility.WriteScopedElement(writer, "ResourceMediaHotspot.RichText"))
								{
									if (serializer != null)
										serializer.WriteRichTextToXml(typedElement.RichText, writer);
								}
							}
						}
					}
				}
			}
		}
		
		
		protected override void ReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
			base.ReadXmlContent(reader, serializer);
			
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == XmlName + ".Hotspots" && !reader.IsEmptyElement)
			{
				reader.Read();
				var temp_hotspots = new List<ResourceMediaHotspot>();
				
				while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "ResourceMediaHotspot")
				{
					var shape = reader.GetAttribute("Shape");
					if (shape != null && shape != "Rectangle")
						throw new FormatException();
					
					MathRect? area = null;
					var area_attr = reader.GetAttribute("Area");
					if (area_attr != null)
					{
						try { area = MathRect.Parse(area_attr); }
						catch (FormatException) { area = null; }
						if (area == null)
						{
							try { area = MathRect.Parse(area_attr.Replace(',', '.').Replace(';', ',')); }
							catch (FormatException) { area = null; }
						}

					}
					
					ReadOnlyCollection<RichTextElement> vendor_rich_text = null;
					if (reader.IsEmptyElement)
						reader.Read();
					else if (reader.Read() && reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "ResourceMediaHotspot.RichText")
					{
						vendor_rich_text = serializer.ReadRichTextFromXmlChildNodes(reader);
						reader.Read();
					}
					
					if (area != null)
						temp_hotspots.Add(new ResourceMediaHotspot(area.Value, vendor_rich_text));
				}
				
				Hotspots = temp_hotspots.AsReadOnly();
				reader.Read();
			}
		}
		
		
		static void InheritResourceHotspotMediaProperties(RichTextResourceHotspotMedia from, RichTextResourceHotspotMedia to)
		{
			if (to.Hotspots == null)
			{
				to.Hotspots = from.Hotspots;
			}
		}
	}
}
