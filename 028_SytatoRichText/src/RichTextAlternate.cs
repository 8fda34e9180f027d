/*
 * Adds no state to its parallel base: it only changes the XML element name and makes cloning
 * return this same type.
 */
namespace Sytato.RichText
{
	/// <summary>
	/// <see cref="RichTextParallel"/> serialized as an Alternate element.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextAlternate : RichTextParallel
	{
		public RichTextAlternate()
		{
		}

		protected RichTextAlternate(RichTextAlternate elem) :
			base(elem)
		{
		}

		/// <summary>
		/// Building a new instance here keeps a clone an Alternate.
		/// </summary>
		protected override RichTextElement CloneCore()
		{
			return new RichTextAlternate(this);
		}

		protected override string XmlName
		{
			get { return "Alternate"; }
		}
	}
}
