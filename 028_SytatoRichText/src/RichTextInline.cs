using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public abstract class RichTextInline : RichTextContent
	{
		public sealed override bool IsInline
		{
			get { return true; }
		}

		internal RichTextInline()
		{
		}

		internal RichTextInline(RichTextInline elem)
			: base(elem)
		{
		}
	}
}
