/*
 * Names the four kinds a line definition's type can be.
 */
namespace Lorvinix.InterlinearDocumentServices
{
    public enum LineDefinitionTypeKind
    {
        List,
        DataType,
        Text,
        Number
    }
}
