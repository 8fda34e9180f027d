namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceReferenceLink : RichTextResourceLink
	{
		public RichTextResourceReferenceLink() { }
		
		
		protected RichTextResourceReferenceLink(RichTextResourceReferenceLink elem)
			: base(elem)
		{
		}
		protected override RichTextElement CloneCore() { return new RichTextResourceReferenceLink(this); }
		protected override string XmlName { get { return "ResourceReferenceLink"; } }
	}
}
