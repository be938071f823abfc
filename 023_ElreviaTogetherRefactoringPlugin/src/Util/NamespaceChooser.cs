/*
 * Builds a tree of a project's namespaces for a chooser dialog and returns the namespace picked.
 * fillTree adds one root node, and its constructor recurses through every nested namespace, so the
 * whole tree is built up front. Passing false adds no class nodes.
 */
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.Refactoring.Platform.UI;
using com.elrevia.refactoring.service;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
    /// <summary>
    /// Summary description for NamespaceChooser.
    /// </summary>
    internal class NamespaceChooser : TreeChooser
    {
        private SciProject project;

        public NamespaceChooser(SciProject project)
        {
            this.project = project;
        }

        protected override void fillTree()
        {
            Tree.Nodes.Add(new NamespaceNode(project.RootNamespace, false));

        }

        protected override string getTitle()
        {
            return I18n.getInstance().loadString("namespace.chooser.title");
        }

        public SciNamespace Choose(Form parent)
        {
            // Anything the dialog returns that is not a SciNamespace comes back as null because of
            // the as cast.
            return doChoose(parent) as SciNamespace;
        }
    }


    internal class SciNode : TreeNode
    {
        public SciNode(SciElement element)
            :
                base(element.Name)
        {
            ImageIndex = SelectedImageIndex = RefactoringImages.Instance.getElementImageIndex(element);
            // The element is kept in Tag so it can be read back from the selected node.
            Tag = element;
        }
    }

    internal class NamespaceNode : SciNode
    {
        public NamespaceNode(SciNamespace nsp, params int[] kinds)
            :
                base(nsp)
        {
            string name = nsp.Name;
            // Unnamed namespaces show a label from the TreeChooser resources instead of empty
            // text.
            if (name == null || name.Length == 0)
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof (TreeChooser));
                this.Text = rm.GetString("preview.namespace.default");
            }
            foreach (SciNamespace namespac in nsp.Namespaces)
            {
                NamespaceNode node = new NamespaceNode(namespac, kinds);
                Nodes.Add(node);
            }
            // Only classes whose Kind, cast to int, appears in kinds are listed; calling with no
            // kinds gives namespaces only.
            if (kinds.Length > 0)
            {
                foreach (SciClass cls in nsp.Classes)
                {
                    if (System.Array.IndexOf(kinds, (int)cls.Kind) >= 0)
                    {
                        Nodes.Add(new SciNode(cls));
                    }
                }
            }
        }

        public NamespaceNode(SciNamespace nsp, bool classes)
            :
                base(nsp)
        {
            string name = nsp.Name;
            if (name == null || name.Length == 0)
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof (TreeChooser));
                this.Text = rm.GetString("preview.namespace.default");
            }
            foreach (SciNamespace namespac in nsp.Namespaces)
            {
                NamespaceNode node = new NamespaceNode(namespac, classes);
                Nodes.Add(node);
            }
            // This overload lists only elements of kind Class and passes the same flag down to
            // every nested namespace.
            if (classes)
            {
                foreach (SciClass cls in nsp.Classes)
                {
                    if (cls.Kind == Elrevia.SCI.SciElementKind.Class)
                    {
                        Nodes.Add(new SciNode(cls));
                    }
                }
            }
        }
    }
}
