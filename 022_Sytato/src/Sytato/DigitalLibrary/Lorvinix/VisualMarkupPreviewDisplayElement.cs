/*
 * A WPF element that previews formatted markup text. It places a primary render group on a shared
 * baseline, with optional groups before and after it, optional margin border groups at either end,
 * and optional groups centred above and below it. Layout and drawing share state: MeasureOverride
 * and ArrangeOverride feed padding into the margin borders and then call
 * UpdateSizeOfAllRenderGroups, and OnRender reads the resulting widths, heights and baselines.
 * Each group's text is drawn through RenderTextWithEffect, then RenderTextWithEffectIterations,
 * then DrawTextWithEffectColor, which stacks offset copies in an effect colour under the main
 * text. Dispose releases the render groups and both handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.ExceptionServices;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Windows;
using System.Windows.Media;

namespace Sytato.DigitalLibrary.Lorvinix
{
    public sealed partial class VisualMarkupPreviewDisplayElement : LorvinixDisplayElementBase, IDisposable
    {

        /// <summary>
        /// Handle that freeResources destroys and Dispose then disposes, so both steps run on it
        /// during teardown.
        /// </summary>
        private readonly global::LorvinixDcHandle m_npDC;
        private readonly ClrUtil.MarkupFormatListHandle m_npMarkupFormatList;

        private StandardTextParagraphProperties m_defaultParagraphProperties;
        private StandardTextRunProperties m_defaultRunProperties;
        /// <summary>
        /// Optional groups keyed by where they sit around the primary group; OnRender looks up the
        /// Above, Below, Before and After entries.
        /// </summary>
        private Dictionary< TextInsertResourceMarkupPlacement, VisualMarkupPreviewRenderGroup > m_dictRenderGroups;
        private BorderResourceMarkup m_marginStartBorderMarkup, m_marginEndBorderMarkup;
        private VisualMarkupPreviewRenderGroup m_primaryRenderGroup;
        private VisualMarkupPreviewRenderGroup m_borderMarginStartRenderGroup, m_borderMarginEndRenderGroup;
        private Size m_sizeDesired;
        private int m_nMarginLeft, m_nMarginRight;
        /// <summary>
        /// Layout totals that OnRender and ArrangeOverride use to place groups: m_fMaxBaseline
        /// lines up baselines, and the left, right and inline widths drive horizontal centring.
        /// </summary>
        private double m_fInlineHeight, m_fMaxBaseline, m_fMaxHeight, m_fInlineWidth, m_maxLeftWidth, m_maxRightWidth, m_inlineLeftWidth, m_inlineRightWidth;
        private VisualMarkupPreviewAlignment m_previewAlignment;

        //Initialization
        static VisualMarkupPreviewDisplayElement()
        {
            // Overrides the defaults only for this type, so a new element sits left-aligned and
            // vertically centred unless its alignment is set.
            HorizontalAlignmentProperty.OverrideMetadata( typeof(VisualMarkupPreviewDisplayElement), new FrameworkPropertyMetadata( HorizontalAlignment.Left ) );
            VerticalAlignmentProperty.OverrideMetadata( typeof(VisualMarkupPreviewDisplayElement), new FrameworkPropertyMetadata( VerticalAlignment.Center ) );
        }
        //Termination
        private void freeResources()
        {
            // Each group is checked for null first, because any of them may never have been
            // created. A null entry in the dictionary is also skipped.
            if( m_primaryRenderGroup != null )
                m_primaryRenderGroup.Dispose();
            var dicRenderGroups = m_dictRenderGroups;
            if( dicRenderGroups != null ) {
                foreach( var renderGroup in dicRenderGroups.Values ) {
                    if( renderGroup != null )
                        renderGroup.Dispose();
                }        
            }
            if( m_borderMarginStartRenderGroup != null )
                m_borderMarginStartRenderGroup.Dispose();
            if( m_borderMarginEndRenderGroup != null )
                m_borderMarginEndRenderGroup.Dispose();
            // Destroy runs here, and Dispose(bool) later disposes the same handle in its own
            // finally block.
            m_npDC.Destroy();
        }

		[HandleProcessCorruptedStateExceptions]
		protected void Dispose(Boolean disposing)
		{
			// Nothing is released when disposing is false.
			if ( disposing )
			{
				try
				{
                    // Runs inside try so the finally below still releases the handles if disposing
                    // a render group throws.
                    freeResources();
				}
				finally
				{
                    // The nested try/finally makes sure m_npDC is disposed even if disposing the
                    // format list throws.
                    try {
                        m_npMarkupFormatList.Dispose();
                    } finally {
                        m_npDC.Dispose();
                    }
				}
			}
		}
		//Public Methods
		public void Dispose()
		{
			Dispose( true );
			// Asks the runtime not to call a finalizer for this object, since its resources have
			// already been released.
			GC.SuppressFinalize( this );
		}

        public VisualMarkupPreviewAlignment PreviewAlignment
        {
            get
            {
                return m_previewAlignment;
            }
            set
            {
                // Only a new render is requested here, while MeasureOverride also reads this value
                // when it picks the desired size.
                m_previewAlignment = value;
                InvalidateVisual();
            }
        }
		//Overridden Methods
        protected sealed override Size MeasureOverride( Size constraint )
        {
            // When no explicit Width or Height is set, the element falls back to 180 by 60.
            double fWidth = double.IsNaN( Width ) ? 180 : Width, fHeight = double.IsNaN( Height ) ? 60 : Height;
            // Applies a fixed padding of 8 to each margin border. ArrangeOverride may replace it
            // with a padding computed from the final width.
            AddPaddingForMargins( m_marginStartBorderMarkup, LineOptions.LineLeftMarginInHardTabAmount, 8 );
            AddPaddingForMargins( m_marginEndBorderMarkup, LineOptions.LineRightMarginInHardTabAmount, 8 );
            UpdateSizeOfAllRenderGroups();
            // Only RichTextPreview uses the computed m_sizeDesired, and only for the dimensions
            // that are not NaN. Other alignments keep the explicit or default size.
            if( m_previewAlignment == VisualMarkupPreviewAlignment.RichTextPreview ) {
                if( !Double.IsNaN( m_sizeDesired.Width ) )
                    fWidth = m_sizeDesired.Width;
                if( !Double.IsNaN( m_sizeDesired.Height ) )
                    fHeight = m_sizeDesired.Height;
            }
            // The result is clamped to the constraint. For example, with Width unset, a 150 by 100
            // constraint yields 150 by 60.
            Size sizeDestiny = new Size( Math.Min( fWidth, constraint.Width ), Math.Min( fHeight, constraint.Height ) );
            return sizeDestiny;
        }
        protected sealed override unsafe void OnRender( DrawingContext dc )
        {
            Size sizeRender = RenderSize;
            Rect rectClip = new Rect( 0, 0, sizeRender.Width, sizeRender.Height );
            // The clip keeps every group inside the element's bounds. The dc.Pop at the end
            // removes it.
            dc.PushClip( new RectangleGeometry( rectClip ) );
            double fXOffsetAdditional = 0, fXOffsetToCenter = 0;
            DrawingContext dcUse = dc;
            DrawingVisual drawingVisual = null;
            // In Centered mode everything is recorded into a DrawingVisual so its bounds can be
            // measured and moved at the end. Other modes draw straight into dc.
            if( PreviewAlignment == VisualMarkupPreviewAlignment.Centered ) {
                drawingVisual = new DrawingVisual();
                dcUse = drawingVisual.RenderOpen();
            } else {
                // Adds a 2-unit inset, which the code below also uses as a vertical offset.
                fXOffsetAdditional = 2;
                // Shifts the inline row right by half of how much the combined left and right
                // widths exceed the inline width, capped at half the render width. For example,
                // left 30, right 50 and inline 60 give (80 - 60) * 0.5 = 10.
                if( m_maxRightWidth + m_maxLeftWidth > m_fInlineWidth )
                    fXOffsetToCenter = Math.Min( ( ( m_maxRightWidth + m_maxLeftWidth ) - m_fInlineWidth ) * 0.5, RenderSize.Width * 0.5 );
            }
            double fTextX = fXOffsetToCenter + fXOffsetAdditional;
            double fTopTextYPos = 0;
            double fRenderAreaY;
            VisualMarkupPreviewRenderGroup topRenderGroup;
            // TryGetValue leaves topRenderGroup null when there is no Above entry, and the later
            // top and bottom drawing relies on that.
            if( m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Above, out topRenderGroup ) ) {
                // VerticalMargin is shifted left by one, which doubles it to cover both the top
                // and bottom margin.
                double fPaddingY = topRenderGroup.VerticalMargin << 1;
                double fHeightOfSingleRowWithPadding = topRenderGroup.Height + fPaddingY;
                var padding = topRenderGroup.PaddingRect;
                double fBottomTextYPos = padding->top + fHeightOfSingleRowWithPadding;
                // The inline row starts below the top group: its padding top plus its height plus
                // twice its margin, plus its padding bottom. PaddingRect is read through a
                // pointer, which is why OnRender is unsafe.
                fTopTextYPos = padding->bottom + fBottomTextYPos;
            }
            VisualMarkupPreviewRenderGroup marginStartBorder;
            if( ( marginStartBorder = m_borderMarginStartRenderGroup ) != null ) {
                // Subtracting this group's baseline from the row's maximum baseline drops the
                // group so that all groups share one baseline.
                double fTextY = ( m_fMaxBaseline - marginStartBorder.Baseline ) + ( fTopTextYPos + fXOffsetAdditional );
                // Non-primary groups are raised by twice their vertical margin so that their
                // padded area, not just their text, lines up with the row.
                fRenderAreaY = fTextY - ( m_borderMarginStartRenderGroup.VerticalMargin << 1 );
                RenderGroup( dcUse, m_borderMarginStartRenderGroup, fTextX, fRenderAreaY );
                // Each group drawn on the row moves the pen right by its width, so the start
                // border, Before, primary, After and end border groups follow one another.
                fTextX += m_borderMarginStartRenderGroup.Width;
            }
            VisualMarkupPreviewRenderGroup startRenderGroup = null;
            if( m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Before, out startRenderGroup ) ) {
                double fTextY = ( m_fMaxBaseline - startRenderGroup.Baseline ) + ( fTopTextYPos + fXOffsetAdditional );
                fRenderAreaY = fTextY - ( startRenderGroup.VerticalMargin << 1 );
                RenderGroup( dcUse, startRenderGroup, fTextX, fRenderAreaY );
                fTextX += startRenderGroup.Width;
            }
            // The After group and the end border are placed from this value, while the start
            // border and Before group repeat the same sum inline.
            double fTextYPos = fTopTextYPos + fXOffsetAdditional;
            // The primary group gets the baseline alignment but no vertical margin adjustment.
            fRenderAreaY = ( m_fMaxBaseline - m_primaryRenderGroup.Baseline ) + fTextYPos;
            RenderGroup( dcUse, m_primaryRenderGroup, fTextX, fRenderAreaY );
            fTextX += m_primaryRenderGroup.Width;
            VisualMarkupPreviewRenderGroup endRenderGroup = null;
            if( m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.After, out endRenderGroup ) ) {
                double fTextY = ( m_fMaxBaseline - endRenderGroup.Baseline ) + fTextYPos;
                fRenderAreaY = fTextY - ( endRenderGroup.VerticalMargin << 1 );
                RenderGroup( dcUse, endRenderGroup, fTextX, fRenderAreaY );
                fTextX += endRenderGroup.Width;
            }
            VisualMarkupPreviewRenderGroup marginEndBorder;
            if( ( marginEndBorder = m_borderMarginEndRenderGroup ) != null ) {
                double fTextY = ( m_fMaxBaseline - marginEndBorder.Baseline ) + fTextYPos;
                fRenderAreaY = fTextY - ( m_borderMarginEndRenderGroup.VerticalMargin << 1 );
                RenderGroup( dcUse, m_borderMarginEndRenderGroup, fTextX, fRenderAreaY );
            }
            if( topRenderGroup != null ) {
                // Centres the top group over the primary group: half the primary width minus half
                // the top width, moved right past any start border and Before group.
                double fInlineTextX = m_primaryRenderGroup.Width * 0.5 + fXOffsetAdditional;
                fTextX = fInlineTextX - topRenderGroup.Width * 0.5 + fXOffsetToCenter;
                if( startRenderGroup != null )
                    fTextX += startRenderGroup.Width;
                if( ( marginStartBorder = m_borderMarginStartRenderGroup ) != null )
                    fTextX += marginStartBorder.Width;
                // The top group is drawn at the fixed 2-unit inset from the top.
                RenderGroup( dcUse, topRenderGroup, fTextX, fXOffsetAdditional );
                double fPaddingY = topRenderGroup.VerticalMargin << 1;
                // Records the bottom edge of the top group. Without a top group, fRenderAreaY
                // keeps the value set by the last inline group drawn.
                fRenderAreaY = topRenderGroup.Height + fPaddingY + fXOffsetAdditional;
            }
            VisualMarkupPreviewRenderGroup bottomRenderGroup;
            if( m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Below, out bottomRenderGroup ) ) {
                double fInlineTextX = m_primaryRenderGroup.Width * 0.5 + fXOffsetAdditional;
                // The Below group is centred under the primary group in the same way as the top
                // group.
                fTextX = fInlineTextX - bottomRenderGroup.Width * 0.5 + fXOffsetToCenter;
                if( startRenderGroup != null )
                    fTextX += startRenderGroup.Width;
                if( ( marginStartBorder = m_borderMarginStartRenderGroup ) != null )
                    fTextX += marginStartBorder.Width;
                // Placed one inline row height below fRenderAreaY.
                RenderGroup( dcUse, bottomRenderGroup, fTextX, m_fInlineHeight + fRenderAreaY );
            }
            if( PreviewAlignment == VisualMarkupPreviewAlignment.Centered ) {
                // The visual must be closed before its ContentBounds can be read.
                dcUse.Close();
                Rect rectVisualBounds = drawingVisual.ContentBounds;
                if( !rectVisualBounds.IsEmpty ) {
                    double fHalfRenderHeight = RenderSize.Height * 0.5;
                    // Offset adds to the existing Y, so the content moves by half the render
                    // height minus half its own height.
                    Vector vector = new Vector( 0, fHalfRenderHeight - rectVisualBounds.Height * 0.5 );
                    rectVisualBounds.Offset( vector );
                    // Horizontal centring uses the widest left and right extents plus both integer
                    // margins, not the measured content width.
                    double fXToCenter = ( RenderSize.Width - ( m_maxRightWidth + m_maxLeftWidth + m_nMarginLeft + m_nMarginRight ) ) * 0.5;
                    // A start border with extra left padding keeps the content's own X instead of
                    // the centred one.
                    if( ( marginStartBorder = m_borderMarginStartRenderGroup ) == null || marginStartBorder.AdditionalLeftSidePadding == 0 )
                        rectVisualBounds.X = fXToCenter;
                    // Paints the recorded content into the adjusted rectangle through a
                    // VisualBrush on the real drawing context.
                    dc.DrawRectangle( new VisualBrush( drawingVisual ), null, rectVisualBounds );
                }
            }
            dc.Pop();
        }
        protected sealed override Size ArrangeOverride( Size finalSize )
        {
            // This simplifies to width - inline width + 12 - both margins. For example, width 300,
            // inline 100 and margins 10 each give 192.
            double fPaddingForRightMarginPosition = finalSize.Width - m_fInlineWidth - 4 + 16 - m_nMarginLeft - m_nMarginRight;
            // Margin padding is only recomputed when more than 16 units are free. Otherwise the
            // padding from MeasureOverride stays.
            if( fPaddingForRightMarginPosition > 16 ) {
                // Left position is half the spare width beyond the desired width, plus 8. For
                // example, width 300 and desired 200 give 58.
                double fPaddingForLeftMarginPosition = ( finalSize.Width - m_sizeDesired.Width ) * 0.5 + 8;
                // Continuing the example with max right 40 and inline right 20: 192 - 58 - 40 + 20
                // = 114. The result is floored at 8 below.
                double fPaddingLeft = fPaddingForRightMarginPosition - fPaddingForLeftMarginPosition - m_maxRightWidth + m_inlineRightWidth;
                if( fPaddingLeft < 8 )
                    fPaddingLeft = 8;
                AddPaddingForMargins( m_marginStartBorderMarkup, LineOptions.LineLeftMarginInHardTabAmount, fPaddingLeft );
                // The end margin receives what is left of the right-margin amount after the left
                // padding, for example 192 - 114 = 78.
                AddPaddingForMargins( m_marginEndBorderMarkup, LineOptions.LineRightMarginInHardTabAmount, fPaddingForRightMarginPosition - fPaddingLeft );
                // Group sizes are refreshed so that the next render uses the new padding.
                UpdateSizeOfAllRenderGroups();
            }
            return finalSize;
        }
        //Private Methods
        void RenderTextWithEffect( DrawingContext dc, Point pt, VisualMarkupPreviewRenderGroup renderGroup )
        {
            // Without an explicit foreground the text is black. Without an explicit effect colour
            // the effect falls back to the system window colour.
            Color colorForeground = renderGroup.ForegroundColor.HasValue ? ColorUtility.ToColor( renderGroup.ForegroundColor.Value ) : Colors.Black;
            Color colorDefault = colorForeground;
            Color colorDefaultEffect = renderGroup.EffectColor.HasValue ? ColorUtility.ToColor( renderGroup.EffectColor.Value ) : SystemColors.WindowColor;
            Color colorEffect = colorDefaultEffect;
            // nLoopStart picks which of the eight neighbour offsets get an effect copy. 0 draws
            // all eight, 8 draws only the lower-right one, and 9 draws none.
            int nLoopStart = 0;
            float fAdjustment = 1;
            switch( renderGroup.TextEffect ) {
                case TextEffect.Highlight:
                    // Highlight draws all eight 1-unit offset copies, in yellow unless an effect
                    // colour is set, under the foreground text.
                    if( !renderGroup.EffectColor.HasValue )
                        colorEffect = Colors.Yellow;
                    break;
                case TextEffect.Reverse:
                    // Reverse swaps the roles, drawing the outline in the foreground colour and
                    // the text in the effect colour.
                    colorDefault = colorDefaultEffect;
                    colorEffect = colorForeground;
                    break;
                case TextEffect.Shadow:
                    // Shadow draws a single copy 2 units down and right, in black or the effect
                    // colour at alpha 192.
                    nLoopStart = 8;
                    fAdjustment = 2;
                    if( !renderGroup.EffectColor.HasValue ) {
                        colorEffect = Color.FromArgb( 192, 0, 0, 0 );
                    } else {
                        var effectColor = renderGroup.EffectColor.Value;
                        colorEffect = Color.FromArgb( 192, effectColor.R, effectColor.G, effectColor.B );
                    }
                    break;
                case TextEffect.DropShadow:
                    // DropShadow draws white text and a white copy up-left.
                    // RenderTextWithEffectIterations then switches to colorDefaultEffect, which is
                    // black unless an effect colour is set, for the down-right copy.
                    colorDefault = Colors.White;
                    colorEffect = Colors.White;
                    if( !renderGroup.EffectColor.HasValue )
                        colorDefaultEffect = Colors.Black;
                    break;
                case TextEffect.Relief:
                    // Relief draws white text over a copy up-left in the effect colour (black by
                    // default) and a white copy down-right.
                    colorDefault = Colors.White;
                    colorEffect = renderGroup.EffectColor.HasValue ? ColorUtility.ToColor( renderGroup.EffectColor.Value ) : Colors.Black;
                    break;
                default:
                    // Any other effect skips the loop and draws only the plain text.
                    nLoopStart = 9;
                    break;
            }
            string strText = renderGroup.PlainText;
            double fFontRenderEmSize = renderGroup.RunProperties.FontRenderingEmSize;
            // The width returned by the final draw is not used here.
            RenderTextWithEffectIterations( dc, pt, nLoopStart, fAdjustment, fFontRenderEmSize, strText, renderGroup, colorEffect, colorDefault, colorDefaultEffect );
        }
        void HandleAllCapsSettingForRenderGroup( VisualMarkupPreviewRenderGroup group )
        {
            // Only the Titling capitals setting triggers upper-casing, and the group's rich text
            // is replaced with the new list.
            if( group.RunProperties.TypographyProperties.Capitals == FontCapitals.Titling ) {
                List< RichTextElement > arrayNewRichTextElements = new List< RichTextElement >();
                foreach( var richTextElement in group.RichText ) {
                    RichTextElement newRichTextElement = richTextElement;
                    RichTextRun richTextRun;
                    // Only runs with non-null text are changed, and each one is cloned before
                    // upper-casing. Other elements are carried over as they are.
                    if( (richTextRun = richTextElement as RichTextRun) != null && richTextRun.Text != null ) {
                        richTextRun = richTextRun.Clone();
                        richTextRun.Text = richTextRun.Text.ToUpper();
                        newRichTextElement = richTextRun;
                    }
                    arrayNewRichTextElements.Add( newRichTextElement );
                }
                group.RichText = arrayNewRichTextElements;
            }
        }
        VisualMarkupPreviewRenderGroup CreateDefaultRenderGroup()
        {
            // Starts from empty rich text and copies of the element's default run properties.
            var group = new VisualMarkupPreviewRenderGroup( RichTextUtility.CreateRichTextFromPlainText( String.Empty ), m_defaultRunProperties.Clone() );
            group.ParagraphProperties = m_defaultParagraphProperties.Clone();
            // The group's paragraph properties take the group's own run properties as their
            // defaults, so both refer to the same object.
            group.ParagraphProperties.DefaultTextRunProperties = group.RunProperties;
            return group;
        }
        double DrawTextWithEffectColor( DrawingContext dc, string strText, double fFontRenderEmSize, Point pt, VisualMarkupPreviewRenderGroup renderGroup, Color color )
        {
            // Clones are changed here so the group's own properties keep their brush while each
            // call sets its colour.
            StandardTextParagraphProperties paragraphProperties = renderGroup.ParagraphProperties.Clone();
            var runProperties = renderGroup.RunProperties.Clone();
            runProperties.ForegroundBrush = FreezableUtility.Frozen( new SolidColorBrush( color ) );
            paragraphProperties.DefaultTextRunProperties = runProperties;

            // Superscript and subscript both draw at 75% size. The shift uses the run's unscaled
            // em size: up by 0.15 em for superscript and down by 0.5 em for subscript.
            if( runProperties.TypographyProperties.Variants == FontVariants.Superscript ) {
                fFontRenderEmSize = fFontRenderEmSize * 0.75;
                pt.Offset( 0, runProperties.FontRenderingEmSize * -0.15 );
            } else if( runProperties.TypographyProperties.Variants == FontVariants.Subscript ) {
                fFontRenderEmSize = fFontRenderEmSize * 0.75;
                pt.Offset( 0, runProperties.FontRenderingEmSize * 0.5 );
            }

            double fTextWidth = 0;
            if( runProperties.TypographyProperties.Capitals == FontCapitals.SmallCaps ) {
                { StandardFormattedText formatMaxHeight = new StandardFormattedText( "A", System.Globalization.CultureInfo.CurrentCulture, paragraphProperties.FlowDirection, runProperties.Typeface, fFontRenderEmSize, runProperties.ForegroundBrush );
                    int nLength = strText.Length;
                    // Splits the text into alternating segments of uppercase and non-uppercase
                    // characters. An empty string draws nothing and returns 0.
                    bool bIsUpper = nLength > 0 && char.IsUpper( strText, 0 );
                    int nStart = 0;
                    // The extra pass at i == nLength flushes the last segment. For "Hello", "H" is
                    // drawn at full size, then "ELLO" at 75%.
                    for( int i = 0 ; i <= nLength ; ++i ) {
                        bool bIsCurrentUpper = i < nLength ? char.IsUpper( strText, i ) : false;
                        if( bIsUpper != bIsCurrentUpper || i == nLength ) {
                            int nWhichLen = i - nStart;
                            if( nWhichLen != 0 ) {
                                double fUseFontRenderEmSize = fFontRenderEmSize;
                                string strSubstring = strText.Substring( nStart, nWhichLen );
                                // Non-uppercase segments, including digits and spaces, are
                                // upper-cased and drawn at 75% size.
                                if( !bIsUpper ) {
                                    strSubstring = strSubstring.ToUpper();
                                    fUseFontRenderEmSize = fFontRenderEmSize * 0.75;
                                }
                                { StandardFormattedText textFormatted = new StandardFormattedText( strSubstring, System.Globalization.CultureInfo.CurrentCulture, paragraphProperties.FlowDirection, runProperties.Typeface, fUseFontRenderEmSize, runProperties.ForegroundBrush );
                                    double fTop = 0;
                                    if( !bIsUpper )
                                        fTop = formatMaxHeight.Baseline - textFormatted.Baseline;
                                    Point ptUse = new Point( pt.X, pt.Y + fTop );
                                    textFormatted.DrawText( dc, ptUse );
                                    fTextWidth += textFormatted.WidthIncludingTrailingWhitespace;
                                    pt.X += textFormatted.WidthIncludingTrailingWhitespace;
                                }
                            }
                            // A flush only happens when the case changes (or at the end), so
                            // toggling gives the current character's case.
                            bIsUpper = !bIsUpper;
                            nStart = i;
                        }
                    }
                }
            } else {
                double fUseFontSize = fFontRenderEmSize;
                // AllSmallCaps upper-cases the whole string at 75% size. Otherwise the text is
                // drawn once at the given size.
                if( runProperties.TypographyProperties.Capitals == FontCapitals.AllSmallCaps ) {
                    fUseFontSize = fFontRenderEmSize * 0.75;
                    strText = strText.ToUpper();
                }
                { StandardFormattedText textBlock = new StandardFormattedText( strText, System.Globalization.CultureInfo.CurrentCulture, paragraphProperties.FlowDirection, runProperties.Typeface, fUseFontSize, runProperties.ForegroundBrush );
                    textBlock.DrawText( dc, pt );
                    fTextWidth = textBlock.WidthIncludingTrailingWhitespace;
                }
            }
            return fTextWidth;
        }
        double RenderTextWithEffectIterations( DrawingContext dc, Point pt, int nLoopStart, float fAdjustment, double fFontRenderEmSize, string strText, VisualMarkupPreviewRenderGroup renderGroup, Color colorEffect, Color colorDefault, Color colorDefaultEffect )
        {
            TextEffect textEffect = renderGroup.TextEffect;
            // Indexes 0 to 8 form a 3 by 3 grid: i / 3 gives the row (up, none, down) and i % 3
            // gives the column (left, none, right).
            for( int i = nLoopStart ; i < 9 ; ++i ) {
                // Index 4 is the centre cell, which the final draw covers.
                if( i == 4 )
                    continue;
                // For DropShadow and Relief, the step after the up-left copy switches colour and
                // jumps to index 8. That leaves only one more copy, at the down-right offset.
                if( i == 1 ) {
                    if( textEffect == TextEffect.DropShadow ) {
                        colorEffect = colorDefaultEffect;
                        i = 8;
                    } else if( textEffect == TextEffect.Relief ) {
                        colorEffect = colorDefault;
                        i = 8;
                    }
                }
                Point ptAdjust = new Point( pt.X, pt.Y );
                if( i < 3 )
                    ptAdjust.Y -= fAdjustment;
                else if( i > 5 )
                    ptAdjust.Y += fAdjustment;
                // Same as i % 3. For example, i = 8 moves right and, since 8 > 5, also down.
                int nAdjustLeftOrRight = i - ( ( i / 3 ) * 3 );
                if( nAdjustLeftOrRight == 0 )
                    ptAdjust.X -= fAdjustment;
                else if( nAdjustLeftOrRight == 2 )
                    ptAdjust.X += fAdjustment;
                DrawTextWithEffectColor( dc, strText, fFontRenderEmSize, ptAdjust, renderGroup, colorEffect );
            }
            // The main text is drawn last, on top of the effect copies, and its width is returned.
            return DrawTextWithEffectColor( dc, strText, fFontRenderEmSize, pt, renderGroup, colorDefault );
        }
        /// <summary>
        /// Measures the width that DrawTextWithEffectColor would draw, using the same 75% scaling
        /// and small-caps segment splitting, but draws nothing and applies no vertical shift.
        /// </summary>
        double GetLineWidth( string strText, StandardTextParagraphProperties paragraphProperties, StandardTextRunProperties runProperties, double fFontSize )
        {
            double fTextWidth = 0;
            if( runProperties.TypographyProperties.Variants == FontVariants.Superscript )
                fFontSize = fFontSize * 0.75;
            else if( runProperties.TypographyProperties.Variants == FontVariants.Subscript )
                fFontSize = fFontSize * 0.75;
            // Small caps is measured segment by segment, adding each segment's width including
            // trailing whitespace, so it matches the drawn total.
            if( runProperties.TypographyProperties.Capitals == FontCapitals.SmallCaps ) {
                int nLength = strText.Length;
                bool bIsUpper = nLength > 0 && char.IsUpper( strText, 0 );
                int nStart = 0;
                for( int i = 0 ; i <= nLength ; ++i ) {
                    bool bIsCurrentUpper = i < nLength ? char.IsUpper( strText, i ) : false;
                    if( bIsUpper != bIsCurrentUpper || i == nLength ) {
                        int nWhichLen = i - nStart;
                        if( nWhichLen != 0 ) {
                            double fUseFontSize = fFontSize;
                            string strSubstring = strText.Substring( nStart, nWhichLen );
                            if( !bIsUpper ) {
                                strSubstring = strSubstring.ToUpper();
                                fUseFontSize = fFontSize * 0.75;
                            }
                            { StandardFormattedText formatText = new StandardFormattedText( strSubstring, System.Globalization.CultureInfo.CurrentCulture, paragraphProperties.FlowDirection, runProperties.Typeface, fUseFontSize, runProperties.ForegroundBrush );
                                fTextWidth += formatText.WidthIncludingTrailingWhitespace;
                            }
                        }
                        bIsUpper = !bIsUpper;
                        nStart = i;
                    }
                }
            } else {
                double fUseFontSize = fFontSize;
                if( runProperties.TypographyProperties.Capitals == FontCapitals.AllSmallCaps ) {
                    fUseFontSize = fFontSize * 0.75;
                    strText = strText.ToUpper();
                }
                { StandardFormattedText formatAllText = new StandardFormattedText( strText, System.Globalization.CultureInfo.CurrentCulture, paragraphProperties.FlowDirection, runProperties.Typeface, fUseFontSize, runProperties.ForegroundBrush );
                    fTextWidth = formatAllText.WidthIncludingTrailingWhitespace;
                }
            }
            return fTextWidth;
        }
    }
}
