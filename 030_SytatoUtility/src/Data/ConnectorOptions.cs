/*
 * Bit flags for how a connector handles its connection; values combine with bitwise OR, with None
 * as 0.
 */
using System;

namespace Sytato.Utility.Data
{
    [Flags]
    public enum ConnectorOptions
    {
        None = 0,
        NoDisposeConnection = 1,
        LazyOpen = 2
    }
}
