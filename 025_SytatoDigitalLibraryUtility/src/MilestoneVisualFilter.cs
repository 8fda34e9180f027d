/*
 * Adds visual markers at the start and end positions of milestones that fall inside a text range
 * being marked up. GenerateMarkupCore walks the milestone indexes that the FilterIndexes hook
 * keeps and collects each index's milestones within the target range. For each milestone, it
 * renders the milestone's first reference as inserted text and adds it at whichever boundaries are
 * enabled and fall inside the range. Start and end markers differ in colour and in their dashed
 * border. Each property setter calls RaiseChanged only when the new value differs from the stored
 * one.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
	[ObjectiveCVisible]
	public class MilestoneVisualFilter : VisualFilter
	{
		/// <summary>
		/// Constructs a MilestoneVisualFilter.
		/// </summary>
		/// <param name="strFontFamily">The font family to use.</param>
		public MilestoneVisualFilter(string strFontFamily)
		{
			m_strFontFamily = strFontFamily;
		}

		/// <summary>
		/// Whether start milestones should be rendered.
		/// </summary>
		public bool AllowStart
		{
			get
			{
				return m_bAllowStart;
			}

			set
			{
				if (m_bAllowStart != value)
				{
					m_bAllowStart = value;
					RaiseChanged();
				}
			}
		}
		private bool m_bAllowStart = true;

		/// <summary>
		/// Whether end milestones should be rendered.
		/// </summary>
		public bool AllowEnd
		{
			get
			{
				return m_bAllowEnd;
			}

			set
			{
				if (m_bAllowEnd != value)
				{
					m_bAllowEnd = value;
					RaiseChanged();
				}
			}
		}
		private bool m_bAllowEnd = true;
		
		/// <summary>
		/// The style to use when rendering the reference of the milestone.
		/// </summary>
		public DataTypeRenderStyle Style
		{
			get
			{
				return m_style;
			}

			set
			{
				if (m_style != value)
				{
					m_style = value;
					RaiseChanged();
				}
			}
		}
		private DataTypeRenderStyle m_style = DataTypeRenderStyle.Abbreviated;

		/// <summary>
		/// The name of the font family to use.
		/// </summary>
		public string FontFamily
		{
			get
			{
				return m_strFontFamily;
			}

			set
			{
				if (m_strFontFamily != value)
				{
					m_strFontFamily = value;
					RaiseChanged();
				}
			}
		}
		private string m_strFontFamily;

		/// <summary>
		/// Keeps every index except headword indexes. Subclasses override this to narrow the set;
		/// the result is enumerated once per GenerateMarkupCore call.
		/// </summary>
		protected virtual IEnumerable<ResourceMilestoneIndex> FilterIndexes(IEnumerable<ResourceMilestoneIndex> seqIndexes)
		{
			return seqIndexes.Where(index => index.Kind != ResourceMilestoneIndexKind.Headword);
		}

		protected override void GenerateMarkupCore(ResourceMarkupTarget target)
		{
			// These bounds form a half-open interval: a position equal to rngStart counts as
			// inside, and one equal to rngEnd does not.
			ResourceTextRange rngStart = target.TextRange.Start;
			ResourceTextRange rngEnd = target.TextRange.End;

			foreach (ResourceMilestoneIndex index in FilterIndexes(target.TextRange.Resource.MilestoneIndexes))
			{
				// Check if there are any milestones in the desired text range
				var milestone = index.GetMilestonesInTextRange(target.TextRange);

				// A null result means the index has nothing to offer for this range, so the index
				// is skipped.
				if (milestone != null)
				{
					foreach (ResourceMilestone rm in milestone)
					{
						// Look for milestones within our text range
						// and insert markup into the range...

						DataTypeReference reference = rm.References.First();

						// Reads the backing fields directly, so the flags in effect are those set
						// before this call.
						if (m_bAllowStart)
						{
							ResourceTextRange rngMarkupStart = rm.TextRange.Start;

							// Suppose the range runs from 10 to 20. A milestone starting at 10
							// gets a marker, but one starting exactly at 20 does not.
							if ((rngStart <= rngMarkupStart) && (rngMarkupStart < rngEnd))
								target.MarkupTextRanges.Add(new ResourceMarkupTextRange(rngMarkupStart, MarkupForReference(reference, true)));
						}

						if (m_bAllowEnd)
						{
							ResourceTextRange rngMarkupEnd = rm.TextRange.End;

							// The end marker uses the same half-open test, so a milestone ending
							// exactly at rngEnd gets no end marker in this range.
							if ((rngStart <= rngMarkupEnd) && (rngMarkupEnd < rngEnd))
								target.MarkupTextRanges.Add(new ResourceMarkupTextRange(rngMarkupEnd, MarkupForReference(reference, false)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a group of two items: a 9.5-size run placed outside one word, and a border shared
		/// across calls. bStart picks the start or end colour and border.
		/// </summary>
		private ResourceMarkup MarkupForReference(DataTypeReference reference, bool bStart)
		{
			ResourceMarkupGroup grpControl = new ResourceMarkupGroup();
			grpControl.Items = ListUtility.CreateReadOnlyCollection(new ResourceMarkup[] {
				new TextInsertResourceMarkup(ListUtility.CreateReadOnlyCollection(new RichTextElement[]
					{
						new RichTextRun()
						{
							Text = MakeText(reference),
							FontFamily = m_strFontFamily,
							FontSize = 9.5,
							FontColor = bStart ? s_colorStart : s_colorEnd
						}
					}), TextInsertResourceMarkupPlacement.OutsideOneWord),
				bStart ? s_borderStart : s_borderEnd
			});

			return grpControl;
		}

		private string MakeText(DataTypeReference reference)
		{
			// Pads the rendered reference with two spaces on each side and wraps it in U+FEFF
			// zero-width no-break spaces.
			return "\uFEFF  " + DataTypeUtility.RenderCurrentCulture(reference, m_style) + "  \uFEFF";
		}

		private static readonly Color32 s_colorStart = Color32.FromArgb(0xFF, 0xFF, 0x80, 0x17);
		private static readonly Color32 s_colorEnd = Color32.FromArgb(0xFF, 0x00, 0x00, 0xFF);
		/// <summary>
		/// Static borders are built once and reused by every instance and every call. Each border
		/// takes the same colour as the text run of its kind.
		/// </summary>
		private static readonly BorderResourceMarkup s_borderStart = new BorderResourceMarkup(new BorderProperties(BorderStyle.OpenDashed, LineOptions.Vertical, 1, s_colorStart, 3));
		private static readonly BorderResourceMarkup s_borderEnd = new BorderResourceMarkup(new BorderProperties(BorderStyle.OpenDashed, LineOptions.Vertical, 1, s_colorEnd, 3));
	}
}
