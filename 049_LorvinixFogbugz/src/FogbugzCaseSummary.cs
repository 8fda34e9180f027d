/*
 * Minimal immutable case reference holding an id and a title. Its category is null when the
 * constructor's third argument is omitted.
 */
using Lorvinix.Fogbugz.Data;

namespace Lorvinix.Fogbugz
{
    public class FogbugzCaseSummary
    {
        public FogbugzCaseSummary(int id, string title, FogbugzCategory category = null)
        {
            Id = id;
            Title = title;
            Category = category;
        }

        public int Id { get; private set; }
        public string Title { get; private set; }
        public FogbugzCategory Category { get; private set; }
    }
}
