using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextLink : RichTextData
	{
		public RichTextLink()
		{
		}

		/// <summary>
		/// <i>This property is true for all instances of this type.</i>
		/// </summary>
		public override bool IsLinkByDefault
		{
			get { return true; }
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextLink"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextLink(RichTextLink elem)
			: base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextLink(this);
		}

		protected override string XmlName
		{
			get { return "Link"; }
		}
	}
}
