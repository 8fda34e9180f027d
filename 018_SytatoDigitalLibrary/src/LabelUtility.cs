/*
 * Turns label instances and label templates into LabelReference values, built from the name and
 * each attribute's label property.
 */
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
        public static class LabelUtility {
                #region Public Methods

                public static LabelReference ToReference(this LabelInstance instance) {
                        // A null Attributes collection gives a reference with no properties.
                        return LabelDataType.CreateReference(instance.Name, instance.Attributes.EmptyIfNull().Select(a => a.ToLabelProperty()));
                }

                public static LabelReference ToReference(this LabelTemplate template) {
                        return LabelDataType.CreateReference(template.Name, template.Attributes.EmptyIfNull().Select(a => a.ToLabelProperty()));
                }

                #endregion
        }
}
