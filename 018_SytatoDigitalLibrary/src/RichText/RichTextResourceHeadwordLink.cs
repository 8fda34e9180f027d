namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceHeadwordLink : RichTextResourceLink
	{
		public RichTextResourceHeadwordLink() { }
		
		
		protected RichTextResourceHeadwordLink(RichTextResourceHeadwordLink elem)
			: base(elem)
		{
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceHeadwordLink(this); }
		protected override string XmlName { get { return "ResourceHeadwordLink"; } }
	}
}
