/*
 * Models an attribute whose values are each a list of strings: every list is wrapped as one list
 * value, and ToLabelProperty merges all lists into a single set.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.LabelEntry;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public class LabelEntryListAttribute : LabelEntryAttribute<IEnumerable<string>>
    {
        public LabelEntryListAttribute(string name, IEnumerable<IEnumerable<string>> values, bool isRequired)
            : base(name, LabelEntryAttributeType.ListTemplate, values, isRequired)
        {
        }

        protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(IEnumerable<string> value)
        {
            return new LabelEntryAttributeListValue(value.ToReadOnlyCollection());
        }

        public override Sytato.DataTypes.Specific.LabelProperty ToLabelProperty()
        {
            // OfType skips values that are not list values, and a null Values counts as empty. The
            // HashSet drops duplicates, so the lists a,b and b,c give a, b, c.
            return Sytato.DataTypes.Specific.LabelReference.CreateProperty(Name,
                new HashSet<object>(ListUtility.EmptyIfNull(Values).OfType<LabelEntryAttributeValue<IEnumerable<string>>>().SelectMany(v => v.Value)));
        }
    }
}
