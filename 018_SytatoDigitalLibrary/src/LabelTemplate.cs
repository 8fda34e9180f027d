/*
 * A mutable label description: name, style path, attributes, an optional id and a flag for
 * prompting for attributes.
 */
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary
{
        public class LabelTemplate {
                public LabelTemplate(string name, string stylePath) {
                        Name = name;
                        StylePath = stylePath;
                }

                public string Name { get; set; }
                public string StylePath { get; set; }
                public bool ShouldPromptForAttributes { get; set; }
                /// <summary>
                /// May be null; LabelUtility.ToReference treats null as no attributes.
                /// </summary>
                public ReadOnlyCollection<LabelEntryAttribute> Attributes { get; set; }
                public long? Id { get; set; }
        }
}
