using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// RichTextTab
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextTab : RichTextTaggedElement
	{
		/// <summary>
		/// Creates a new instance of <see cref="RichTextTab" />.
		/// </summary>
		public RichTextTab()
		{
		}

		/// <summary>
		/// Gets or sets the kind.
		/// </summary>
		public RichTextTabKind? Kind { get; set; }

		/// <inheritdoc />
		public sealed override bool IsStart { get { return false; } }

		/// <inheritdoc />
		public sealed override bool IsInline { get { return true; } }

		/// <inheritdoc />
		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <inheritdoc />
		public override void InheritFrom(RichTextElement elem)
		{
			var from = elem as RichTextTab;
			if (from != null)
				InheritTabProperties(from, this);

			base.InheritFrom(elem);
		}

		/// <summary>
		/// Constructor that performs a shallow copy.
		/// </summary>
		protected RichTextTab(RichTextTab elem)
			: base(elem)
		{
			InheritTabProperties(elem, this);
		}

		/// <inheritdoc />
		protected override RichTextElement CloneCore()
		{
			return new RichTextTab(this);
		}

		/// <inheritdoc />
		protected override string XmlName { get { return "Tab"; } }

		/// <inheritdoc />
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Kind, RichTextSerializer.ToString(Kind));
		}

		/// <inheritdoc />
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Kind = RichTextSerializer.ToTabKind(reader.GetAttribute(RichTextAttributeName.Kind));
		}

		private static void InheritTabProperties(RichTextTab from, RichTextTab to)
		{
			if (to.Kind == null)
				to.Kind = from.Kind;
		}
	}
}
