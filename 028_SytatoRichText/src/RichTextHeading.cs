using System.CodeDom.Compiler;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextHeading : RichTextParagraph
	{
		public RichTextHeading()
		{
		}

		/// <summary>
		/// The document's the heading level, with 1 as the topmost (e.g. chapter title) and higher levels for lower importance headings.
		/// </summary>
		public int? Level { get; set; }

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextHeading inheritFrom = elem as RichTextHeading;
			if (inheritFrom != null)
				InheritHeadingProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextHeading"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextHeading(RichTextHeading elem)
			: base(elem)
		{
			InheritHeadingProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextHeading(this);
		}

		protected override string XmlName
		{
			get { return "Heading"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Level, RichTextSerializer.ToString(Level));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Level = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.Level));
		}

		private static void InheritHeadingProperties(RichTextHeading from, RichTextHeading to)
		{
			if (to.Level == null)
				to.Level = from.Level;
		}
	}
}
