/*
 * Holds a primary and an alternate line of text as one diagram shape, measures them lazily and
 * lays them out as stacked text parts over a padded background rectangle with nine attachment
 * points and two horizontal resize handles. Most queries first call UpdateMeasurement, which
 * compares a cached TextMeasurement with the current text, wrap width, style and display mode, and
 * only on a difference rebuilds the line dimensions, then the attachment points, then the parts.
 * Every part is placed relative to the active attachment point, which sits at the origin, so
 * switching attachment shifts the shape's origin rather than the text. Resizing changes only the
 * wrap width, and height always follows from the measured text. In WrappingColumn mode padding
 * stays zero, there are no resize handles and no attachment points are exposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Windows;
using System.Windows.Media;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;

using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	using TextAlignment = System.Windows.TextAlignment;

	[ObjectiveCVisible]
	public sealed class TextShape : DiagramShape
	{
		/// <summary>
		/// Immutable record of every input used by the last measurement plus the resulting text
		/// size; UpdateMeasurement treats the cache as valid only while IsCurrentWith returns true.
		/// </summary>
		private class TextMeasurement
		{
			public TextMeasurement(String strPrimary, String strAlternate, Double fWrapWidth, Double fFontSize, FontFamilyInfo infoPrimaryFont, FontFamilyInfo infoAlternateFont, FontStyle fontStyle, FontWeight fontWeight, Boolean bUnderline, TextAlignment alignment, Color32 color, TextDisplayMode displayMode, Size sizeComputed)
			{
				this.m_strPrimary = strPrimary;
				this.m_strAlternate = strAlternate;
				this.m_fWrapWidth = fWrapWidth;
				this.m_fFontSize = fFontSize;
				this.m_infoPrimaryFont = infoPrimaryFont;
				this.m_infoAlternateFont = infoAlternateFont;
				this.m_fontStyle = fontStyle;
				this.m_fontWeight = fontWeight;
				this.m_bUnderline = bUnderline;
				this.m_alignment = alignment;
				this.m_color = color;
				this.m_displayMode = displayMode;
				this.m_sizeComputed = sizeComputed;
			}

			/// <summary>
			/// Size of the measured text alone, without padding; callers add twice the padding on
			/// each axis to get the background size.
			/// </summary>
			public Size ComputedSize
			{
				get { return this.m_sizeComputed; }
			}

			/// <summary>
			/// Compares against the raw text fields rather than the AlternateText property, and
			/// against the effective font style, weight and underline, which already reflect the
			/// hint flag; any difference makes UpdateMeasurement rebuild the layout.
			/// </summary>
			public Boolean IsCurrentWith(TextShape text)
			{
				return ((this.m_strPrimary == text.m_strPrimaryText) &&
						(this.m_strAlternate == text.m_strAlternateText) &&
						(this.m_fWrapWidth == text.m_fWrapWidth) &&
						(this.m_fFontSize == text.Style.TextSize) &&
						(this.m_infoPrimaryFont == text.Style.TextPrimaryFontInfo) &&
						(this.m_infoAlternateFont == text.Style.TextAlternateFontInfo) &&
						(this.m_fontStyle == text.GetFontStyle()) &&
						(this.m_fontWeight == text.GetFontWeight()) &&
						(this.m_bUnderline == text.GetIsUnderlined()) &&
						(this.m_alignment == text.Style.TextAlignment) &&
						(this.m_displayMode == text.DisplaySettings.TextDisplayMode) &&
						(this.m_color == text.Style.TextForeground));
			}

			private readonly System.Windows.Size m_sizeComputed;

			private readonly String m_strPrimary;
			private readonly String m_strAlternate;
			private readonly Double m_fWrapWidth;
			private readonly Double m_fFontSize;
			private readonly FontFamilyInfo m_infoPrimaryFont;
			private readonly FontFamilyInfo m_infoAlternateFont;
			private readonly FontStyle m_fontStyle;
			private readonly FontWeight m_fontWeight;
			private readonly Boolean m_bUnderline;
			private readonly TextAlignment m_alignment;
			private readonly TextDisplayMode m_displayMode;
			private readonly Sytato.Utility.Color32 m_color;
		};


		/// <summary>
		/// Base wrap width for a text size of 10; GetScaledDefaultWrapWidth scales it linearly with
		/// the style's text size.
		/// </summary>
		private const Double c_fDefaultWrapWidth = 192;
		/// <summary>
		/// Added on both the left and right of the text, so the background is the text width plus
		/// 8.
		/// </summary>
		private const Double c_fDefaultPaddingX = 4;
		/// <summary>
		/// Added above and below the text, so the background is the text height plus 4.
		/// </summary>
		private const Double c_fDefaultPaddingY = 2;

		private const TextAttachmentPoint c_attachmentTextDefault = TextAttachmentPoint.BottomMiddle;

		/// <summary>
		/// One entry per TextAttachmentPoint, filled by UpdateAttachmentPoints; points are in local
		/// coordinates with the background's top-left at (0, 0), and entries are reused so their
		/// Ids stay stable across re-measurement.
		/// </summary>
		private readonly Dictionary<TextAttachmentPoint, AttachmentPoint> m_dictAttachments;

		private readonly TextShapeMode m_textShapeMode;
		private readonly Double m_fPaddingX;
		private readonly Double m_fPaddingY;

		/// <summary>
		/// Both stay null in WrappingColumn mode, where no resize handles are shown.
		/// </summary>
		private readonly ResizePoint m_resizePointLeft;
		private readonly ResizePoint m_resizePointRight;

		/// <summary>
		/// Rebuilt by UpdateParts; set to null whenever that line is not measured for the current
		/// display mode.
		/// </summary>
		private TextPart m_partPrimary;
		private TextPart m_partAlternate;

		/// <summary>
		/// The attachment point that lies at the shape's origin; all parts are offset by its local
		/// position.
		/// </summary>
		private TextAttachmentPoint m_attachmentText;

		private RectanglePart m_partBackground;

		private String m_strPrimaryText;
		private String m_strAlternateText;
		/// <summary>
		/// Set only through SetRichTextData and reset to null by any change made through the text
		/// setters.
		/// </summary>
		private ReadOnlyCollection<RichTextElement> m_listRichTextData;

		private Double m_fWrapWidth;
		private Boolean m_bIsHintText;

		/// <summary>
		/// Null until the first UpdateMeasurement; SetActiveAttachmentPointCore sets it to null to
		/// force a full rebuild.
		/// </summary>
		private TextMeasurement m_measurement;

		/// <summary>
		/// Null when the matching line is not displayed; GetTextArea and UpdateParts use null to
		/// mean the line is absent.
		/// </summary>
		private ITextDimensions m_dimensionsPrimary;
		private ITextDimensions m_dimensionsAlternate;

		/// <summary>
		/// Background rectangle from the previous layout, in attachment-relative coordinates;
		/// UpdateParts compares it with the new one to move child shapes that sat on its edges.
		/// </summary>
		private System.Nullable<System.Windows.Rect> m_rectBackground;

		public static TextShape Create(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay)
		{
			return new TextShape(style, settingsDisplay, TextShapeMode.Normal);
		}

		public static TextShape Create(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, TextShapeMode mode)
		{
			return new TextShape(style, settingsDisplay, mode);
		}

		/// <summary>
		/// Null is rejected; a real change clears the hint flag and any rich text, while assigning
		/// the same value does nothing, so the hint flag survives it.
		/// </summary>
		public String PrimaryText
		{
			get { return this.m_strPrimaryText; }
			set
			{
				Verify.IsNotNull(value);
				if (this.m_strPrimaryText != value)
				{
					this.m_bIsHintText = false;
					this.m_strPrimaryText = value;
					this.ClearRichTextData();
					this.RaiseRenderingChanged();
				}
			}
		}

		/// <summary>
		/// While the shape shows hint text the getter returns the primary string, so both lines
		/// read as the hint.
		/// </summary>
		public String AlternateText
		{
			get { return (this.IsHintText) ? this.m_strPrimaryText : this.m_strAlternateText; }
			set
			{
				Verify.IsNotNull(value);
				if (this.m_strAlternateText != value)
				{
					// The primary string holds the hint text, so it is blanked before the hint
					// flag is cleared to keep the hint from becoming real primary text.
					if (this.m_bIsHintText)
						this.m_strPrimaryText = "";
					this.m_bIsHintText = false;
					this.m_strAlternateText = value;
					this.ClearRichTextData();
					this.RaiseRenderingChanged();
				}
			}
		}

		public ReadOnlyCollection<RichTextElement> RichTextData
		{
			get { return this.m_listRichTextData; }
		}

		/// <summary>
		/// No clamping here; only ResizeCore enforces the 20-unit minimum.
		/// </summary>
		public Double WrapWidth
		{
			get { return m_fWrapWidth; }
			set
			{
				if (this.m_fWrapWidth != value)
				{
					this.m_fWrapWidth = value;
					this.RaiseRenderingChanged();
				}
			}
		}

		/// <summary>
		/// Changes no strings; it switches fonts to italic, normal weight and no underline, uses a
		/// dark gray brush, and limits measurement to the primary line.
		/// </summary>
		public Boolean IsHintText
		{
			get { return this.m_bIsHintText; }
			set
			{
				if (this.m_bIsHintText != value)
				{
					this.m_bIsHintText = value;
					this.RaiseRenderingChanged();
				}
			}
		}

		public WrappingColumnChain Chain { get; set; }

		/// <summary>
		/// Zero in WrappingColumn mode, because that constructor path never assigns the padding
		/// fields.
		/// </summary>
		public Double TextPaddingX { get { return this.m_fPaddingX; } }

		public Double TextPaddingY { get { return this.m_fPaddingY; } }

		public Double GetRenderingFontSize(TextLineKind textLineKind)
        {
            Double fFontSize;

            if (textLineKind == TextLineKind.Primary)
            {
                var major = TextDisplayModeUtility.GetMajorLine(this.DisplaySettings.TextDisplayMode);
                if(!this.IsHintText && (major==TextLineKind.Alternate && major != null))
                {
                    fFontSize = this.Style.TextSize - 2;
                }
                else
                {
                    fFontSize = this.Style.TextSize;
                }
            }
            else // alternate
            {
                var major = TextDisplayModeUtility.GetMajorLine(this.DisplaySettings.TextDisplayMode);
                if(major==TextLineKind.Alternate && major != null)
                {
                    fFontSize = this.Style.TextSize;
                }
                else
                {
                    fFontSize = this.Style.TextSize - 2;
                }
            }
            // For two specific font families the size is enlarged by a factor of 1.33, so 12
            // becomes 15.96 and 10 becomes 13.3; the check looks at every family name the font
            // family lists.
            if(this.GetFontFamily(textLineKind).FamilyNames.Any(x => x.Value == "SBL Hebrew" || x.Value == "Estrangelo Edessa"))
            {
                Double fScale = 1.33;
                return fFontSize * fScale;
            }
            else
            {
                return fFontSize;
            }
        }

		public System.Windows.Media.FontFamily GetFontFamily(TextLineKind textLineKind)
		{
			return ((textLineKind == TextLineKind.Primary) ? this.Style.TextPrimaryFontInfo : this.Style.TextAlternateFontInfo).FontFamily;
		}

		/// <summary>
		/// Goes through the properties, so for the alternate line it returns the primary (hint)
		/// string while hint text is shown.
		/// </summary>
		public String GetText(TextLineKind textLineKind)
		{
			return ((textLineKind == TextLineKind.Primary) ? this.PrimaryText : this.AlternateText);
		}

		/// <summary>
		/// Uses the property setters, so this also clears rich text data and the hint flag whenever
		/// the text changes.
		/// </summary>
		public void SetText(String strText, TextLineKind textLineKind)
		{
			if (textLineKind == TextLineKind.Primary)
				this.PrimaryText = strText;
			else
				this.AlternateText = strText;
		}

		/// <summary>
		/// Stores the list as given without raising a rendering change or invalidating the
		/// measurement.
		/// </summary>
		public void SetRichTextData(ReadOnlyCollection<RichTextElement> listRichTextData)
		{
			this.m_listRichTextData = listRichTextData;
		}

		/// <summary>
		/// Hit-tests which line a point belongs to, with the point in the same attachment-relative
		/// coordinates as the parts. In two-line modes the point is compared with the bottom of
		/// whichever line is drawn on top; with hint text only the primary line exists, so it
		/// always wins.
		/// </summary>
		public TextLineKind? GetLineKind(System.Windows.Point pt)
		{
			this.UpdateMeasurement();
			switch (this.DisplaySettings.TextDisplayMode)
			{
				case TextDisplayMode.PrimaryOnly:
					return TextLineKind.Primary;

				case TextDisplayMode.AlternateOnly:
					return TextLineKind.Alternate;

				case TextDisplayMode.PrimaryAlternateBelow:
				case TextDisplayMode.AlternatePrimaryAbove:
					if (this.IsHintText)
						return TextLineKind.Primary;
					else
						return (pt.Y < this.m_partPrimary.GetBounds().Bottom) ? TextLineKind.Primary : TextLineKind.Alternate;

				case TextDisplayMode.PrimaryAlternateAbove:
				case TextDisplayMode.AlternatePrimaryBelow:
					if (this.IsHintText)
						return TextLineKind.Primary;
					else
						return (pt.Y < this.m_partAlternate.GetBounds().Bottom) ? TextLineKind.Alternate : TextLineKind.Primary;

				case TextDisplayMode.Hidden:
					return null;

				// Any display mode not listed is treated as an error rather than guessed.
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Top-left of that line's bounds; fails the Verify in GetTextArea when that line is not
		/// displayed.
		/// </summary>
		public Point GetTextStart(TextLineKind textLineKind)
		{
			return this.GetTextArea(textLineKind).TopLeft;
		}

		/// <summary>
		/// At least one line must be measured, so this fails when the mode is Hidden and the shape
		/// is not showing hint text; with both lines present it returns the union of their bounds.
		/// </summary>
		public Rect GetTextArea()
		{
			this.UpdateMeasurement();
			Verify.IsFalse(this.m_dimensionsPrimary == null && this.m_dimensionsAlternate == null);
			return (this.m_dimensionsPrimary != null && this.m_dimensionsAlternate == null) ? this.m_partPrimary.GetBounds() :
				   (this.m_dimensionsAlternate != null && this.m_dimensionsPrimary == null) ? this.m_partAlternate.GetBounds() :
				   Rect.Union(this.m_partPrimary.GetBounds(), this.m_partAlternate.GetBounds());
		}

		public Rect GetTextArea(TextLineKind textLineKind)
		{
			this.UpdateMeasurement();
			switch (textLineKind)
			{
				case TextLineKind.Primary:
					Verify.IsTrue(this.m_dimensionsPrimary != null);
					return this.m_partPrimary.GetBounds();
				case TextLineKind.Alternate:
					Verify.IsTrue(this.m_dimensionsAlternate != null);
					return this.m_partAlternate.GetBounds();
				default:
					throw new ArgumentOutOfRangeException("textLineKind");
			}
		}

		/// <summary>
		/// Restores state from a snapshot but leaves the measurement and attachment dictionary
		/// empty, so the first query rebuilds the layout; padding and resize points follow the same
		/// mode rule as the other constructor.
		/// </summary>
		internal TextShape(TextShapeSnapshot snapshot)
			: base(snapshot)
		{
			this.m_dictAttachments = new Dictionary<TextAttachmentPoint, AttachmentPoint>();
			this.m_attachmentText = snapshot.AttachmentText;
			this.m_strAlternateText = snapshot.AlternateText;
			this.m_bIsHintText = snapshot.IsHintText;
			this.m_strPrimaryText = snapshot.PrimaryText;
			this.m_listRichTextData = snapshot.RichTextData;
			this.m_textShapeMode = snapshot.TextShapeMode;
			this.m_fWrapWidth = snapshot.WrapWidth;
			if (this.m_textShapeMode != TextShapeMode.WrappingColumn)
			{
				this.m_fPaddingX = c_fDefaultPaddingX;
				this.m_fPaddingY = c_fDefaultPaddingY;
				this.m_resizePointLeft = new ResizePoint(new System.Windows.Point());
				this.m_resizePointRight = new ResizePoint(new System.Windows.Point());
			}
		}

		public TextAttachmentPoint ActiveTextAttachmentPoint
		{
			get { return this.m_attachmentText; }
		}

		public TextShapeMode Mode
		{
			get { return this.m_textShapeMode; }
		}

		/// <summary>
		/// Measuring first guarantees the dictionary holds all nine points, so the lookup finds any
		/// TextAttachmentPoint.
		/// </summary>
		public Int32 GetAttachmentPointId(TextAttachmentPoint point)
		{
			this.UpdateMeasurement();
			return this.m_dictAttachments[point].Id;
		}

		/// <summary>
		/// Handle locations are the ones UpdateParts last placed on the background's vertical
		/// middle; any other id throws.
		/// </summary>
		protected override Point GetResizeHandleLocationCore(Int32 nResizeHandleId)
		{
			if (nResizeHandleId == this.m_resizePointLeft.Id)
				return this.m_resizePointLeft.CurrentLocation;
			else if (nResizeHandleId == this.m_resizePointRight.Id)
				return this.m_resizePointRight.CurrentLocation;
			else
				throw new InvalidOperationException();
		}

        /// <summary>
        /// Dragging the right handle by +X widens the wrap width and dragging the left one by +X
        /// narrows it; GetResizeOffset corrects for the gap between the drawn background and the
        /// wrap width. For example, with a wrap width of 192, a measured width of 100, padding 4
        /// and a centered attachment, dragging the right handle by 30 adds 30 - 42, giving 180.
        /// </summary>
        protected override Vector ResizeCore(Int32 nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{
            Double fOldWrapWidth = this.m_fWrapWidth;

            if (nResizeHandleId == this.m_resizePointLeft.Id)
                this.m_fWrapWidth -= (vectOffset.X - this.GetResizeOffset(this.IsAttachedRight()));
            else if (nResizeHandleId == this.m_resizePointRight.Id)
                this.m_fWrapWidth += (vectOffset.X + this.GetResizeOffset(this.IsAttachedLeft()));
            // Keeps the wrap width at 20 or more, whatever the drag.
            this.m_fWrapWidth = Math.Max(20, this.m_fWrapWidth);

            // Rebuilds the parts from the cached measurement, whose dimensions were measured with
            // the wrap width in place before this call; the single-line test below reads those
            // parts.
            UpdateParts();
            Double fPrimaryWidth = GetSingleLineWidth(this.m_partPrimary);
            Double fAlternateWidth = GetSingleLineWidth(this.m_partAlternate);
            // Runs only when the width grew and both lines exist as single lines; the wrap width
            // then becomes the wider line or the scaled default, whichever is larger.
            if ((fPrimaryWidth > 0) && (fAlternateWidth > 0) && (fOldWrapWidth < this.m_fWrapWidth))
            {
                // snap back to default wrap if both primary and alternate lines are only 1 line high.
                this.m_fWrapWidth = Math.Max(Math.Max(fPrimaryWidth, fAlternateWidth), GetScaledDefaultWrapWidth());
                UpdateParts();
            }

            // Only horizontal movement is reported back, since height cannot be resized.
            return new Vector(vectOffset.X, 0);
        }

		/// <summary>
		/// Needs m_measurement to be set. With a measured width of 100, padding 4 and wrap width
		/// 192, a side-attached shape gets 108 - 192 = -84, while a centered one gets 54 - 96 =
		/// -42, because its width changes on both sides.
		/// </summary>
		private Double GetResizeOffset(Boolean bIsSideAttached)
		{
			if (bIsSideAttached)
			{
				Size size = this.m_measurement.ComputedSize;

				return (size.Width + (this.m_fPaddingX * 2)) - this.m_fWrapWidth;
			}
			else
			{
				return ((this.m_measurement.ComputedSize.Width / 2) + this.m_fPaddingX) - (this.m_fWrapWidth / 2);
			}
		}

		/// <summary>
		/// Looks up the point with the given id (First throws when none matches, including a null
		/// id). It shifts the origin by the distance between the old and new points so the text
		/// stays put on the canvas, and moves the stored background the opposite way. For example,
		/// going from BottomMiddle (54, 24) to TopLeft (0, 0) gives a delta of (-54, -24), and the
		/// old background at (-54, -24) moves to (0, 0). That matches the new layout, so
		/// UpdateParts moves no child shapes.
		/// </summary>
		protected override void SetActiveAttachmentPointCore(Int32? nAttachmentPointId)
		{
			this.UpdateMeasurement();

			TextAttachmentPoint newAttachment = this.m_dictAttachments.First(pair => pair.Value.Id == nAttachmentPointId).Key;
			if (this.m_attachmentText != newAttachment)
			{
				Point oldLocation = this.m_dictAttachments[this.m_attachmentText].Point;
				this.m_attachmentText = newAttachment;
				Point newLocation = this.m_dictAttachments[this.m_attachmentText].Point;

				Vector vectDelta = (newLocation - oldLocation);
				this.ShiftOrigin(vectDelta);

				Verify.IsTrue(this.m_rectBackground.HasValue);
				Rect rectBackgroundShifted = this.m_rectBackground.Value;
				rectBackgroundShifted.Offset(-vectDelta);
				this.m_rectBackground = rectBackgroundShifted;

				this.m_measurement = null;
				this.UpdateMeasurement();
			}
		}

		/// <summary>
		/// Sets the wrap width directly, with no minimum and no rendering notification.
		/// </summary>
		protected override void SetWidthCore(Double fWidth)
		{
			this.m_fWrapWidth = fWidth;
		}


		protected override void SetHeightCore(Double fHeight)
		{
			// this does nothing. The height is based on the text.
		}

		/// <summary>
		/// Re-measuring before raising the event lets listeners see the new layout.
		/// </summary>
		protected override void OnStyleChanged()
		{
			this.UpdateMeasurement();
			this.RaiseRenderingChanged();
		}

		protected override void OnDisplaySettingsChanged()
		{
			this.UpdateMeasurement();
			this.RaiseRenderingChanged();
		}

		/// <summary>
		/// WrappingColumn shapes have no default attachment; otherwise the bottom middle point is
		/// used.
		/// </summary>
		protected override Int32? GetDefaultAttachmentPointIdCore()
		{
			if (this.m_textShapeMode == TextShapeMode.WrappingColumn)
				return null;

			this.UpdateMeasurement();

			return this.m_dictAttachments[TextAttachmentPoint.BottomMiddle].Id;
		}

		protected override Int32? GetActiveAttachmentPointIdCore()
		{
			this.UpdateMeasurement();

			return this.m_dictAttachments[this.m_attachmentText].Id;
		}

		/// <summary>
		/// Yields the background first, then each displayed line. Outside WrappingColumn mode it
		/// also yields the attachment handle at the origin, which is the active attachment point,
		/// and a resize handle for each side that is not attached.
		/// </summary>
		protected override IEnumerable<DiagramPart> GetPartsCore()
		{
			this.UpdateMeasurement();

			yield return this.m_partBackground;

			if (this.m_partPrimary != null)
			{
				yield return this.m_partPrimary;
			}

			if (this.m_partAlternate != null)
			{
				yield return this.m_partAlternate;
			}

			if (this.m_textShapeMode != TextShapeMode.WrappingColumn)
			{
				yield return new AttachmentHandlePart(this.m_dictAttachments[this.m_attachmentText].Id, new Point());
				if (!this.IsAttachedLeft())
					yield return new ResizeHandlePart(this.m_resizePointLeft.Id, this.m_resizePointLeft.CurrentLocation);
				if (!this.IsAttachedRight())
					yield return new ResizeHandlePart(this.m_resizePointRight.Id, this.m_resizePointRight.CurrentLocation);
			}
		}

		/// <summary>
		/// All nine points, in a fixed order, translated so the active point lies at the origin;
		/// WrappingColumn mode exposes none.
		/// </summary>
		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{
			if (this.m_textShapeMode == TextShapeMode.WrappingColumn)
				return ListUtility.CreateReadOnlyCollection<AttachmentPoint>();

			this.UpdateMeasurement();

			return EnumerableUtility.Enumerate(TextAttachmentPoint.BottomMiddle, TextAttachmentPoint.CenterMiddle, TextAttachmentPoint.TopMiddle, TextAttachmentPoint.CenterLeft, TextAttachmentPoint.CenterRight, TextAttachmentPoint.TopLeft, TextAttachmentPoint.TopRight, TextAttachmentPoint.BottomLeft, TextAttachmentPoint.BottomRight)
				.Select(attachment => this.TransformAttachmentPoint(this.m_dictAttachments[attachment]));
		}

		/// <summary>
		/// The snapshot omits the measurement and layout, which the snapshot constructor rebuilds
		/// on first use.
		/// </summary>
		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{
			return new TextShapeSnapshot()
			{
				AttachmentText = this.m_attachmentText,
				AlternateText = this.m_strAlternateText,
				IsHintText = this.m_bIsHintText,
				PrimaryText = this.m_strPrimaryText,
				RichTextData = this.m_listRichTextData,
				TextShapeMode = this.m_textShapeMode,
				WrapWidth = this.m_fWrapWidth
			};
		}

		/// <summary>
		/// The factory ignores its options and always builds a Normal-mode shape.
		/// </summary>
		public static DiagramShapeKind TextShapeKind = new DiagramShapeKind("Text", false,
			(options, style, settings) => new TextShape(style, settings, TextShapeMode.Normal));

		/// <summary>
		/// GetScaledDefaultWrapWidth reads Style, so it relies on the base constructor having set
		/// the style. WrappingColumn shapes attach at the top-left, keep zero padding and get no
		/// resize points.
		/// </summary>
		private TextShape(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, TextShapeMode textShapeMode)
			: base(DiagramShapeCreationOptions.None, style, SupportedShapeStyles.Text, settingsDisplay)
		{
			this.m_textShapeMode = textShapeMode;
			this.m_dictAttachments = new Dictionary<TextAttachmentPoint, AttachmentPoint>();
			this.m_strPrimaryText = "";
			this.m_strAlternateText = "";
			this.m_fWrapWidth = this.GetScaledDefaultWrapWidth();
			if (this.m_textShapeMode == TextShapeMode.WrappingColumn)
			{
				this.m_attachmentText = TextAttachmentPoint.TopLeft;
			}
			else
			{
				this.m_attachmentText = c_attachmentTextDefault;
				this.m_fPaddingX = c_fDefaultPaddingX;
				this.m_fPaddingY = c_fDefaultPaddingY;
				this.m_resizePointLeft = new ResizePoint(new System.Windows.Point());
				this.m_resizePointRight = new ResizePoint(new System.Windows.Point());
			}
		}

		/// <summary>
		/// Middle points count as neither left- nor right-attached, so both resize handles are
		/// shown for them.
		/// </summary>
		private Boolean IsAttachedRight()
		{
			return ((this.m_attachmentText == TextAttachmentPoint.TopRight) ||
					(this.m_attachmentText == TextAttachmentPoint.CenterRight) ||
					(this.m_attachmentText == TextAttachmentPoint.BottomRight));
		}

		private Boolean IsAttachedLeft()
		{
			return ((this.m_attachmentText == TextAttachmentPoint.TopLeft) ||
					(this.m_attachmentText == TextAttachmentPoint.CenterLeft) ||
					(this.m_attachmentText == TextAttachmentPoint.BottomLeft));

		}

		/// <summary>
		/// The primary line is measured when hint text is shown or the mode shows primary text, and
		/// the alternate line only without hint text and in modes that show it. Two lines combine
		/// as the larger width and the summed height, so 80x16 and 100x14 give 100x30; when neither
		/// line is measured the size is 0x0. Attachment points are rebuilt before parts because
		/// UpdateParts reads the dictionary.
		/// </summary>
		private void UpdateMeasurement()
		{
			if (this.m_measurement == null || !this.m_measurement.IsCurrentWith(this))
			{
				Size? sizeText = null;

				if (this.IsHintText || (this.DisplaySettings.TextDisplayMode != TextDisplayMode.Hidden && this.DisplaySettings.TextDisplayMode != TextDisplayMode.AlternateOnly))
				{
					this.m_dimensionsPrimary = this.CreateTextDimensions(TextLineKind.Primary);

					sizeText = new Size(this.m_dimensionsPrimary.Width, this.m_dimensionsPrimary.Height);
				}
				else
				{
					this.m_dimensionsPrimary = null;
				}

				if ((!this.IsHintText) && (this.DisplaySettings.TextDisplayMode != TextDisplayMode.Hidden) && (this.DisplaySettings.TextDisplayMode != TextDisplayMode.PrimaryOnly))
				{
					this.m_dimensionsAlternate = this.CreateTextDimensions(TextLineKind.Alternate);

					if (sizeText != null)
					{
						sizeText = new Size(Math.Max(this.m_dimensionsAlternate.Width, this.m_dimensionsPrimary.Width),
											this.m_dimensionsPrimary.Height + this.m_dimensionsAlternate.Height);
					}
					else
					{
						sizeText = new Size(this.m_dimensionsAlternate.Width, this.m_dimensionsAlternate.Height);
					}
				}
				else
				{
					this.m_dimensionsAlternate = null;
				}

				this.m_measurement = new TextMeasurement(this.m_strPrimaryText, this.m_strAlternateText, this.WrapWidth, this.Style.TextSize, this.Style.TextPrimaryFontInfo, this.Style.TextAlternateFontInfo, this.GetFontStyle(), this.GetFontWeight(),
									  this.GetIsUnderlined(), this.Style.TextAlignment, this.Style.TextForeground, this.DisplaySettings.TextDisplayMode, sizeText.GetValueOrDefault());

				this.UpdateAttachmentPoints();
				this.UpdateParts();
			}
		}

		private void UpdateParts()
		{
			AttachmentPoint attachment = this.m_dictAttachments[this.m_attachmentText];

			Size size = this.m_measurement.ComputedSize;
			Double fWidth = (size.Width + (this.m_fPaddingX * 2));

			PartPurpose purposeBackground = (this.m_textShapeMode == TextShapeMode.WrappingColumn) ? PartPurpose.Selection | PartPurpose.HorizontalAlignmentCenter : PartPurpose.Selection;
			PartPurpose purposeText = (this.m_textShapeMode == TextShapeMode.WrappingColumn) ? PartPurpose.Structure | PartPurpose.HorizontalAlignmentCenter : PartPurpose.Structure;

			System.Nullable<Rect> rectBackgroundOld = this.m_rectBackground;

			Rect rectBackground = new Rect(new Size(fWidth, this.m_measurement.ComputedSize.Height + (this.m_fPaddingY * 2)));
			rectBackground.Offset(-attachment.Point.X, -attachment.Point.Y);
			this.m_partBackground = new RectanglePart(purposeBackground, rectBackground);
			this.m_rectBackground = rectBackground;
			if (this.m_textShapeMode != TextShapeMode.WrappingColumn)
			{
				// Resize handles sit at the vertical middle of the background's left and right
				// edges.
				Double fOffsetY = rectBackground.Top + rectBackground.Height / 2;
				this.m_resizePointLeft.MoveTo(new Point(rectBackground.Left, fOffsetY));
				this.m_resizePointRight.MoveTo(new Point(rectBackground.Right, fOffsetY));
			}

			TextDisplayMode mode = this.DisplaySettings.TextDisplayMode;

			ITextDimensions dimensionsCurrentPrimary = this.m_dimensionsPrimary;
			ITextDimensions dimensionsCurrentAlternate = this.m_dimensionsAlternate;
			if (dimensionsCurrentPrimary == null)
			{
				this.m_partPrimary = null;
			}
			else
			{
				Double fX = ((fWidth / 2) - (dimensionsCurrentPrimary.Width / 2));
				Double fY = 0;

				if (!this.IsHintText)
				{
					switch (mode)
					{
						case TextDisplayMode.PrimaryAlternateAbove:
						case TextDisplayMode.AlternatePrimaryBelow:
							fY = dimensionsCurrentAlternate.Height;
							break;
					}
				}

				fY += this.m_fPaddingY;

				this.m_partPrimary = new TextPart(purposeText, new System.Windows.Point(fX - attachment.Point.X, fY - attachment.Point.Y), dimensionsCurrentPrimary, TextLineKind.Primary);
			}

			if (dimensionsCurrentAlternate == null)
			{
				this.m_partAlternate = null;
			}
			else
			{
				Double fX = ((fWidth / 2) - (dimensionsCurrentAlternate.Width / 2));
				Double fY = ((mode == TextDisplayMode.PrimaryAlternateBelow) || (mode == TextDisplayMode.AlternatePrimaryAbove)) ? dimensionsCurrentPrimary.Height : 0;

				fY += this.m_fPaddingY;

				this.m_partAlternate = new TextPart(purposeText, new System.Windows.Point(fX - attachment.Point.X, fY - attachment.Point.Y), dimensionsCurrentAlternate, TextLineKind.Alternate);
			}

			// Child shapes lying on an edge of the previous background are moved onto the same
			// edge of the new one. The Except calls put a child touching two edges, such as at a
			// corner, in only the first list that claims it.
			if (rectBackgroundOld.HasValue)
			{
				Rect rectBackgroundOldVal = rectBackgroundOld.Value;
				Rect rectBackgroundNewVal = this.m_rectBackground.Value;
				var lineLeftOld = new LinePart(PartPurpose.Structure, rectBackgroundOldVal.TopLeft, rectBackgroundOldVal.TopRight);
				var lineRightOld = new LinePart(PartPurpose.Structure, rectBackgroundOldVal.TopRight, rectBackgroundOldVal.BottomRight);
				var lineBottomOld = new LinePart(PartPurpose.Structure, rectBackgroundOldVal.BottomRight, rectBackgroundOldVal.BottomLeft);
				var lineTopOld = new LinePart(PartPurpose.Structure, rectBackgroundOldVal.BottomLeft, rectBackgroundOldVal.TopLeft);

				var topList = this.GetChildrenOnLine(lineLeftOld).ToList();
				var rightList = this.GetChildrenOnLine(lineRightOld).Except(topList).ToList();
				var bottomList = this.GetChildrenOnLine(lineBottomOld).Except(rightList).ToList();
				var leftList = this.GetChildrenOnLine(lineTopOld).Except(bottomList).Except(topList).ToList();

				this.ScaleChildrenOnLine(topList, lineLeftOld, new LinePart(PartPurpose.Structure, rectBackgroundNewVal.TopLeft, rectBackgroundNewVal.TopRight));
				this.ScaleChildrenOnLine(rightList, lineRightOld, new LinePart(PartPurpose.Structure, rectBackgroundNewVal.TopRight, rectBackgroundNewVal.BottomRight));
				this.ScaleChildrenOnLine(bottomList, lineBottomOld, new LinePart(PartPurpose.Structure, rectBackgroundNewVal.BottomRight, rectBackgroundNewVal.BottomLeft));
				this.ScaleChildrenOnLine(leftList, lineTopOld, new LinePart(PartPurpose.Structure, rectBackgroundNewVal.BottomLeft, rectBackgroundNewVal.TopLeft));
			}
		}

		/// <summary>
		/// Returns a new point with the same Id, positioned relative to the active point; with
		/// BottomMiddle at (54, 24) active, TopLeft becomes (-54, -24).
		/// </summary>
		private AttachmentPoint TransformAttachmentPoint(AttachmentPoint attachment)
		{
			Point point = this.m_dictAttachments[this.m_attachmentText].Point;
			var result = new AttachmentPoint(attachment.Id);
			result.SetPoint(new System.Windows.Point(attachment.Point.X - point.X, attachment.Point.Y - point.Y));
			return result;
		}

		/// <summary>
		/// Places the nine points on the corners, edge midpoints and center of the background. A
		/// measured 100x20 with padding 4 and 2 gives 108x24, so the middle column is at x = 54 and
		/// the center row at y = 12.
		/// </summary>
		private void UpdateAttachmentPoints()
		{
			Size size = this.m_measurement.ComputedSize;

			Double fTotalWidth = size.Width + (this.m_fPaddingX * 2);
			Double fHalfWidth = fTotalWidth / 2;

			Double fTotalHeight = this.m_measurement.ComputedSize.Height + (this.m_fPaddingY * 2);
			Double fHalfHeight = fTotalHeight / 2;

			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.TopLeft, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(0, 0));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.TopMiddle, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fHalfWidth, 0));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.TopRight, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fTotalWidth, 0));

			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.CenterLeft, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(0, fHalfHeight));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.CenterMiddle, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fHalfWidth, fHalfHeight));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.CenterRight, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fTotalWidth, fHalfHeight));

			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.BottomLeft, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(0, fTotalHeight));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.BottomMiddle, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fHalfWidth, fTotalHeight));
			this.m_dictAttachments.GetOrAddValue(TextAttachmentPoint.BottomRight, () => new AttachmentPoint()).SetPoint(new System.Windows.Point(fTotalWidth, fTotalHeight));
		}

		private void ClearRichTextData()
		{
			this.m_listRichTextData = null;
		}

		/// <summary>
		/// Hint text is drawn in dark gray and every line is measured left to right with the
		/// current culture; the string passed in is the line's text followed by a newline.
		/// </summary>
		private ITextDimensions CreateTextDimensions(TextLineKind line)
		{
            System.Windows.Media.Brush brush = (this.IsHintText) ? System.Windows.Media.Brushes.DarkGray : this.Style.TextForegroundBrush;

			return TextDimensionsFactory.Create(this.GetText(line) + "\n", this.m_fWrapWidth, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, this.GetFontFamily(line), this.GetFontStyle(), this.GetFontWeight(), this.GetIsUnderlined(), this.Style.TextAlignment, this.GetRenderingFontSize(line), brush);
		}

		/// <summary>
		/// Hint text is always italic, regardless of the style.
		/// </summary>
		private System.Windows.FontStyle GetFontStyle()
		{
			return this.IsHintText ? System.Windows.FontStyles.Italic : this.Style.TextFontStyle;
		}

		private System.Windows.FontWeight GetFontWeight()
		{
			return this.IsHintText ? System.Windows.FontWeights.Normal : this.Style.TextFontWeight;
		}

		private Boolean GetIsUnderlined()
		{
			return !this.IsHintText && this.Style.TextUnderline;
		}

		/// <summary>
		/// A size of 10 gives 192, a size of 15 gives 288.
		/// </summary>
		private Double GetScaledDefaultWrapWidth()
		{
			// scale width as the font gets larger
			return (this.Style.TextSize / 10) * c_fDefaultWrapWidth;
		}

        /// <summary>
        /// A part counts as one line when its height is at most 1.5 times its baseline; with a
        /// baseline of 12, a height of 16 qualifies and 32 does not. Null or multi-line parts give
        /// 0, which blocks the snap-back in ResizeCore.
        /// </summary>
        private static Double GetSingleLineWidth(TextPart textPart)
        {
            if (textPart == null || (textPart.Text.Height > textPart.Text.BaseLine * 1.5))
                return 0;

            return textPart.Text.Width;
        }
	}
}
