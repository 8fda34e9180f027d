/*
 * Profiler contract that reports whether it is enabled, returns an IDisposable for each named
 * step, and accepts result text.
 */
using System;

namespace Sytato.Utility.Profiling
{
    public interface IProfiler
    {
        bool IsEnabled { get; }
        IDisposable Step(string name);
        void AddProfilerResults(string results);
    }
}
