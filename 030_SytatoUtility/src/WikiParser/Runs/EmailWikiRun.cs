/*
 * Writes an email address as an external link whose target is the address with a "mailto:" prefix
 * and whose text is the address itself.
 */
namespace Sytato.Utility.WikiParser.Runs
{
	class EmailWikiRun : WikiRun
	{
		public EmailWikiRun(StringSegment segEmail)
		{
			m_segEmail = segEmail;
		}
		
		public override void Write(WikiPageParserContext context)
		{
			string strEmail = m_segEmail.ToString();

			WikiTextAttributes attributes = null;
			// Attributes are created only when the context carries a page relationship, such as
			// while RelationshipWikiRun has pushed one.
			if (context.PageRelationship != null)
				attributes = new WikiTextAttributes { PageRelationship = context.PageRelationship };
			
			context.Output.StartExternalLink("mailto:" + strEmail, attributes);
			context.Output.WriteText(m_segEmail);
			context.Output.EndExternalLink();
		}
		
		#region Private Members
		readonly StringSegment m_segEmail;
		#endregion
	}
}
