using System.CodeDom.Compiler;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextPageNumber : RichTextInlineObject
	{
		public RichTextPageNumber()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextPageNumber"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextPageNumber(RichTextPageNumber elem)
			: base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextPageNumber(this);
		}

		protected override string XmlName
		{
			get { return "PageNumber"; }
		}
	}
}
