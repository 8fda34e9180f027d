/*
 * An immutable model of a hit that was found. It holds its reverse interlinear reference, the
 * original and translated rich text, an optional visualization resource id, and the original
 * text's flow direction and script. The base-class reference is the Bible reference inside the
 * reverse interlinear reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public sealed class GrammaticalHitPresent : GrammaticalHitModel
    {
        private readonly ReadOnlyCollection<RichTextElement> m_collRichTextOriginal;
        private readonly ReadOnlyCollection<RichTextElement> m_collRichTextTranslated;
        private readonly string m_strVisualizationResourceId;
        private readonly ReverseInterlinearReference m_reference;
        private readonly FlowDirection m_flowDirection;
        private readonly TextScript m_textScript;

        public GrammaticalHitPresent(ReverseInterlinearReference reference, IEnumerable<RichTextElement> seqRichTextOriginal, IEnumerable<RichTextElement> seqRichTextTranslated, string strVisualizationResourceId, FlowDirection flowDirection, TextScript textScript)
        {
            m_reference = reference;
            // Both sequences are copied into lists, so later changes to the caller's lists do not
            // reach the model.
            m_collRichTextOriginal = seqRichTextOriginal.ToList().AsReadOnly();
            m_collRichTextTranslated = seqRichTextTranslated.ToList().AsReadOnly();
            // This may be null; in that case no visualization resource is offered.
            m_strVisualizationResourceId = strVisualizationResourceId;
            m_flowDirection = flowDirection;
            m_textScript = textScript;
        }

        public ReverseInterlinearReference Reference
        {
            get
            {
                return m_reference;
            }
        }

        public ReadOnlyCollection<RichTextElement> OriginalText
        {
            get
            {
                return m_collRichTextOriginal;
            }
        }

        public ReadOnlyCollection<RichTextElement> TranslatedText
        {
            get
            {
                return m_collRichTextTranslated;
            }
        }

        public string VisualizationResourceId
        {
            get
            {
                return m_strVisualizationResourceId;
            }
        }

        /// <summary>
        /// The FlowDirection value is cast to RichTextFlowDirection by its numeric value. The
        /// nullable result therefore always holds a value.
        /// </summary>
        public RichTextFlowDirection? OriginalTextFlowDirection
        {
            get
            {
                return (RichTextFlowDirection) m_flowDirection;
            }
        }

        public TextScript OriginalTextScript
        {
            get
            {
                return m_textScript;
            }
        }

        /// <summary>
        /// A null reference would throw here, because the constructor does not check it.
        /// </summary>
        public override DataTypeReference DataTypeReference
        {
            get
            {
                return m_reference.BibleReference;
            }
        }
    }
}
