/*
 * Two plain mutable holders, one an integer offset and length pair and one a
 * TextAlignmentContainer paired with a ResourceTextRange, with no value checks.
 */
using Sytato.Utility;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    public sealed class SplitColumnData
    {
        public int Offset { get; set; }
        public int Length { get; set; }
    }

    public sealed class ReverseInterlinearAlignedColumn
    {
        public TextAlignmentContainer Column { get; set; }
        public ResourceTextRange TextRange { get; set; }
    }
}
