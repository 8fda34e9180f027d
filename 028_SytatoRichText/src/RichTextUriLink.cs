using System;
using System.CodeDom.Compiler;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextUriLink : RichTextLink
	{
		public RichTextUriLink()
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

		public override void InheritFrom(RichTextElement elem)
		{
			var elemOfThisType = elem as RichTextUriLink;
			if (elemOfThisType != null)
				InheritUriLinkProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		protected RichTextUriLink(RichTextUriLink elem)
			: base(elem)
		{
			InheritUriLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextUriLink(this);
		}

		protected override string XmlName
		{
			get { return "UriLink"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Uri, RichTextSerializer.ToString(Uri));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Uri = RichTextSerializer.ToUri(reader.GetAttribute(RichTextAttributeName.Uri));
		}

		private static void InheritUriLinkProperties(RichTextUriLink from, RichTextUriLink to)
		{
			if (to.Uri == null)
				to.Uri = from.Uri;
		}

		private Uri m_uri;
	}
}
