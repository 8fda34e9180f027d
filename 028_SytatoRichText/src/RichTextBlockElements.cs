namespace Sytato.RichText
{
	/// <summary>
	/// <see cref="RichTextBlock"/> is the base class of all block rich text elements.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[global::Sytato.Utility.ObjectiveCVisible]
	public abstract class RichTextBlock : RichTextContent
	{
		/// <summary>
		/// Gets or sets the <see cref="RichTextAlignment"/>
		/// </summary>
		public global::System.Nullable<RichTextAlignment> TextAlignment
		{
			get { return GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}
		private static readonly RichTextProperty<global::System.Nullable<RichTextAlignment>, RichTextAlignment> TextAlignmentProperty = RegisterValueProperty<RichTextAlignment>();


		/// <summary>
		/// Gets whether this element is rendered inline.
		/// </summary>
		public sealed override bool IsInline
		{
			// Sealed so that no block subclass can report itself as inline.
			get { return false; }
		}

		/// <summary>
		/// Returns a copy of this block element.
		/// </summary>
		/// <returns>A copy of this block element.</returns>
		public new RichTextBlock Clone()
		{
			// Safe cast because every CloneCore override in a block subclass returns an instance
			// of its own type.
			return (RichTextBlock) CloneCore();
		}

		/// <summary>
		/// Recursively sets unset property values to the same property value of the contents of the specified element.
		/// </summary>
		/// <param name="elem">The element to inherit from.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			// Block properties are inherited only from another block; for other elements only the
			// base inheritance runs.
			var block = elem as RichTextBlock;
			if (block != null)
				InheritBlockProperties(block, this);
			// This level's properties are filled before base inheritance runs, so base-level
			// properties are handled after the block-level ones.
			base.InheritFrom(elem);
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			// A null TextAlignment is handed to the writer as the serializer's string for a
			// missing value, so an unset alignment round-trips as unset.
			writer.WriteAttribute(RichTextAttributeName.TextAlignment, RichTextSerializer.ToString(TextAlignment));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			// A missing attribute is parsed back through ToAlignment, restoring the null alignment
			// rather than a default.
			TextAlignment = RichTextSerializer.ToAlignment(reader.GetAttribute(RichTextAttributeName.TextAlignment));
		}

		#region constructors

		internal RichTextBlock()
		{
		}

		/// <summary>
		/// Copy constructors run base first, then copy this level's properties, so each level in
		/// the hierarchy copies only its own properties.
		/// </summary>
		internal RichTextBlock(RichTextBlock elem) :
			base(elem)
		{
			InheritBlockProperties(elem, this);
		}
		#endregion

		private static void InheritBlockProperties(RichTextBlock from, RichTextBlock to)
		{
			InheritProperty(TextAlignmentProperty, from, to);
		}
	}

	/// <summary>
	/// A <see cref="RichTextBlockQuote"/> is a <see cref="RichTextSection"/> serialized as a
	/// BlockQuote element.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextBlockQuote : RichTextSection
	{
		public RichTextBlockQuote()
		{
		}

		protected RichTextBlockQuote(RichTextBlockQuote elem) :
			base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			// Cloning must construct this type so the copy keeps serializing as BlockQuote.
			return new RichTextBlockQuote(this);
		}

		protected override string XmlName
		{
			get { return "BlockQuote"; }
		}
	}

	/// <summary>
	/// <see cref="RichTextBorderedBlock"/> is the base class of all block rich text elements
	/// that have Margin, Padding and BorderThickness properties.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[global::Sytato.Utility.ObjectiveCVisible]
	public abstract class RichTextBorderedBlock : RichTextBlock
	{
		/// <summary>
		/// Gets or sets the margin around the block element.
		/// </summary>
		public global::System.Nullable<RichTextFrameThickness> Margin
		{
			get { return GetValue(MarginProperty); }
			set { SetValue(MarginProperty, value); }
		}
		private static readonly RichTextProperty<global::System.Nullable<RichTextFrameThickness>, RichTextFrameThickness> MarginProperty = RegisterValueProperty<RichTextFrameThickness>();

		/// <summary>
		/// Gets or sets the padding inside the border.
		/// </summary>
		public global::System.Nullable<RichTextFrameThickness> Padding
		{
			get { return GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}
		private static readonly RichTextProperty<global::System.Nullable<RichTextFrameThickness>, RichTextFrameThickness> PaddingProperty = RegisterValueProperty<RichTextFrameThickness>();

		/// <summary>
		/// Gets or sets the thickness of the border.
		/// </summary>
		public global::System.Nullable<RichTextFrameThickness> BorderThickness
		{
			get { return GetValue(BorderThicknessProperty); }
			set { SetValue(BorderThicknessProperty, value); }
		}
		private static readonly RichTextProperty<global::System.Nullable<RichTextFrameThickness>, RichTextFrameThickness> BorderThicknessProperty = RegisterValueProperty<RichTextFrameThickness>();


		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		public new RichTextBorderedBlock Clone()
		{
			return (RichTextBorderedBlock) CloneCore();
		}

		/// <summary>
		/// Recursively sets unset property values to the same property value of the contents of the specified element.
		/// </summary>
		/// <param name="elem">The element to inherit from.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			// Only bordered blocks supply Margin, Padding and BorderThickness; any other element
			// passes straight to the block-level inheritance.
			var block = elem as RichTextBorderedBlock;
			if (block != null)
				InheritBorderedBlockProperties(block, this);
			base.InheritFrom(elem);
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Margin, RichTextSerializer.ToString(Margin));
			writer.WriteAttribute(RichTextAttributeName.Padding, RichTextSerializer.ToString(Padding));
			writer.WriteAttribute(RichTextAttributeName.BorderThickness, RichTextSerializer.ToString(BorderThickness));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			// Each thickness is read independently, so a missing attribute leaves that property
			// unset while the others are still restored.
			Margin = RichTextSerializer.ToThickness(reader.GetAttribute(RichTextAttributeName.Margin));
			Padding = RichTextSerializer.ToThickness(reader.GetAttribute(RichTextAttributeName.Padding));
			BorderThickness = RichTextSerializer.ToThickness(reader.GetAttribute(RichTextAttributeName.BorderThickness));
		}

		#region constructors

		internal RichTextBorderedBlock()
		{
		}

		internal RichTextBorderedBlock(RichTextBorderedBlock elem) :
			base(elem)
		{
			InheritBorderedBlockProperties(elem, this);
		}
		#endregion

		/// <summary>
		/// Add any new bordered-block property here too, or clones and InheritFrom will silently
		/// drop it.
		/// </summary>
		private static void InheritBorderedBlockProperties(RichTextBorderedBlock from, RichTextBorderedBlock to)
		{
			InheritProperty(MarginProperty, from, to);
			InheritProperty(PaddingProperty, from, to);
			InheritProperty(BorderThicknessProperty, from, to);
		}
	}
}
