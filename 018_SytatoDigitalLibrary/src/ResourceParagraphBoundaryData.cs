/*
 * Holds a paragraph's start and end positions, both -1 until they are set.
 */
namespace Sytato.DigitalLibrary
{
    public class ResourceParagraphBoundaryData
    {
        public int Start;
        public int End;
        public ResourceParagraphBoundaryData()
        {
            Start = -1;
            End = -1;
        }
    }
}
