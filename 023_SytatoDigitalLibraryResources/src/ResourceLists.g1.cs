namespace Sytato.DigitalLibrary.Resources
{
    // The members the word study's translation and usage-summary sections (021) call.
    public sealed partial class ResourceLists
    {
        /// <summary>
        /// Gets the first of the catalog's lemma lists that has the trait (e.g. an analysis group's trait); null when none has it.
        /// </summary>
        public ResourceInfo? GetLemmaList(string strTrait, ResourceFieldSet fields)
        {
            foreach (ResourceInfo info in GetLemmaLists(fields.Union(ResourceField.Traits)))
            {
                if (info.Traits != null && info.Traits.Contains(strTrait))
                    return info;
            }
            return null;
        }
    }
}
