using System;

namespace Elrevia.SCI
{
    /// <summary>
    /// A SciRoutine Object.
    /// </summary>
    public interface SciRoutine : SciElement, SciObject
    {
        /// <summary>
        /// The body (code) inside the routine.
        /// </summary>
        SciCodeBlock Body { get; set; }

        /// <summary>
        /// Check this before assigning Body with the same block.
        /// </summary>
        bool CanSetBody(SciCodeBlock block);
    }

}
