using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Lorvinix
{
    // The other half of VisualMarkupPreviewDisplayElement: its construction and the members
    // the first half calls (the sizes of the render groups, the padding of the border margins, drawing one group).
    public sealed partial class VisualMarkupPreviewDisplayElement
    {
        //Initialization
        public VisualMarkupPreviewDisplayElement()
        {
            m_npDC = new global::LorvinixDcHandle();
            m_npMarkupFormatList = new ClrUtil.MarkupFormatListHandle();
            m_defaultRunProperties = new StandardTextRunProperties
            {
                CultureInfo = CultureInfo.CurrentCulture,
                FontRenderingEmSize = SystemFonts.MessageFontSize,
                ForegroundBrush = Brushes.Black,
                Typeface = new Typeface( SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal ),
                TypographyProperties = new StandardTextRunTypographyProperties()
            };
            m_defaultParagraphProperties = new StandardTextParagraphProperties { DefaultTextRunProperties = m_defaultRunProperties };
            m_dictRenderGroups = new Dictionary< TextInsertResourceMarkupPlacement, VisualMarkupPreviewRenderGroup >();
            m_primaryRenderGroup = CreateDefaultRenderGroup();
        }

        /// <summary>
        /// The preview asks for no input.
        /// </summary>
        internal override void OnInputBox( string strId, string strPrompt, bool bIsMultiline, Rect rect )
        {
        }

        //Private Methods
        /// <summary>
        /// Gives the border group of a margin border its padding on the margin's side, when the border draws a line
        /// in that margin.
        /// </summary>
        void AddPaddingForMargins( BorderResourceMarkup markup, LineOptions lineOption, double fPadding )
        {
            if( markup == null || ( markup.LineOptions & lineOption ) == 0 )
                return;
            if( lineOption == LineOptions.LineLeftMarginInHardTabAmount ) {
                if( m_borderMarginStartRenderGroup != null )
                    m_borderMarginStartRenderGroup.AdditionalLeftSidePadding = fPadding;
            } else if( m_borderMarginEndRenderGroup != null ) {
                m_borderMarginEndRenderGroup.AdditionalRightSidePadding = fPadding;
            }
        }

        /// <summary>
        /// Measures every group, then the inline row (start hang, text, end hang, baselines aligned), the widths
        /// left and right of the text's centre (the inline row's and the widest with the groups above and below),
        /// the margins (the border groups) and the size the preview wants.
        /// </summary>
        void UpdateSizeOfAllRenderGroups()
        {
            VisualMarkupPreviewRenderGroup startGroup, endGroup, topGroup, bottomGroup;
            m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Before, out startGroup );
            m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.After, out endGroup );
            m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Above, out topGroup );
            m_dictRenderGroups.TryGetValue( TextInsertResourceMarkupPlacement.Below, out bottomGroup );
            foreach( var group in new[] { m_primaryRenderGroup, startGroup, endGroup, topGroup, bottomGroup, m_borderMarginStartRenderGroup, m_borderMarginEndRenderGroup } ) {
                if( group != null )
                    UpdateSizeOfRenderGroup( group );
            }

            var inlineGroups = new[] { m_borderMarginStartRenderGroup, startGroup, m_primaryRenderGroup, endGroup, m_borderMarginEndRenderGroup };
            m_fMaxBaseline = 0;
            foreach( var group in inlineGroups ) {
                if( group != null )
                    m_fMaxBaseline = Math.Max( m_fMaxBaseline, group.Baseline );
            }
            m_fMaxHeight = 0;
            foreach( var group in inlineGroups ) {
                if( group != null )
                    m_fMaxHeight = Math.Max( m_fMaxHeight, m_fMaxBaseline - group.Baseline + group.Height );
            }
            m_fInlineHeight = m_fMaxHeight;

            m_inlineLeftWidth = m_primaryRenderGroup.Width * 0.5 + ( startGroup != null ? startGroup.Width : 0 );
            m_inlineRightWidth = m_primaryRenderGroup.Width * 0.5 + ( endGroup != null ? endGroup.Width : 0 );
            m_fInlineWidth = m_inlineLeftWidth + m_inlineRightWidth;
            m_maxLeftWidth = m_inlineLeftWidth;
            m_maxRightWidth = m_inlineRightWidth;
            double fHeight = m_fInlineHeight;
            foreach( var group in new[] { topGroup, bottomGroup } ) {
                if( group == null )
                    continue;
                m_maxLeftWidth = Math.Max( m_maxLeftWidth, group.Width * 0.5 );
                m_maxRightWidth = Math.Max( m_maxRightWidth, group.Width * 0.5 );
                fHeight += group.Height + ( group.VerticalMargin << 1 );
            }
            m_nMarginLeft = m_borderMarginStartRenderGroup != null ? (int) Math.Ceiling( m_borderMarginStartRenderGroup.Width ) : 0;
            m_nMarginRight = m_borderMarginEndRenderGroup != null ? (int) Math.Ceiling( m_borderMarginEndRenderGroup.Width ) : 0;
            m_sizeDesired = new Size( m_maxLeftWidth + m_maxRightWidth + m_nMarginLeft + m_nMarginRight + 4, fHeight + 4 );
        }

        /// <summary>
        /// A group's width is its text's (measured as it is drawn) plus its side paddings; its height and baseline
        /// are those of its font.
        /// </summary>
        void UpdateSizeOfRenderGroup( VisualMarkupPreviewRenderGroup group )
        {
            HandleAllCapsSettingForRenderGroup( group );
            var runProperties = group.RunProperties;
            group.Width = GetLineWidth( group.PlainText, group.ParagraphProperties, runProperties, runProperties.FontRenderingEmSize )
                + group.AdditionalLeftSidePadding + group.AdditionalRightSidePadding;
            var formatted = new StandardFormattedText( "A", CultureInfo.CurrentCulture, group.ParagraphProperties.FlowDirection, runProperties.Typeface, runProperties.FontRenderingEmSize, runProperties.ForegroundBrush );
            group.Height = formatted.Height;
            group.Baseline = formatted.Baseline;
        }

        /// <summary>
        /// Draws a group's text with its effect at the top left of its area: past its left padding and below its
        /// doubled vertical margin (the margin the callers take off the text's position).
        /// </summary>
        void RenderGroup( DrawingContext dc, VisualMarkupPreviewRenderGroup group, double fX, double fY )
        {
            RenderTextWithEffect( dc, new Point( fX + group.AdditionalLeftSidePadding, fY + ( group.VerticalMargin << 1 ) ), group );
        }
    }
}
