using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Formats an event's references for the events sections.
	/// </summary>
	public static class BiblicalEventsFormatUtility
	{
		/// <summary>
		/// The references in the data type (converted to it where needed) as links separated by "; ": the key
		/// references first, then the mentioned ones in italics; each shows the reference rendered in the current culture.
		/// </summary>
		public static ReadOnlyCollection<RichTextElement> FormatReferences(DataType dataType, IEnumerable<DataTypeReference> keyReferences, IEnumerable<DataTypeReference> mentionedReferences)
		{
			List<RichTextElement> list = new List<RichTextElement>();
			AddReferences(list, dataType, keyReferences, false);
			AddReferences(list, dataType, mentionedReferences, true);
			return list.AsReadOnly();
		}

		static void AddReferences(List<RichTextElement> list, DataType dataType, IEnumerable<DataTypeReference> references, bool bMentioned)
		{
			foreach (DataTypeReference reference in EnumerableUtility.EmptyIfNull(references).WhereNotNull()
				.SelectMany(reference => reference.DataType == dataType ? EnumerableUtility.Enumerate(reference) : reference.ConvertTo(dataType)))
			{
				if (list.Count != 0)
					list.Add(new RichTextRun { Text = "; " });
				list.Add(new RichTextReference { IsLink = true, Reference = reference });
				list.Add(new RichTextRun { Text = DataTypeUtility.RenderCurrentCulture(reference, DataTypeRenderStyle.PlainText), FontItalic = bMentioned });
				list.Add(new RichTextEndElement());
			}
		}
	}
}
