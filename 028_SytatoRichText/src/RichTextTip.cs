using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextTip : RichTextParallel
	{
		public RichTextTip()
		{
		}

		protected RichTextTip(RichTextTip elem)
			: base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextTip(this);
		}

		protected override string XmlName
		{
			get { return "Tip"; }
		}
	}
}
