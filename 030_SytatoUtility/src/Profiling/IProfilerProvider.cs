/*
 * Supplies an IProfiler; the CanBeNull annotation tells callers the result may be null.
 */
using JetBrains.Annotations;

namespace Sytato.Utility.Profiling
{
    public interface IProfilerProvider
    {
        [CanBeNull]
        IProfiler GetProfiler();
    }
}
