using System;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// A passage to put in a diagram: its title and its words (each word's primary and alternate text).
	/// </summary>
	public sealed class SentenceDiagramPassage
	{
		public SentenceDiagramTextData Title { get; set; }

		public System.Collections.ObjectModel.ReadOnlyCollection<SentenceDiagramTextData> Words { get; set; }
	}

	/// <summary>
	/// Helpers for whole diagrams: angles of attached lines and passages laid out as wrapping columns.
	/// </summary>
	public static class SentenceDiagramUtility
	{
		/// <summary>
		/// The gap between passages laid out side by side (and between a diagram and the passages below it).
		/// </summary>
		public const double ParallelWrappingColumnPassageOffset = 20;

		/// <summary>
		/// The angle in degrees, from 0 to 360 and rounded to four places, of the line from the first point to
		/// the second, counter-clockwise from the positive X axis as seen on screen (Y grows downward): a line
		/// straight up gives 90.
		/// </summary>
		public static double ComputeAngle(this Point ptFrom, Point ptTo)
		{
			double fAngle = MathUtility.RadiansToDegrees(Math.Atan2(ptFrom.Y - ptTo.Y, ptTo.X - ptFrom.X));
			if (fAngle < 0)
				fAngle += 360;
			return Math.Round(fAngle, HitTestUtility.MaxPrecision) % 360;
		}

		/// <summary>
		/// Where the next passage goes: at the left, below everything the diagram holds (the top for an empty one).
		/// </summary>
		public static Point GetNextPassageInsertionPosition(SentenceDiagram diagram)
		{
			Rect rect = diagram.RootShape.GetBounds();
			return rect.IsEmpty ? new Point(0, 0) : new Point(0, rect.Bottom + ParallelWrappingColumnPassageOffset);
		}

		/// <summary>
		/// Adds the passage at the point: its title as a text shape, and below it its words as a wrapping column
		/// of the given width. Words in a right-to-left language make a right-to-left column; Greek and Hebrew
		/// words take the given default fonts.
		/// </summary>
		public static void AddPassageAsWrappingColumn(SentenceDiagram diagram, SentenceDiagramPassage passage, Point ptInsert, double fWidth,
			DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, FontFamilyInfo infoDefaultGreekFont,
			FontFamilyInfo infoDefaultHebrewFont, out TextShape textShape, out WrappingColumnShape wrappingColumnShape)
		{
			if (diagram == null)
				throw new ArgumentNullException(nameof(diagram));
			if (passage == null)
				throw new ArgumentNullException(nameof(passage));

			textShape = TextShape.Create(style, settingsDisplay);
			SetText(textShape, passage.Title);
			diagram.RootShape.Adopt(textShape, ptInsert);

			var words = (passage.Words ?? Enumerable.Empty<SentenceDiagramTextData>()).ToList();
			LanguageName? language = words.Select(x => x.PrimaryLanguage).FirstOrDefault(x => x.HasValue);
			bool bRightToLeft = language.HasValue && language.Value.IsRightToLeft();

			DiagramShapeStyleData styleWords = style.Clone();
			FontFamilyInfo infoFont = language.HasValue && language.Value.Language == "he" ? infoDefaultHebrewFont :
				language.HasValue && language.Value.Language == "grc" || language.HasValue && language.Value.Language == "el" ? infoDefaultGreekFont : null;
			if (infoFont != null)
				styleWords.TextPrimaryFontInfo = infoFont;

			var listWords = words.Select(x =>
			{
				TextShape word = TextShape.Create(styleWords, settingsDisplay, TextShapeMode.WrappingColumn);
				SetText(word, x);
				return word;
			}).ToList();

			DiagramShapeCreationOptions options = bRightToLeft ? DiagramShapeCreationOptions.RightToLeft : DiagramShapeCreationOptions.None;
			var chain = new WrappingColumnChain(new Point(0, 0), listWords);
			wrappingColumnShape = new WrappingColumnShape(options, styleWords, settingsDisplay, fWidth, new[] { chain });

			Rect rectTitle = textShape.GetBounds();
			double fTop = ptInsert.Y + (rectTitle.IsEmpty ? 0 : rectTitle.Height);
			diagram.RootShape.Adopt(wrappingColumnShape, new Point(ptInsert.X, fTop));
		}

		static void SetText(TextShape textShape, SentenceDiagramTextData data)
		{
			if (data == null)
				return;
			textShape.SetText(data.Primary ?? "", TextLineKind.Primary);
			textShape.SetText(data.Alternate ?? "", TextLineKind.Alternate);
			if (data.RichTextData != null)
				textShape.SetRichTextData(data.RichTextData);
		}
	}
}
