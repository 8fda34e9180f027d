namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    using Lorvinix.Documents.Contracts.ReadingPlans;
    using Sytato.RichText;
    
    public abstract class ResourceReference
    {
        /// <summary>
        /// Converts this reference into the form a reading-plan session stores.
        /// </summary>
        public abstract ReadingPlanSessionReading SaveToSessionReading();

        /// <summary>
        /// The open resource the reading points into; null when it is not loaded (or not tied to one).
        /// </summary>
        public virtual Resource Resource
        {
            get { return null; }
        }

        public virtual string ResourceId
        {
            get { return Resource == null ? null : Resource.ResourceId; }
        }

        /// <summary>
        /// The text the reading covers; null when it has none loaded.
        /// </summary>
        public virtual ResourceTextRange TextRange
        {
            get { return null; }
        }

        public virtual string RenderCurrentCulture(object objParameter)
        {
            return RenderCurrentCulture(objParameter, null);
        }

        /// <summary>
        /// The reading as text for the current culture, given the reading it is shown with.
        /// </summary>
        public virtual string RenderCurrentCulture(object objParameter, ResourceReference context)
        {
            return ToString();
        }

        /// <summary>
        /// A link that opens the reading; null when the reading has no position to link to.
        /// </summary>
        public virtual RichTextLink CreateRichTextLink()
        {
            return null;
        }
    }
}
