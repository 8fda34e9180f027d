namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourcePositionLink : RichTextResourceLink
	{
		public RichTextResourcePositionLink() { }
		
		
		protected RichTextResourcePositionLink(RichTextResourcePositionLink elem)
			: base(elem)
		{
		}
		protected override RichTextElement CloneCore() { return new RichTextResourcePositionLink(this); }
		protected override string XmlName { get { return "ResourcePositionLink"; } }
	}
}
