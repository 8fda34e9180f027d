namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// A "[[label]]" or "[[label &gt;&gt; destination]]" link. A destination with a URL scheme
	/// makes an external link; otherwise the link goes to a wiki page titled by the label, at the
	/// destination when one is given.
	/// </summary>
	class HyperlinkWikiRun : WikiRun
	{
		public HyperlinkWikiRun(StringSegment segContent, StringSegment segDestination, WikiTextAttributes attributes)
		{
			m_segContent = segContent;
			m_segDestination = segDestination;
			m_attributes = attributes;
		}

		public override void Write(WikiPageParserContext context)
		{
			WikiTextAttributes attributes = m_attributes;
			// The current relationship, if any, is attached to the link.
			if (context.PageRelationship != null)
			{
				attributes = attributes ?? new WikiTextAttributes();
				attributes.PageRelationship = context.PageRelationship;
			}

			string strDestination = m_segDestination.Length != 0 ? m_segDestination.ToString() : null;
			bool bExternal = strDestination != null && s_reExternal.IsMatch(strDestination);
			if (bExternal)
				context.Output.StartExternalLink(strDestination, attributes);
			else
				context.Output.StartWikiPageLink(m_segContent.ToString(), strDestination, attributes);

			// The label is parsed again, so emphasis can nest inside.
			context.PageParser.RunParser.WriteText(m_segContent, context);

			if (bExternal)
				context.Output.EndExternalLink();
			else
				context.Output.EndWikiPageLink();
		}

		#region Private Members
		static readonly Regex s_reExternal = new Regex(@"^([a-z][a-z0-9+.\-]*://|mailto:)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		readonly StringSegment m_segContent;
		readonly StringSegment m_segDestination;
		readonly WikiTextAttributes m_attributes;
		#endregion
	}
}
