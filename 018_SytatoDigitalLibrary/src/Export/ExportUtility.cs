/*
 * Builds export content as flat sequences of rich text elements, where each block is an opening
 * element, its content and a shared end element. GetRichTextForDocument assembles a document's
 * title and body, and for text export it also adds the headers and footers. The citation footer
 * method chooses a footer layout for each export format around shared footer contents, which are
 * stamped with the current time. Extension helpers append paragraphs, rules and resource links to
 * any element collection in the same opener, content, end pattern. Static properties supply
 * default page sizes and colors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Export
{
	public static class ExportUtility
	{
		/// <summary>
		/// Gets the rich text for a document.
		/// </summary>
		/// <param name="document">The <see cref="RichTextDocument"/> to convert to rich text.</param>
		/// <param name="format">The format that the result will be used for.</param>
		/// <returns>The rich text.</returns>
		public static ReadOnlyCollection<RichTextElement> GetRichTextForDocument(RichTextDocument document, ExportFormat format)
		{
			var lstContent = new List<RichTextElement>();

			// Headers and footers go into this list only for text export; for every other format
			// they are left out.
			bool isText = format == ExportFormat.Text;
			bool isHtml = format == ExportFormat.Html;

			if (isText)
			{
				foreach (var header in document.HeadersAndFooters.OfType<RichTextHeader>())
				{
					// each header takes up its own paragraph (by default)
					lstContent.Add(new RichTextParagraph { Margin = new RichTextFrameThickness(0, 0, 0, 20) });
					lstContent.AddRange(header.RichText);
					lstContent.Add(RichTextEndElement.Instance);
				}
			}

			// A null or whitespace-only title adds no heading. Otherwise the trimmed title, for
			// example "  Notes " becoming "Notes", becomes a bold level-1 heading with a border
			// thickness of 1 on one side.
			string strTitle = (document.Title ?? string.Empty).Trim();

			if (strTitle.Length > 0)
			{
				lstContent.Add(new RichTextHeading { Level = 1, BorderThickness = new RichTextFrameThickness(0, 0, 0, 1) });
				lstContent.Add(new RichTextRun { Text = strTitle, FontBold = true});
				lstContent.Add(RichTextEndElement.Instance);
			}

			// HTML takes the document's raw content, and every other format, text included, takes
			// the styled content.
			lstContent.AddRange(isHtml ? document.Content : document.GetStyledContent());

			if (isText)
			{
				foreach (var footer in document.HeadersAndFooters.OfType<RichTextFooter>())
				{
					// each footer takes up its own paragraph (by default)
					lstContent.Add(new RichTextParagraph { Margin = new RichTextFrameThickness(0, 20, 0, 0) });
					lstContent.AddRange(footer.RichText);
					lstContent.Add(RichTextEndElement.Instance);
				}
			}

			return lstContent.AsReadOnly();
		}

		/// <summary>
		/// Text and HTML get one footer holding the shared contents. RTF puts a page label, page
		/// number and separator before those contents. Flow documents get a right-aligned
		/// page-number footer plus a contents footer. iCal and spreadsheets get an empty
		/// collection, and any other value throws ArgumentOutOfRangeException.
		/// </summary>
		public static ReadOnlyCollection<RichTextHeaderOrFooter> GetLorvinix4CitationFooter(ExportFormat fileFormat)
		{
			switch (fileFormat)
			{
				case ExportFormat.Text:
				case ExportFormat.Html:
					{
					    return new RichTextFooter
					    {
					        RichText = GetFooterContents().ToList().AsReadOnly()
					    }.Enumerate<RichTextHeaderOrFooter>().ToList().AsReadOnly();
					}
				default:
				    throw new ArgumentOutOfRangeException("fileFormat");

				case ExportFormat.Rtf:
					{
						// On page 3 this reads as the footnote page label and a space, the number
						// 3, then a period and two spaces, followed by the footer contents.
						var seqContent = new RichTextElement[]
						{
							new RichTextRun { Text = OurResources.ExportFootnotePage + " " },
							new RichTextPageNumber(),
							new RichTextRun { Text = ".  " },
						}.Concat(GetFooterContents());

						return new RichTextFooter { RichText = seqContent.ToList().AsReadOnly() }.Enumerate<RichTextHeaderOrFooter>().ToList().AsReadOnly();
					}
				case ExportFormat.FlowDocument:
					{
						return new RichTextHeaderOrFooter[]
						{
							new RichTextFooter { Alignment = RichTextHeaderOrFooterAlignment.Right, RichText = new RichTextPageNumber().Enumerate<RichTextElement>().ToList().AsReadOnly() },
							new RichTextFooter { RichText = GetFooterContents().ToList().AsReadOnly() },
						}.Enumerate().ToList().AsReadOnly();
					}
				case ExportFormat.iCal:
				case ExportFormat.SpreadSheet:
					return ListUtility.CreateReadOnlyCollection<RichTextHeaderOrFooter>();
			}
		}

		/// <summary>
		/// Each call builds a new array, so the timestamp is taken when the footer is requested.
		/// The end element closes the link after the long application title run, so that title is
		/// the link text and the date follows outside the link.
		/// </summary>
		private static IEnumerable<RichTextElement> GetFooterContents()
		{
			// new Uri throws if this resource string is null or is not an absolute URI, so the
			// application URI resource must be present and well formed.
			string strAppUri = OurResources.ResourceManager.GetString(CommonPaths.ApplicationUriKey);
			Verify.IsNotNull(strAppUri);

			return new RichTextElement[]
						{
							new RichTextRun { Text = OurResources.ExportFootnoteExportedFrom + " " },
							new RichTextUriLink { Uri = new Uri(strAppUri) },
							new RichTextRun { Text = OurResources.ResourceManager.GetString(CommonPaths.LongApplicationTitleKey) },
							RichTextEndElement.Instance,
							new RichTextRun { Text = ", " + RenderAbsoluteFriendlyDateTimeText(Culture.Current.FormatCultureInfo, DateTime.Now) + "." }
						};
		}

		/// <summary>
		/// Render the short time followed by an absolute friendly date in the targeted culture.
		/// </summary>
		/// <param name="cultureInfo">Culture info to use when rendering</param>
		/// <param name="dtValue">DateTime value to render</param>
		/// <returns>string, displaying time and date</returns>
		private static string RenderAbsoluteFriendlyDateTimeText(CultureInfo cultureInfo, DateTime dtValue)
		{
			// {0:t} is the culture's short time pattern, for example 2:30 PM in en-US. A space and
			// the friendly date text follow it.
			return string.Format(
				cultureInfo,
				"{0:t}",
				dtValue) + " " + DateTimeUtility.RenderAbsoluteFriendlyText(cultureInfo, dtValue);
		}

		/// <summary>
		/// Adds a horizontal rule.
		/// </summary>
		/// <param name="listRichText">The rich text.</param>
		/// <param name="fileFormat">Type of the file format.</param>
		public static void AddHorizontalRule(this ICollection<RichTextElement> listRichText, ExportFormat fileFormat)
		{
			// Text gets a literal paragraph made of a newline and three dashes. RTF gets an empty
			// bordered paragraph. Every other format, HTML included, gets an empty bordered
			// section, with margin values of 4 on two sides.
			switch (fileFormat)
			{
				case ExportFormat.Text:
					listRichText.AddParagraph(Environment.NewLine + "---");
					break;
				case ExportFormat.Rtf:
					listRichText.AddEmptyElement(new RichTextParagraph { BorderThickness = new RichTextFrameThickness(0, 1, 0, 0), Margin = new RichTextFrameThickness(0, 4, 0, 4) });
					break;
				default:
					listRichText.AddEmptyElement(new RichTextSection { BorderThickness = new RichTextFrameThickness(0, 0, 0, 1), Margin = new RichTextFrameThickness(0, 4, 0, 4) });
					break;
			}
		}

		public static void AddLineBreakParagraph(this ICollection<RichTextElement> collRichText)
		{
			collRichText.AddEmptyElement(new RichTextParagraph());
		}
		
		public static void AddParagraph(this ICollection<RichTextElement> listRichText, string strText)
		{
			AddParagraph(listRichText, new RichTextParagraph(), strText);
		}

		/// <summary>
		/// The caller's paragraph is added as the opener, so its formatting applies to the text run
		/// up to the end element.
		/// </summary>
		public static void AddParagraph(this ICollection<RichTextElement> listRichText, RichTextParagraph para, string strText)
		{
			listRichText.Add(para);
			listRichText.Add(new RichTextRun { Text = strText });
			listRichText.Add(RichTextEndElement.Instance);
		}

		public static void AddResourceLink(this ICollection<RichTextElement> listRichText, ResourcePosition position, string strText)
		{
			// The link takes the position's own resource id and stores the position as a
			// serialized string, so it carries both the resource and the location within it.
			listRichText.Add(new RichTextResourceLink { ResourceId = position.Resource.ResourceId, Position = position.SaveToString() });
			listRichText.Add(new RichTextRun { Text = strText });
			listRichText.Add(RichTextEndElement.Instance);
		}

		public static void AddResourceLink(this ICollection<RichTextElement> listRichText, DataTypeReference reference, string strResourceId, string strText)
		{
			listRichText.Add(new RichTextResourceLink { Reference = reference, ResourceId = strResourceId });
			listRichText.Add(new RichTextRun { Text = strText });
			listRichText.Add(RichTextEndElement.Instance);
		}

		/// <summary>
		/// The link text is the reference rendered in the current culture with the given style, not
		/// text passed in by the caller.
		/// </summary>
		public static void AddResourceLink(this ICollection<RichTextElement> listRichText, DataTypeReference reference, string strResourceId, DataTypeRenderStyle displayStyle)
		{
			listRichText.Add(new RichTextResourceLink { Reference = reference, ResourceId = strResourceId });
			listRichText.Add(new RichTextRun { Text = DataTypeUtility.RenderCurrentCulture(reference, displayStyle) });
			listRichText.Add(RichTextEndElement.Instance);
		}

		/// <summary>
		/// Gets the default size of the usable page height.
		/// </summary>
		/// <value>size measured in pixels</value>
		public static double DefaultUsablePageHeight
		{
			// Both default dimensions are six inches converted to pixels by LengthUtility, so the
			// default usable area is square.
			get { return LengthUtility.InchesToPixels(6.0); }
		}

		/// <summary>
		/// Gets the default size of the usable page width.
		/// </summary>
		/// <value>size measured in pixels</value>
		public static double DefaultUsablePageWidth
		{
			get { return LengthUtility.InchesToPixels(6.0); }
		}

		/// <summary>
		/// 0xAA is 170 in each of the three channels, which gives a neutral gray.
		/// </summary>
		public static Color32 LightGrayColor
		{
			get { return Color32.FromRgb(0xAA, 0xAA, 0xAA); }
		}

		public static Color32 DarkBlueColor
		{
			get { return Color32.FromRgb(0x00, 0x44, 0x88); }
		}

		public static Color32 LightBlueColor
		{
			get { return Color32.FromRgb(0x15, 0x78, 0x9E); }
		}

		public static Color32 PinkColor
		{
			get { return Color32.FromRgb(0xCC, 0x33, 0x33); }
		}

		/// <summary>
		/// Combines the spreadsheets; returns the first one only.
		/// </summary>
		public static Spreadsheet CombineSpreadsheets(this IEnumerable<Spreadsheet> seqActions)
		{
			// Only the first spreadsheet is kept and the rest are ignored; an empty sequence
			// yields null.
			return seqActions.FirstOrDefault();
		}
	}
}
