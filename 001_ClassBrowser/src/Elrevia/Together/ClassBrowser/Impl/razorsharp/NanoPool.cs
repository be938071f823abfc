/*
 * Keeps one container per full scope name, separately for classes and namespaces, and records in a
 * NanoDelta which of them a pass created or touched. processDeclarations walks a parsed scope
 * recursively and sends every declaration through get, which dispatches to getClass or
 * getNamespace. A known class has its declaration replaced; a known namespace gets the new
 * declaration annexed, so it keeps the parts from other files. Dictionary inserts are made under
 * the pool's own lock, which ClassTreeParser.dumpEverything also takes.
 */
namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    using System;
    using System.Collections.Generic;

    using com.elrevia.cbuilder.parser;

    /// <summary>
    /// Keep track of all the NanoContainer instances used in a game of hide-n-seek
    /// </summary>
    public class NanoPool
    {
        /// <summary>
        /// Set by the most recent constructor; null until a pool is built.
        /// </summary>
        private static NanoPool instance;

        /// <summary>
        /// Get the singleton instance
        /// </summary>
        public static NanoPool Instance { get { return instance; } }

        private Dictionary<String, NanoNamespaceImpl> namespaces;

        private Dictionary<String, NanoClassImpl> classes;

        /// <summary>
        /// Create a pool; it registers itself as the singleton instance
        /// </summary>
        public NanoPool()
        {
            instance = this;
            this.init();
        }

        private void init()
        {
            this.namespaces = new Dictionary<string, NanoNamespaceImpl>();
            this.classes = new Dictionary<string, NanoClassImpl>();
        }

        /// <summary>
        /// For example, a second file that declares a namespace with the same full scope name finds
        /// the existing entry. That entry is registered as changed, and the new declaration is
        /// annexed to it.
        /// </summary>
        private NanoNamespaceImpl getNamespace(CPPScopeDecl decl, NanoDelta delta)
        {
            NanoNamespaceImpl nn = null;
            if (!this.namespaces.TryGetValue(decl.getFullScopeName(), out nn))
            {
                nn = new NanoNamespaceImpl();
                lock (this)
                {
                    this.namespaces.Add(decl.getFullScopeName(), nn);
                }
                delta.registerAdded(nn);
            }
            else
            {
                delta.registerChanged(nn);
            }
            nn.annexDecl(decl);
            return nn;
        }

        private NanoClassImpl getClass(CPPScopeDecl decl, NanoDelta delta)
        {
            NanoClassImpl nc = null;
            if (!this.classes.TryGetValue(decl.getFullScopeName(), out nc))
            {
                nc = new NanoClassImpl(decl);
                lock (this)
                {
                    this.classes.Add(decl.getFullScopeName(), nc);
                }
                delta.registerAdded(nc);
            }
            else
            {
                // Keeps the instance, and so any tree node bound to it, while pointing it at the
                // newest declaration.
                nc.updateDecl(decl);
                delta.registerChanged(nc);
            }
            return nc;
        }

        /// <summary>
        /// Get the corresponding NanoContainer for the given parser decl instance,
        /// creating if necessary
        /// </summary>
        /// <param name="decl">parser decl</param>
        /// <param name="delta">delta to track creation/updates</param>
        /// <returns>corresponding NanoContainer instance</returns>
        public NanoContainer get(IBaseDecl decl, NanoDelta delta)
        {
            // Scope declarations that are neither classes nor namespaces, and all non-scope
            // declarations, map to null.
            if (decl is CPPScopeDecl)
            {
                if (NU.isClassDecl(decl))
                {
                    return this.getClass((CPPScopeDecl)decl,
                        delta);
                }
                else if (NU.isNamespaceDecl(decl))
                {
                    return this.getNamespace((CPPScopeDecl)decl,
                    delta);
                }
            }
            return null;
        }

        /// <summary>
        /// Get an iterator for the registered namespaces
        /// </summary>
        public System.Collections.IEnumerable Namespaces { get { return this.namespaces.Values; } }

        /// <summary>
        /// Builds a fresh delta covering one scope's top-level declarations and everything nested
        /// in them.
        /// </summary>
        internal NanoDelta processDeclarations(IScope scope)
        {
            NanoDelta delta = new NanoDelta();
            for (int i = 0; i < scope.getDeclarationCount(); ++i)
            {
                this.processDeclarations(scope.getDeclaration(i), delta);
            }

            return delta;
        }

        internal void processDeclarations(IBaseDecl decl, NanoDelta delta)
        {
            this.get(decl, delta);

            // Recursion continues into every scope declaration, even one for which get returned
            // null, so classes nested inside it are still pooled.
            if (decl is CPPScopeDecl)
            {
                for (int i = 0; i < ((CPPScopeDecl)decl).getDeclarationCount(); ++i)
                {
                    IBaseDecl bd = ((CPPScopeDecl)decl).getDeclaration(i);
                    this.processDeclarations(bd, delta);
                }
            }
        }
    }
}
