/*
 * Turns a parser declaration into a container outside NanoPool, giving NanoClassImpl.Children new
 * unpooled objects. A class declaration yields a new NanoClassImpl, and a declaration that is
 * neither a class nor a namespace yields null.
 */
namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    using com.elrevia.cbuilder.parser;

    /// <summary>
    /// Factories Nano* instances out of parser decl instances
    /// </summary>
    abstract class NanoFactory
    {
        internal static NanoContainer create(IBaseDecl decl)
        {
            if (NU.isNamespaceDecl(decl))
            {
                NanoNamespaceImpl nn = new NanoNamespaceImpl();
                nn.annexDecl((CPPScopeDecl)decl);
            }
            if (NU.isClassDecl(decl))
                return new NanoClassImpl((CPPScopeDecl)decl);
            return null;
        }
    }
}
