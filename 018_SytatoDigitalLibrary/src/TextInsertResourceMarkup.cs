/*
 * Resource markup that inserts rich text at a placement, with a style and a format-inheritance
 * mode. It keeps the rich text as given and also a transformed copy in which each "^n" inside a
 * run becomes a line break. SaveCore writes the three settings as attributes and the serialized
 * rich text as the only child element. Load reads them back and rebuilds the transformed copy from
 * the loaded elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public class TextInsertResourceMarkup : ResourceMarkup
	{
		private const string c_strTextInsertResourceMarkupPlacementName = "text-insert-placement";
		private const string c_strTextInsertResourceMarkupStyleName = "text-insert-style";
		private const string c_strTextInsertResourceMarkupFormatInheritanceName = "text-insert-format-inheritance";
		
		private TextInsertResourceMarkupPlacement m_placement;

		private ReadOnlyCollection<RichTextElement> m_elements;
		private ReadOnlyCollection<RichTextElement> m_insertRichText;

		private TextInsertResourceMarkupStyle m_style;

		private TextInsertResourceMarkupFormatInheritance m_inheritance;

		/// <summary>
		/// The shorter constructors chain to the full one, with Normal for any style or inheritance
		/// they omit.
		/// </summary>
		public TextInsertResourceMarkup(ReadOnlyCollection<RichTextElement> elements, TextInsertResourceMarkupPlacement position) : this(elements, position, TextInsertResourceMarkupStyle.Normal, TextInsertResourceMarkupFormatInheritance.Normal)
		{
		}

		public TextInsertResourceMarkup(ReadOnlyCollection<RichTextElement> elements, TextInsertResourceMarkupPlacement position, TextInsertResourceMarkupStyle style) : this(elements, position, style, TextInsertResourceMarkupFormatInheritance.Normal)
		{
			
		}

		public TextInsertResourceMarkup(ReadOnlyCollection<RichTextElement> elements, TextInsertResourceMarkupPlacement position, TextInsertResourceMarkupStyle style, TextInsertResourceMarkupFormatInheritance formatInheritence)
		{
			if (elements == null)
				throw new ArgumentNullException(nameof(elements));

			m_elements = elements;
			// ToReadOnlyCollection runs the lazy transform once, so each element is cloned a
			// single time here.
			m_insertRichText = TransformInsertedText(m_elements).ToReadOnlyCollection();

			m_placement = position;
			m_style = style;
			m_inheritance = formatInheritence;
		}

		public ReadOnlyCollection<RichTextElement> RichText
		{
			get { return m_elements; } 
		}

		public ReadOnlyCollection<RichTextElement> InsertRichText
		{
			get { return m_insertRichText; }
		}

		public TextInsertResourceMarkupPlacement Placement
		{
			get { return m_placement; }
		}

		public TextInsertResourceMarkupStyle Style
		{
			get { return m_style; }
		}

		public TextInsertResourceMarkupFormatInheritance Inheritance
		{
			get { return m_inheritance; }
		}

		public new TextInsertResourceMarkup Clone()
		{
			return (TextInsertResourceMarkup)base.Clone();
		}

		/// <summary>
		/// Leaves all fields at their defaults, with both collections null, until Load assigns
		/// them.
		/// </summary>
		internal TextInsertResourceMarkup()
		{
		}

		protected override ResourceMarkup CloneCore()
		{
			return new TextInsertResourceMarkup(this);
		}

		/// <summary>
		/// The rich text is serialized to an XML string and parsed back into an XElement so it can
		/// be added as a child node.
		/// </summary>
		protected internal override XElement SaveCore()
		{
			// <TextInsertResourceMarkup text-insert-placement="..." text-insert-style="..." text-insert-format-inheritance="...">
			//   <RichText.../>
			// </TextInsertResourceMarkup>

			XElement xElement = new XElement("TextInsertResourceMarkup",
											new XAttribute(c_strTextInsertResourceMarkupPlacementName, m_placement),
											new XAttribute(c_strTextInsertResourceMarkupStyleName, m_style),
											new XAttribute(c_strTextInsertResourceMarkupFormatInheritanceName, m_inheritance));

			string xml = DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_elements);
			xElement.Add(XElement.Parse(xml));

			return xElement;
		}

		protected override void Load(XElement xElement)
		{
			// <TextInsertResourceMarkup text-insert-placement="..." text-insert-style="..." text-insert-format-inheritance="...">
			//   <RichText.../>
			// </TextInsertResourceMarkup>
			
			string placementString = (string)xElement.Attribute(c_strTextInsertResourceMarkupPlacementName);
			// Each missing attribute falls back to the enum's default value instead of failing, so
			// elements written without these attributes still load.
			m_placement = placementString != null ? EnumUtility.Parse<TextInsertResourceMarkupPlacement>(placementString) : default(TextInsertResourceMarkupPlacement);  //important for backshift support. Just in case older assets surface.

			string styleString = (string)xElement.Attribute(c_strTextInsertResourceMarkupStyleName);
			m_style = styleString != null ? EnumUtility.Parse<TextInsertResourceMarkupStyle>(styleString) : default(TextInsertResourceMarkupStyle);

			string formatInheritanceString = (string)xElement.Attribute(c_strTextInsertResourceMarkupFormatInheritanceName);
			m_inheritance = formatInheritanceString != null ? EnumUtility.Parse<TextInsertResourceMarkupFormatInheritance>(formatInheritanceString) : default(TextInsertResourceMarkupFormatInheritance);

			// FirstNode is the rich text child that SaveCore appends, so any other first node,
			// such as leading text, would be read in its place.
			m_elements = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(xElement.FirstNode.ToString());
			// InsertRichText is derived again from the loaded elements, not read from the XML, so
			// it always follows from RichText.
			m_insertRichText = TransformInsertedText(m_elements).ToReadOnlyCollection();
		}

		/// <summary>
		/// Both collections are cloned element by element, so changes to runs in the copy do not
		/// reach the source markup's elements.
		/// </summary>
		protected TextInsertResourceMarkup(TextInsertResourceMarkup other)
		{
			// deep copy rich text elements
			m_elements = other.m_elements.Select(x => x.Clone()).ToReadOnlyCollection();
			m_insertRichText = other.m_insertRichText.Select(x => x.Clone()).ToReadOnlyCollection();

			m_placement = other.m_placement;
			m_style = other.m_style;
			m_inheritance = other.m_inheritance;
		}

		/// <summary>
		/// Example: a run whose text is "Line one^nLine two" yields a clone with a real line break
		/// between the two parts. The replacement is made on clones, not on the elements passed in.
		/// Elements other than runs, and runs with null text, are cloned unchanged.
		/// </summary>
		private IEnumerable<RichTextElement> TransformInsertedText(IEnumerable<RichTextElement> richText)
		{
			var result = richText.Select(x => x.Clone());
			foreach (var elem in result)
			{
				if (elem is RichTextRun run && run.Text != null)
					run.Text = run.Text.Replace("^n", "\n");
				yield return elem;
			}
		}
	}
}
