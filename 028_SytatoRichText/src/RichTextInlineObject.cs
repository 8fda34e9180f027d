using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextInlineObject : RichTextTaggedElement
	{
		public RichTextInlineObject()
		{
		}

		/// <summary>
		/// The floating location of an object.
		/// </summary>
		public RichTextFloat? Float { get; set; }

		/// <summary>
		/// <i>This property is false for all instances of this type.</i>
		/// </summary>
		public sealed override bool IsStart
		{
			get { return false; }
		}

		/// <summary>
		/// <i>This property is true for all instances of this type.</i>
		/// </summary>
		public sealed override bool IsInline
		{
			get { return true; }
		}

		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextInlineObject inheritFrom = elem as RichTextInlineObject;
			if (inheritFrom != null)
				InheritInlineObjectProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextInlineObject"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextInlineObject(RichTextInlineObject elem)
			: base(elem)
		{
			InheritInlineObjectProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInlineObject(this);
		}

		protected override string XmlName
		{
			get { return "InlineObject"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Float, RichTextSerializer.ToString(Float));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Float = RichTextSerializer.ToFloat(reader.GetAttribute(RichTextAttributeName.Float));
		}

		private static void InheritInlineObjectProperties(RichTextInlineObject from, RichTextInlineObject to)
		{
			if (to.Float == null)
				to.Float = from.Float;
		}
	}
}
