/*
 * Narrows the milestone filter to page-number indexes, showing start markers only, with their
 * reference in the AbbreviatedAndShort style.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility
{
	public class PageNumberVisualFilter : MilestoneVisualFilter
	{
		/// <summary>
		/// Constructs a PageNumberVisualFilter.
		/// </summary>
		/// <param name="strFontFamily">The font family to use.</param>
		public PageNumberVisualFilter(string strFontFamily) : base(strFontFamily)
		{
			// Going through the setters means RaiseChanged fires here whenever a value differs
			// from the base default. For example, AllowEnd changes from true to false.
			AllowStart = true;
			AllowEnd = false;
			Style = DataTypeRenderStyle.AbbreviatedAndShort;
		}

		public readonly static string[] PageDataTypes = new string[] { "namedpage", "page", "vnp", "vp", "vpl" };

		protected override IEnumerable<ResourceMilestoneIndex> FilterIndexes(IEnumerable<ResourceMilestoneIndex> seqIndexes)
		{
			// An index is kept only if its DataTypeName exactly matches one of the PageDataTypes
			// entries, compared case-sensitively.
			return seqIndexes.Where(index => PageDataTypes.Contains(index.DataTypeName));
		}
	}
}
