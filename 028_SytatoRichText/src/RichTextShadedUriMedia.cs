using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// RichTextShadedUriMedia
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextShadedUriMedia : RichTextUriMedia
	{
		/// <summary>
		/// Creates a new instance of <see cref="RichTextShadedUriMedia" />.
		/// </summary>
		public RichTextShadedUriMedia()
		{
		}

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		public Color32? Color { get; set; }

		/// <inheritdoc />
		public override void InheritFrom(RichTextElement elem)
		{
			var from = elem as RichTextShadedUriMedia;
			if (from != null)
				InheritShadedUriMediaProperties(from, this);

			base.InheritFrom(elem);
		}

		/// <summary>
		/// Constructor that performs a shallow copy.
		/// </summary>
		protected RichTextShadedUriMedia(RichTextShadedUriMedia elem)
			: base(elem)
		{
			InheritShadedUriMediaProperties(elem, this);
		}

		/// <inheritdoc />
		protected override RichTextElement CloneCore()
		{
			return new RichTextShadedUriMedia(this);
		}

		/// <inheritdoc />
		protected override string XmlName { get { return "ShadedUriMedia"; } }

		/// <inheritdoc />
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Color, RichTextSerializer.ToString(Color));
		}

		/// <inheritdoc />
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Color = RichTextSerializer.ToColor(reader.GetAttribute(RichTextAttributeName.Color));
		}

		private static void InheritShadedUriMediaProperties(RichTextShadedUriMedia from, RichTextShadedUriMedia to)
		{
			if (to.Color == null)
				to.Color = from.Color;
		}
	}
}
