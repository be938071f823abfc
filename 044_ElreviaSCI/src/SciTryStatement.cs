using System;

using System.Collections;
namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTryStatement Object.
    /// </summary>
    public interface SciTryStatement : SciStatement, SciObject
    {
        /// <summary>
        /// Returns statement in try block.
        /// </summary>
        /// <returns>The statement in try block.</returns>
        SciStatement TryBlock { get; }

        /// <summary>
        /// Returns catch blocks that this try statement contains.
        /// </summary>
        /// <returns>The catch blocks that this try statement contains.</returns>
        IEnumerable CatchBlocks { get; }

        /// <summary>
        /// Returns statement in finally block.
        /// </summary>
        /// <returns>The statement in finally block.</returns>
        SciStatement FinallyBlock { get; }
    }

}
