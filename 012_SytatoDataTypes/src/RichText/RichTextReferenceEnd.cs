using System.CodeDom.Compiler;

using Sytato.RichText;

namespace Sytato.DataTypes.RichText
{
	/// <summary>
	/// The RichTextReferenceEnd class.
	/// </summary>
	[GeneratedCode("RichTextCodeGen", "1.0.0.0")]
	public class RichTextReferenceEnd : RichTextInlineEnd
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextReferenceEnd"/> class.
		/// </summary>
		public RichTextReferenceEnd()
		{
		}

		/// <summary>
		/// Creates a clone of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public RichTextReferenceEnd Clone()
		{
			return (RichTextReferenceEnd) this.CloneCore();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RichTextReferenceEnd" /> class.
		/// </summary>
		/// <param name="elem">The other element.</param>
		protected RichTextReferenceEnd(RichTextReferenceEnd elem)
			: base(elem)
		{
		}

		/// <summary>
		/// Gets the element's XML name.
		/// </summary>
		protected override string XmlName
		{
			get { return "ReferenceEnd"; }
		}

		/// <summary>
		/// Creates a clone of this element.
		/// </summary>
		/// <returns>A copy of this element</returns>
		protected override RichTextElement CloneCore()
		{
			return new RichTextReferenceEnd(this);
		}
	}
}
