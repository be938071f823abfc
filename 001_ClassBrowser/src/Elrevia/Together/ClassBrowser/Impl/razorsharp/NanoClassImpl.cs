/*
 * Wraps one class scope declaration as a tree container. Its children are rebuilt through
 * NanoFactory on every read, so they are new objects each time. updateDecl lets the pool swap in a
 * reparsed declaration without replacing this instance.
 */
using com.elrevia.cbuilder.parser;
using System.Collections.Generic;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class NanoClassImpl : NanoContainerBase, NanoClass
    {
        private CPPScopeDecl decl;

        public NanoClassImpl(CPPScopeDecl decl)
            : base()
        {
            this.decl = decl;
        }

        public override IEnumerable<NanoContainer> Children
        {
            get
            {
                List<NanoContainer> children = new List<NanoContainer>();
                int count = this.decl.getDeclarationCount();
                for (int i = 0; i < count; ++i)
                {
                    NanoContainer nc = NanoFactory.create(this.decl.getDeclaration(i));
                    if (null != nc)
                        children.Add(nc);
                }
                return children;
            }
        }

        public override IBaseDecl[] ParserDecl
        {
            get
            {
                // A single-element array, so ParserDecl[0] in the base class always refers to this
                // class.
                return new IBaseDecl[] { this.decl };
            }
        }

        internal void updateDecl(CPPScopeDecl decl)
        {
            this.decl = decl;
        }

    }
}
