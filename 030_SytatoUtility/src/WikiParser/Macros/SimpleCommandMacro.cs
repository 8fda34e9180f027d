namespace Sytato.Utility.WikiParser.Macros
{
	using System;
	using Sytato.Utility.WikiParser.Runs;

	/// <summary>
	/// Writes a command link named by the macro, whose arguments are the words of the content; for
	/// example "{{?youtube id}}" writes the "youtube" command with the argument "id".
	/// </summary>
	public class SimpleCommandMacro : WikiExecutableMacro
	{
		public SimpleCommandMacro(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes)
			: base(macro, segContent, attributes) { }

		public override void Execute(WikiPageParserContext context, WikiContentCategory category)
		{
			string[] astrArguments = Content.ToString().Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
			new CommandWikiRun(Macro.Name, astrArguments, null, Attributes).WriteLinkOnly(context);
		}
	}
}
