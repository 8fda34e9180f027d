using System.CodeDom.Compiler;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextFootnote : RichTextParallel
	{
		public RichTextFootnote()
		{
		}

		/// <summary>
		/// Indicates that the footnote is a citation.
		/// </summary>
		public bool? IsCitation
		{
			get { return GetValue(IsCitationProperty); }
			set { SetValue(IsCitationProperty, value); }
		}

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextFootnote inheritFrom = elem as RichTextFootnote;
			if (inheritFrom != null)
				InheritFootnoteProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextFootnote"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextFootnote(RichTextFootnote elem)
			: base(elem)
		{
			InheritFootnoteProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextFootnote(this);
		}

		protected override string XmlName
		{
			get { return "Footnote"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.IsCitation, RichTextSerializer.ToString(IsCitation));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			IsCitation = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsCitation));
		}

		private static void InheritFootnoteProperties(RichTextFootnote from, RichTextFootnote to)
		{
			InheritProperty(IsCitationProperty, from, to);
		}

		private static readonly RichTextProperty<bool?, bool> IsCitationProperty = RegisterValueProperty<bool>();
	}
}
