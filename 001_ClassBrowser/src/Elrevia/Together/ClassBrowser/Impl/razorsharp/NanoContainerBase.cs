/*
 * Default container: children and declarations are null until a subclass overrides them, and
 * identity is derived from the first declaration.
 */
using com.elrevia.cbuilder.parser;
using System.Collections.Generic;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class NanoContainerBase : NanoContainer
    {
        public virtual IEnumerable<NanoContainer> Children {
            get
            {
                return null;
            }
        }

        public virtual IBaseDecl[] ParserDecl {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Tree nodes are found by this string through Nodes.Find, which matches node names;
        /// ParentId uses the enclosing scope's name the same way.
        /// </summary>
        public string Id
        {
            get
            {
                // i know, why bother? compared to NU.decl2key...
                return this.ParserDecl[0].getFullScopeName().GetHashCode().ToString();
            }
        }

        public bool IsRoot
        {
            get
            {
                return this.ParserDecl[0].getScope() is GlobalScope;
            }
        }

        public string ParentId {
            get { return ((IBaseDecl)this.ParserDecl[0].getScope()).getFullScopeName().GetHashCode().ToString(); }
        }
    }
}
