/*
 * Applies one file's parse result to the tree: the pool processes the file's global scope, and the
 * resulting delta drives the nodes. Changed and already present containers are rebound to their
 * existing node, found by Id. New ones get a collapsed, expandable node either at the top level or
 * under their parent's node, and the tree is sorted once all changes are in.
 */
using com.elrevia.cbuilder.parser;
using ClassBrowser.impl.view;
using System;
using System.Windows.Forms;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class ParserTreeUpdater
    {
        private TreeView tv;
        private ClassBrowserFacade facade;

        public ParserTreeUpdater(TreeView tv, ClassBrowserFacade facade)
        {
            this.tv = tv;
            this.facade = facade;
        }

        public void update(SymbolManager parseResult)
        {
            IScope parserTree = parseResult.getGlobalScope();

            int count = parserTree.getDeclarationCount();
            tv.BeginUpdate();

            for (int i = 0; i < count; ++i)
            {
                NanoDelta delta = NanoPool.Instance.processDeclarations(parserTree);
                foreach (NanoContainer nc in delta.Changed)
                {
                    // Nodes.Find with true searches the whole tree for nodes named with the
                    // container's Id; a changed container without a node yet is ignored here.
                    TreeNode[] fnd = this.tv.Nodes.Find(nc.Id, true);
                    if (0 < fnd.Length)
                    {
                        ((ParserTreeNode)fnd[0]).NanoContainer = nc;
                        ((ParserTreeNode)fnd[0]).Update();
                    }
                }
                foreach (NanoContainer nc in delta.Added)
                {
                    TreeNode[] fnd = this.tv.Nodes.Find(nc.Id, true);
                    if (0 < fnd.Length)
                    {
                        ((ParserTreeNode)fnd[0]).NanoContainer = nc;
                        ((ParserTreeNode)fnd[0]).Update();
                    }
                    else
                    {
                        ParserTreeNode pn = ParserTreeNodeFactory.newParserTreeNode(nc);
                        TVUtil.makeExpandable(pn);
                        pn.Collapse();
                        if (nc.IsRoot)
                            this.tv.Nodes.Add(pn);
                        else
                        {
                            // A parent still reported as unexpanded has its children cleared
                            // before the node is added. When no parent node is in the tree, the
                            // new node is not added.
                            TreeNode[] pfnd = this.tv.Nodes.Find(nc.ParentId, true);
                            if (0 < pfnd.Length)
                            {
                                if (TVUtil.isUnexpanded(pfnd[0]))
                                {
                                    pfnd[0].Nodes.Clear();
                                }
                                pfnd[0].Nodes.Add(pn);
                            }
                        }
                    }
                }
            }
            this.tv.Sort();
            this.tv.EndUpdate();
        }
    }
}
