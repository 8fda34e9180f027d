namespace Sytato.Utility
{
    /// <summary>
    /// Limits of an <see cref="ObjectPool{T}"/>: how many objects may be lent out at once, how many
    /// returned objects are kept for reuse, and what a borrower meets when all are lent out.
    /// </summary>
    public sealed class ObjectPoolConfig
    {
        /// <summary>
        /// The most objects lent out at once (8 unless set).
        /// </summary>
        public int MaxActive { get; set; } = 8;

        /// <summary>
        /// The most returned objects kept for reuse; others are destroyed (8 unless set).
        /// </summary>
        public int MaxIdle { get; set; } = 8;

        /// <summary>
        /// What <see cref="ObjectPool{T}.BorrowObject"/> does when <see cref="MaxActive"/> objects are lent out
        /// (<see cref="Utility.WhenExhaustedAction.Block"/> unless set).
        /// </summary>
        public WhenExhaustedAction WhenExhaustedAction { get; set; } = WhenExhaustedAction.Block;
    }
}
