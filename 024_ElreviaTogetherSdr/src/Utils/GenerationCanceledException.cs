using System;

namespace Elrevia.Together.Sdr.Utils {
    /// <summary>
    /// This exception is thrown when the diagram generation is canceled by the user.
    /// </summary>
    internal class GenerationCanceledException : Exception {
    }
}
