namespace Sytato.Utility.WikiParser.Runs
{
	/// <summary>
	/// Writes a typed relationship's visible text, then records the relationship on the output.
	/// </summary>
	class RelationshipWikiRun : WikiRun
	{
		public RelationshipWikiRun(StringSegment segName, StringSegment segValue, StringSegment segDisplay, StringSegment segComplexName, StringSegment segComplexId, WikiTextAttributes attributes)
		{
			m_segName = segName;
			m_segValue = segValue;
			m_segDisplay = segDisplay;
			m_segComplexName = segComplexName;
			m_segComplexId = segComplexId;
			m_attributes = attributes;
		}
		
		public override void Write(WikiPageParserContext context)
		{
			// A non-empty display label replaces the value as the visible text.
			var segText = m_segDisplay.Length > 0 ? m_segDisplay : m_segValue;
			string strName = m_segName.ToString();
			string strValue = m_segValue.ToString();

			var relationshipType = context.PageParser.RelationshipTypeResolver.GetRelationshipType(strName);
			var relationship = new WikiPageRelationship(relationshipType, strValue);
			
			// Page-valued relationships become page links. A page value that is empty and has no
			// attributes writes no text, though the relationship is still recorded below.
			if (relationshipType.ValueType == WikiRelationshipValueType.Page)
			{
				if (m_segValue.Length > 0 || m_attributes != null)
				{
					// When attributes were parsed, that same object receives the relationship.
					var attributes = m_attributes ?? new WikiTextAttributes();  // we only know about the relationship now
					attributes.PageRelationship = relationship;
					
					var runParser = new WikiRunParser(new WikiRunType[] { new HyperlinkWikiRunType(), new UrlWikiRunType(), new EmailWikiRunType() });
					// If the visible text already holds a hyperlink, URL or email, no outer page
					// link is opened, so links never nest.
					bool bHasLink = (runParser.FindRunInText(segText) != null);
					if (!bHasLink)
						context.Output.StartWikiPageLink(strValue, null, attributes);
					context.PageParser.RunParser.WriteText(segText, context);
					if (!bHasLink)
						context.Output.EndWikiPageLink();
				}
			}
			else
			{
				// The relationship stays on the context only while the text is written, so runs
				// inside it can attach it.
				using (context.PushRelationship(relationship))
					context.PageParser.RunParser.WriteText(segText, context);
			}
			
			if (m_segComplexName.Length > 0)
			{
				// An empty id is passed as null.
				string strComplexId = (m_segComplexId.Length > 0) ? m_segComplexId.ToString() : null;
				context.Output.WriteComplexPageRelationship(m_segComplexName.ToString(), strComplexId, strName, strValue);
			}
			else
			{
				context.Output.WritePageRelationship(strName, strValue);
			}
		}
		
		#region Private Members
		readonly StringSegment m_segName;
		readonly StringSegment m_segValue;
		readonly StringSegment m_segDisplay;
		readonly StringSegment m_segComplexName;
		readonly StringSegment m_segComplexId;
		readonly WikiTextAttributes m_attributes;
		#endregion
	}
}
