using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextInterlinearColumnSeparator : RichTextTaggedElement
	{
		public RichTextInterlinearColumnSeparator()
		{
		}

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
		/// Initializes a new instance of <see cref="RichTextInterlinearColumnSeparator"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextInterlinearColumnSeparator(RichTextInterlinearColumnSeparator elem)
			: base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInterlinearColumnSeparator(this);
		}

		protected override string XmlName
		{
			get { return "InterlinearColumnSeparator"; }
		}
	}
}
