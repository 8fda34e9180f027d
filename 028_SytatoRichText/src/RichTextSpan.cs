using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// RichTextSpan
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextSpan : RichTextInline
	{
		/// <summary>
		/// Creates a new instance of <see cref="RichTextSpan" />.
		/// </summary>
		public RichTextSpan()
		{
		}

		/// <inheritdoc />
		public sealed override bool IsStart { get { return true; } }

		/// <inheritdoc />
		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Constructor that performs a shallow copy.
		/// </summary>
		protected RichTextSpan(RichTextSpan elem)
			: base(elem)
		{
		}

		/// <inheritdoc />
		protected override RichTextElement CloneCore()
		{
			return new RichTextSpan(this);
		}

		/// <inheritdoc />
		protected override string XmlName { get { return "Span"; } }
	}
}
