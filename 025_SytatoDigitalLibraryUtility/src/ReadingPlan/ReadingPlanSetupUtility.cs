/*
 * Plain data holders for a reading plan template: an identified, titled and described plan made of
 * sessions, each with a title and a read-only list of reading strings.
 */
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    [ObjectiveCVisible]
    public sealed class ReadingPlanTemplate
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public System.Collections.ObjectModel.ReadOnlyCollection<ReadingPlanTemplateSession> Sessions { get; set; }
    }

    public sealed class ReadingPlanTemplateSession
    {
        public string Title { get; set; }
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Readings { get; set; }
    }
}
