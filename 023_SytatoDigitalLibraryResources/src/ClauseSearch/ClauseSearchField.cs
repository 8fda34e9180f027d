/*
 * Describes one field that a clause search can use: its kind, the type of its values, and whether
 * it supports autocompletion and filtering. Instances cannot be changed after construction, and
 * only this assembly can create them.
 */
namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public sealed class ClauseSearchField
    {
        public ClauseSearchFieldKind FieldKind { get; private set; }

        public ClauseSearchFieldValueType ValueType { get; private set; }

        public bool SupportsAutocompletion { get; private set; }

        public bool SupportsFiltering { get; private set; }

        internal ClauseSearchField(ClauseSearchFieldKind fieldKind, ClauseSearchFieldValueType valueType, bool supportsAutocompletion, bool supportsFiltering)
        {
            FieldKind = fieldKind;
            ValueType = valueType;
            SupportsAutocompletion = supportsAutocompletion;
            SupportsFiltering = supportsFiltering;
        }
    }
}
