using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextInterlinearRun : RichTextInline
	{
		public RichTextInterlinearRun()
		{
		}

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
		/// Initializes a new instance of <see cref="RichTextInterlinearRun"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextInterlinearRun(RichTextInterlinearRun elem)
			: base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInterlinearRun(this);
		}

		protected override string XmlName
		{
			get { return "InterlinearRun"; }
		}
	}
}
