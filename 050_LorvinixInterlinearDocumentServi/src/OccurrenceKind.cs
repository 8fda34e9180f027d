/*
 * Declares the two occurrence kinds, Less and More, as an enum.
 */
namespace Lorvinix.InterlinearDocumentServices
{
    public enum OccurrenceKind
    {
        Less,
        More
    }
}
