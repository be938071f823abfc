/*
 * Decides which model elements appear in the chooser tree. Elements the base model hides stay
 * hidden, and namespaces always show. Any other element shows when its registration class is a
 * listed parent or a listed element, and diagrams also show when no parent list is given.
 */
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    internal class SDChooserTreeModel : ElementTreeModel
    {
        private string[] myVisibleParents;
        private string[] myVisibleElements;

        public SDChooserTreeModel(Entity root, string[] visibleParents, string[] visibleElements)
        {
            this.myVisibleParents = visibleParents;
            this.myVisibleElements = visibleElements;

            // Only the root's ID is added, so root must not be null.
            AddRoot(root.getUniqueName().getID());
        }

        public override bool IsElementVisible(Element element)
        {
            if (!base.IsElementVisible(element))
            {
                return false;
            }

            // Applies only to a null parent list; an empty array does not make diagrams visible.
            if (this.myVisibleParents == null && element.getMetaInfo().TheMetaCategory.Equals("Category_Diagram"))
            {
                return true;
            }

            if (element.getMetaInfo().TheRegistrationClass.Equals("rc:design:Namespace20"))
            {
                return true;
            }

            // For example, a class under the specification editor matches rc:design:Class20 here
            // and stays visible, so its operations can be reached.
            if (this.myVisibleParents != null && this.myVisibleParents.Length > 0 && System.Array.IndexOf(this.myVisibleParents, element.getMetaInfo().TheRegistrationClass) >= 0)
            {
                return true;
            }

            if (this.myVisibleElements != null && this.myVisibleElements.Length > 0 && System.Array.IndexOf(this.myVisibleElements, element.getMetaInfo().TheRegistrationClass) >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
