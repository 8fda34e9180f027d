/*
 * Describes where a block of rich text comes from and supplies its rich text and milestones on
 * demand. The three factories fill different properties: a text range alone, a display region's
 * text range or its already-fetched rich text, or caller-supplied rich text. GetRichText and
 * Milestones fall back to the text range and cache what they get.
 */
using System;

using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System.Collections.ObjectModel;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	public sealed class RichTextContentSource
	{
        private ReadOnlyCollection<ResourceMilestoneRange> m_listMilestones;

		public static RichTextContentSource FromTextRange(ResourceTextRange textRange)
		{
            if (textRange == null)
                throw new ArgumentNullException("textRange");
			
            return new RichTextContentSource()
			{
				ResourceId = textRange.Resource.ResourceId,
				Position = textRange.Position,
				TextRange = textRange
			};
		}

		public static RichTextContentSource FromDisplayRegion(ResourceDisplayRegion displayRegion)
		{
            if ( displayRegion == null )
                throw new ArgumentNullException( "displayRegion" );
            
            // Resources without text-range support leave TextRange null, so the rich text is
            // fetched from the region right away instead of lazily.
            ResourceTextRange textRange = ( displayRegion.Display.Resource.SupportsTextRanges ?  displayRegion.TextRange : null );
            
            return new RichTextContentSource()
			{
				ResourceId = displayRegion.Display.Resource.ResourceId,
				Position = displayRegion.Position,
                TextRange = textRange,
                RichText = textRange == null ? displayRegion.GetRichTextContent(s_richTextSettings) : null,
                Milestones = displayRegion.Milestones
			};
		}

        /// <summary>
        /// Leaves ResourceId, Position and TextRange null; a null listMilestones makes Milestones
        /// return null.
        /// </summary>
        public static RichTextContentSource FromRichText(ReadOnlyCollection<RichTextElement> listRichText, ReadOnlyCollection<ResourceMilestoneRange> listMilestones)
        {
            if (listRichText == null)
                throw new ArgumentNullException("listRichText");

            return new RichTextContentSource()
            {
                RichText = listRichText,
                Milestones = listMilestones
            };
        }

        public string ResourceId
		{
			get; private set;
		}

        public ResourcePosition Position
		{
			get; private set;
		}

		public ResourceTextRange TextRange
		{ 
			get; private set;
		}

		/// <summary>
		/// Returns cached rich text if set, otherwise loads it once from TextRange using state;
		/// Verify fails when neither source exists.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> GetRichText(IWorkState state)
		{
            if (RichText != null)
				return RichText;

            if (TextRange != null)
            {
                RichText = TextRange.GetRichTextContent(s_richTextSettings, state);
            }

            Verify.IsNotNull(RichText);

            return RichText;
        }

        public ReadOnlyCollection<ResourceMilestoneRange> Milestones
        {
            get
            {
                // Only a non-null result is cached, so a null from GetMilestonesFromTextRange is
                // recomputed on every read.
                return m_listMilestones ?? ( m_listMilestones = GetMilestonesFromTextRange() );
            }

            private set
            {
                m_listMilestones = value;
            }
        }

        private ReadOnlyCollection<RichTextElement> RichText
        {
            get;
            set;
        }

        /// <summary>
        /// Milestones are excluded from the rich text; they are exposed separately through the
        /// Milestones property.
        /// </summary>
        private static readonly ResourceRichTextSettings s_richTextSettings = new ResourceRichTextSettings() { IncludeTags = true, ExcludeMilestones = true };

        private ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesFromTextRange()
        {
            if ((TextRange == null))
                return null;

            return ResourceTextRangeUtility.GetMilestones(TextRange);
        }		
	}
}
