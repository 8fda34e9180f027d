namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    using Lorvinix.Documents.Contracts.ReadingPlans;
    
    public abstract class ResourceReference
    {
        /// <summary>
        /// Converts this reference into the form a reading-plan session stores.
        /// </summary>
        public abstract ReadingPlanSessionReading SaveToSessionReading();
    }
}
