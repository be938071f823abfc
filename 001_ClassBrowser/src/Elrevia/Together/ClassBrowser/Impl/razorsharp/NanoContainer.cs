/*
 * A parser-backed item that can sit at the top level and own nested containers.
 */
using System.Collections.Generic;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public interface NanoContainer : NanoParticle
    {
        bool IsRoot { get; }
        IEnumerable<NanoContainer> Children { get; }
    }
}
