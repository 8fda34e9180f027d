using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextInterlinearLine : RichTextInline
	{
		public RichTextInterlinearLine()
		{
		}

		public bool? IsVisible { get; set; }

		/// <summary>
		/// <i>This property is true for all instances of this type.</i>
		/// </summary>
		public sealed override bool IsStart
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
			RichTextInterlinearLine inheritFrom = elem as RichTextInterlinearLine;
			if (inheritFrom != null)
				InheritInterlinearLineProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextInterlinearLine"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextInterlinearLine(RichTextInterlinearLine elem)
			: base(elem)
		{
			InheritInterlinearLineProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInterlinearLine(this);
		}

		protected override string XmlName
		{
			get { return "InterlinearLine"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.IsVisible, RichTextSerializer.ToString(IsVisible));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			IsVisible = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsVisible));
		}

		private static void InheritInterlinearLineProperties(RichTextInterlinearLine from, RichTextInterlinearLine to)
		{
			if (to.IsVisible == null)
				to.IsVisible = from.IsVisible;
		}
	}
}
