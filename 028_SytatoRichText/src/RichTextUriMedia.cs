using System;
using System.CodeDom.Compiler;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextUriMedia : RichTextInlineObject
	{
		public RichTextUriMedia()
		{
		}

		public Uri Uri
		{
			get { return m_uri; }
			set
			{
				if (value == null || RichTextUtility.IsValidRichTextUri(value))
					m_uri = value;
			}
		}

		public double? Width { get; set; }

		public double? Height { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			var elemOfThisType = elem as RichTextUriMedia;
			if (elemOfThisType != null)
				InheritUriMediaProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		protected RichTextUriMedia(RichTextUriMedia elem)
			: base(elem)
		{
			InheritUriMediaProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextUriMedia(this);
		}

		protected override string XmlName
		{
			get { return "UriMedia"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Uri, RichTextSerializer.ToString(Uri));
			writer.WriteAttribute(RichTextAttributeName.Width, RichTextSerializer.ToString(Width));
			writer.WriteAttribute(RichTextAttributeName.Height, RichTextSerializer.ToString(Height));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Uri = RichTextSerializer.ToUri(reader.GetAttribute(RichTextAttributeName.Uri));
			Width = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Width));
			Height = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Height));
		}

		private static void InheritUriMediaProperties(RichTextUriMedia from, RichTextUriMedia to)
		{
			if (to.Uri == null)
				to.Uri = from.Uri;
			if (to.Width == null)
				to.Width = from.Width;
			if (to.Height == null)
				to.Height = from.Height;
		}

		private Uri m_uri;
	}
}
