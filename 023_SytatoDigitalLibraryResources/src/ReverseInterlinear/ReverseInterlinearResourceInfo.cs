/*
 * Mutable internal property bag grouping two resource ids, a DataType, two reference lists and
 * translation and original languages. Every property has a public setter and no validation, so
 * each stays null until assigned.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    internal sealed class ReverseInterlinearResourceInfo
    {
        public string AssociatedResourceId { get; set; }
        public string SourceTextResourceId { get; set; }
        public DataType DataType { get; set; }
        public ReadOnlyCollection<DataTypeReference> ReferenceSupersets { get; set; }
        public ReadOnlyCollection<DataTypeReference> MissingReferences { get; set; }
        public LanguageName TranslationLanguage { get; set; }
        public ReadOnlyCollection<LanguageName> OriginalLanguages { get; set; }
    }
}
