using System.CodeDom.Compiler;

namespace Sytato.RichText
{
	/// <summary>
	/// Represents an element with a tag.
	/// </summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public abstract class RichTextTaggedElement : RichTextPropertyElement
	{
		/// <summary>
		/// Gets or sets the tag (null if not applicable).
		/// </summary>
		public string Tag
		{
			get { return GetValue(TagProperty); }
			set { SetValue(TagProperty, value); }
		}

		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		public new RichTextTaggedElement Clone()
		{
			return (RichTextTaggedElement) CloneCore();
		}

		/// <summary>
		/// Inherits properties from a parent element.
		/// </summary>
		/// <param name="elem">The parent element.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			var elemOfThisType = elem as RichTextTaggedElement;
			if (elemOfThisType != null)
				InheritTaggedElementProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		/// <summary>
		/// Serializes the attributes of an element to XML.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		/// <param name="serializer">The XML serializer.</param>
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Tag, Tag);
		}

		/// <summary>
		/// Deserializes the attributes of an element from XML.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		/// <param name="serializer">The XML serializer.</param>
		/// <param name="cache">The deserialization cache.</param>
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Tag = reader.GetAttribute(RichTextAttributeName.Tag);
		}

		internal RichTextTaggedElement()
		{
		}

		internal RichTextTaggedElement(RichTextTaggedElement elem)
			: base(elem)
		{
			InheritTaggedElementProperties(elem, this);
		}

		private static void InheritTaggedElementProperties(RichTextTaggedElement from, RichTextTaggedElement to)
		{
			InheritProperty(TagProperty, from, to);
		}

		private static readonly RichTextProperty<string, string> TagProperty = RegisterReferenceProperty<string>();
	}
}
