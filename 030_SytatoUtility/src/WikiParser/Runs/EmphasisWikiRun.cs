namespace Sytato.Utility.WikiParser.Runs
{
	using System;
	using Sytato.Utility;
	
	/// <summary>
	/// Writes emphasized content by opening an output segment for its style, writing the content,
	/// then closing the segment.
	/// </summary>
	class EmphasisWikiRun : WikiRun
	{
		public EmphasisWikiRun(EmphasisStyle emph, StringSegment segContent)
		{
			m_emph = emph;
			m_segContent = segContent;
		}

		public override void Write(WikiPageParserContext context)
		{
			switch (m_emph)
			{
				case EmphasisStyle.Strong:   context.Output.StartSegment(SegmentStyle.Strong,   null);  break;
				case EmphasisStyle.Emphasis: context.Output.StartSegment(SegmentStyle.Emphasis, null);  break;
				case EmphasisStyle.Citation: context.Output.StartSegment(SegmentStyle.Citation, null);  break;
				case EmphasisStyle.Code:     context.Output.StartSegment(SegmentStyle.Code,     null);  break;
				// An unknown style throws before anything is written, so no segment is left open.
				default: throw new InvalidOperationException();
			}
			
			// The content goes back through the page's run parser, so links or other runs inside
			// the emphasis are still recognized.
			context.PageParser.RunParser.WriteText(m_segContent, context);
			
			switch (m_emph)
			{
				case EmphasisStyle.Strong:   context.Output.EndSegment();  break;
				case EmphasisStyle.Emphasis: context.Output.EndSegment();  break;
				case EmphasisStyle.Citation: context.Output.EndSegment();  break;
				case EmphasisStyle.Code:     context.Output.EndSegment();  break;
				default: throw new InvalidOperationException();
			}
		}
		
		#region Private Members
		readonly EmphasisStyle m_emph;
		readonly StringSegment m_segContent;
		#endregion
	}
}
