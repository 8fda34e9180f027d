using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Xml;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextParallel : RichTextData
	{
		public RichTextParallel()
		{
		}

		/// <summary>
		/// Rich text data belonging to an element.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> RichText { get; set; }

		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		public new RichTextParallel Clone()
		{
			return (RichTextParallel) CloneCore();
		}

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextParallel inheritFrom = elem as RichTextParallel;
			if (inheritFrom != null)
				InheritParallelProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextParallel"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextParallel(RichTextParallel elem)
			: base(elem)
		{
			InheritParallelProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextParallel(this);
		}

		protected override string XmlName
		{
			get { return "Parallel"; }
		}

		protected override void WriteXmlContent(XmlWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlContent(writer, serializer);
			if (RichText != null && RichText.Count != 0)
			{
				using (writer.WriteScopedElement(XmlName + ".RichText"))
					if (serializer != null)
						serializer.WriteRichTextToXml(RichText, writer);
			}
		}

		protected override void ReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
			base.ReadXmlContent(reader, serializer);
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == XmlName + ".RichText" && !reader.IsEmptyElement)
				RichText = serializer.ReadRichTextFromXmlChildNodes(reader);
		}

		private static void InheritParallelProperties(RichTextParallel from, RichTextParallel to)
		{
			if (to.RichText == null)
				to.RichText = from.RichText;
		}
	}
}
