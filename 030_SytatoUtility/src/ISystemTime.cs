/*
 * Reads the current UTC time through an interface rather than from DateTime directly.
 */
using System;

namespace Sytato.Utility
{
    public interface ISystemTime
    {
        DateTime GetUtcNow();
    }
}
