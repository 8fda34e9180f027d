/*
 * Plain holder for a maximum and next distribution count, a current index and a list of handout
 * items, with no behavior.
 */
using System.Collections.Generic;
using Sytato.DigitalLibrary.Documents.Handout;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class HandoutItemDistribution
    {
        public int MaxDistribution { get; set; }
        public int NextDistribution { get; set; }
        public int CurrentIndex { get; set; }
        public IList<HandoutItem> Collection { get; set; }
    }
}
