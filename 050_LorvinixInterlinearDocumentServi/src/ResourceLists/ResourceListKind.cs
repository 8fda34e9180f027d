/*
 * Enumerates the ten kinds of resource list as named values, from All through Top.
 */
namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
    public enum ResourceListKind
    {
        All,
        ByDataType,
        Collection,
        Composite,
        GroupedText,
        Multiple,
        MyContent,
        Open,
        Single,
        Top
    }
}
