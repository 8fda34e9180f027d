/*
 * Refers to a passage of a resource in one of two states. When loaded it holds a ResourceTextRange
 * and its resource; when unloaded it holds only a resource ID and the saved text-range string.
 * LoadFromSessionReading builds either state from a reading-plan entry, and SaveToSessionReading
 * writes one back. The unloaded string is kept as is, so a reading survives a round trip while its
 * resource is unavailable. Rendering and the Resource property give results only in the loaded
 * state.
 */
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ReadingPlans;
using System;
using System.Linq;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.RichText;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    public class TextRangeResourceReference : ResourceReference
    {
        /// <summary>
        /// Null in the unloaded state, which is the only state in which m_unloadedTextRange is set.
        /// </summary>
        private readonly ResourceTextRange m_textRange;
        private readonly string m_resourceId;
        private readonly string m_unloadedTextRange;

        public TextRangeResourceReference(ResourceTextRange textRange)
        {
            if (textRange == null)
            {
                throw new ArgumentNullException("textRange");
            }
            m_textRange = textRange;
            // Copies the ID so that ResourceId works the same way in both states.
            m_resourceId = textRange.Resource.ResourceId;
        }

        public TextRangeResourceReference(string resourceId, string unloadedTextRange)
        {
            if (resourceId == null)
            {
                throw new ArgumentNullException("resourceId");
            }
            if (unloadedTextRange == null)
            {
                throw new ArgumentNullException("unloadedTextRange");
            }
            m_resourceId = resourceId;
            m_unloadedTextRange = unloadedTextRange;
        }

        /// <summary>
        /// Returns null when the reading has no text range, or when the range cannot be loaded and
        /// the reading has no resource ID. A null resource skips loading and leads to the unloaded
        /// state.
        /// </summary>
        public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource)
        {
            ResourceReference resourceReference = null;
            if (!StringUtility.IsNullOrEmpty(reading.TextRange))
            {
                ResourceTextRange resourceTextRange = null;
                if (resource != null)
                {
                    resourceTextRange = ResourceUtility.TryLoadTextRange(resource, reading.TextRange);
                }
                if (resourceTextRange != null)
                {
                    resourceReference = new TextRangeResourceReference(resourceTextRange);
                }
                else if (reading.ResourceId != null)
                {
                    resourceReference = new TextRangeResourceReference(reading.ResourceId, reading.TextRange);
                }
            }
            return resourceReference;
        }

        public override Resource Resource
        {
            get
            {
                if (!(m_textRange == null))
                {
                    return m_textRange.Resource;
                }
                return null;
            }
        }

        public override string ResourceId
        {
            get
            {
                return m_resourceId;
            }
        }

        public override ResourceTextRange TextRange
        {
            get
            {
                return m_textRange;
            }
        }

        public override string RenderCurrentCulture(object objParameter, ResourceReference context)
        {
            // Unloaded references render nothing.
            if (m_textRange == null)
            {
                return null;
            }
            // Stays Abbreviated unless the caller passes a DataTypeRenderStyle as the parameter; a
            // parameter of any other type is ignored.
            DataTypeRenderStyle renderStyle = DataTypeRenderStyle.Abbreviated;
            if (objParameter is DataTypeRenderStyle)
            {
                renderStyle = (DataTypeRenderStyle)objParameter;
            }
            string text = m_textRange.Position.DisplayArticle.Title;
            // Uses the first milestone index whose data type is visible, not generic and
            // versified. If there is none, or no references fall in the range, the article title
            // stays as the label.
            ResourceMilestoneIndex resourceMilestoneIndex = m_textRange.Resource.MilestoneIndexes.FirstOrDefault((ResourceMilestoneIndex x) => x.DataType != null && !x.DataType.IsHidden && !x.DataType.IsGeneric && x.DataType.IsVersified);
            if (resourceMilestoneIndex != null)
            {
                ResourceMilestoneRange milestonesInTextRange = resourceMilestoneIndex.GetMilestonesInTextRange(m_textRange);
                if (milestonesInTextRange != null && milestonesInTextRange.References != null)
                {
                    text = DataTypeUtility.RenderCurrentCulture(milestonesInTextRange.References, renderStyle);
                }
            }
            return text;
        }

        public override RichTextLink CreateRichTextLink()
        {
            // An unloaded reference yields a link with a resource ID but no position, because the
            // saved range string is not carried over.
            return new RichTextResourceLink
            {
                ResourceId = m_resourceId,
                Position = (m_textRange == null) ? null : m_textRange.Position.SaveToString()
            };
        }

        public override ReadingPlanSessionReading SaveToSessionReading()
        {
            // Unloaded references write back the string they were built from, unchanged.
            return new ReadingPlanSessionReading
            {
                ResourceId = m_resourceId,
                TextRange = ((m_textRange == null) ? m_unloadedTextRange : m_textRange.SaveToString())
            };
        }
    }
}
