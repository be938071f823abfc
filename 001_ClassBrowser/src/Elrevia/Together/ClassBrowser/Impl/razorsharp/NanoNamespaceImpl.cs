/*
 * Represents one namespace merged from every declaration of it seen so far, one per parsed file
 * that declares it. Declarations are keyed by NU.decl2key, so annexing one with an existing key
 * replaces it rather than adding a duplicate. Children are resolved through NanoPool, so they are
 * the pooled instances, and reading them also updates the pool.
 */
using com.elrevia.cbuilder.parser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class NanoNamespaceImpl : NanoContainerBase, NanoNamespace
    {
        private Dictionary<String, CPPScopeDecl> decls = new Dictionary<string, CPPScopeDecl>();

        public NanoNamespaceImpl()
        {
        }
        
        public void annexDecl(CPPScopeDecl newDecl)
        {
            String key = NU.decl2key(newDecl);
            this.decls[key] = newDecl;
        }

        public override IEnumerable<NanoContainer> Children
        {
            get
            {
                List<NanoContainer> children = new List<NanoContainer>();
                NanoDelta delta = new NanoDelta(); // current API forces us to use it, but we need no information about its final state
                foreach(CPPScopeDecl scope in this.decls.Values)
                {
                    int count = scope.getDeclarationCount();
                    for (int i = 0; i < count; ++i)
                    {
                        // Declarations that are neither classes nor namespaces come back null and
                        // are skipped. A nested namespace gets the declaration annexed as a side
                        // effect.
                        NanoContainer nc = NanoPool.Instance.get(scope.getDeclaration(i), delta);
                        if (null != nc)
                            children.Add(nc);
                    }
                }
                return children;
            }
        }

        public override IBaseDecl[] ParserDecl
        {
            get
            {
                List<IBaseDecl> d = new List<IBaseDecl>();
                foreach(IBaseDecl i in this.decls.Values)
                {
                    d.Add(i);
                }
                return d.ToArray();
            }
        }

        public override string ToString()
        {
            String fileList = String.Empty;
            foreach (IBaseDecl iDecl in this.ParserDecl)
            {
                CPPScopeDecl decl = (CPPScopeDecl)iDecl;
                if (fileList.Length > 0)
                    fileList += ";";
                fileList += decl.getFile().getPath();
            }
            // The result is "N#", the first declaration's full scope name, "#", then the file
            // paths joined by ";", for example "N#Name#a.h;b.h".
            return String.Format("N#{0}#{1}", ((CPPScopeDecl)this.ParserDecl[0]).getFullScopeName(), fileList);
        }
    }
}
