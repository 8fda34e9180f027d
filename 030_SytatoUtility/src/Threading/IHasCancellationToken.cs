/*
 * An obsolete contract exposing one CancellationToken, so every use of it draws a compiler
 * warning.
 */
using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
    [Obsolete("Use the CancellationToken property on IWorkState.")]
    public interface IHasCancellationToken
    {
        CancellationToken CancellationToken { get; }
    }
}
