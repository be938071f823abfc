/*
 * Flags for a pattern's registry status. Each value is a power of two so they can combine, and
 * DISABLED equals Removed (8).
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    [Flags]
    internal enum PatternStatus
    {
        NonRegistered = 1,
        Registered = 2,
        New = 4,
        Removed = 8,
        DISABLED = Removed
    }
}
