using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextInlineEnd : RichTextTaggedElement
	{
		public RichTextInlineEnd()
		{
		}

		public string Name { get; set; }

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
			RichTextInlineEnd inheritFrom = elem as RichTextInlineEnd;
			if (inheritFrom != null)
				InheritInlineEndProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextInlineEnd"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextInlineEnd(RichTextInlineEnd elem)
			: base(elem)
		{
			InheritInlineEndProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInlineEnd(this);
		}

		protected override string XmlName
		{
			get { return "InlineEnd"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Name, Name);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Name = cache.CacheString(reader.GetAttribute(RichTextAttributeName.Name));
		}

		private static void InheritInlineEndProperties(RichTextInlineEnd from, RichTextInlineEnd to)
		{
			if (to.Name == null)
				to.Name = from.Name;
		}
	}
}
