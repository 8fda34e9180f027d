/*
 * Holds one dated session of a reading plan: its date, optional title and readings, grouped as a
 * list of parallels, each a list of resource references.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.BookStore;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Misc;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    public sealed class ReadingPlanSession
    {
        public DateTime Date { get; set; }

        public string Title { get; set; }

        public ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> Readings { get; set; }
    }
}
