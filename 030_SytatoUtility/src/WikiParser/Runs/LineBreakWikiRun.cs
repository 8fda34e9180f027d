namespace Sytato.Utility.WikiParser.Runs
{
	/// <summary>
	/// Emits a line break carrying the attributes parsed with the "\\" marker.
	/// </summary>
	class LineBreakWikiRun : WikiRun
	{
		public LineBreakWikiRun(WikiTextAttributes attributes)
		{
			m_attributes = attributes;
		}
		
		public override void Write(WikiPageParserContext context)
		{
			context.Output.WriteLineBreak(m_attributes);
		}
		
		#region Private Members
		readonly WikiTextAttributes m_attributes;
		#endregion
	}
}
