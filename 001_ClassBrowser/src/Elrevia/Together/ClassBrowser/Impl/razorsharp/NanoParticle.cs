/*
 * A parser-backed item with its declarations and string keys for itself and its parent.
 */
using com.elrevia.cbuilder.parser;
namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public interface NanoParticle
    {
        IBaseDecl[] ParserDecl { get; }
        string Id { get; }
        string ParentId { get; }
    }
}
