/*
 * Tells whether a guide template was created, modified or deleted.
 */
namespace Sytato.DigitalLibrary.Guides
{
    public enum GuideTemplateChangedOperation
    {
        Created,
        Modified,
        Deleted
    }
}
