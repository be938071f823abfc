/*
 * Shows the filtered tree in a modal chooser and lets the user confirm only elements of the
 * selectable classes; listed parents and namespaces are visible for navigation but cannot be
 * chosen.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    internal class SDElementChooser : ElementChooser
    {
        //represents the element classes that can be selected within the chooser
        private readonly string[] myRegClasses;
        /// <summary>
        /// The same visibleElements array serves as both tree filter and selection filter.
        /// </summary>
        internal SDElementChooser(Entity root, string[] visibleParents, string[] visibleElements, string title, int help) : base(new ElementTreeView(new SDChooserTreeModel(root, visibleParents, visibleElements)))
        {
            base.HelpKeyword = help;

            // The title argument is a resource key, shown localized.
            this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString(title);
            base.ModelTree.ViewType = ModelViewType.ModelCentric;
            // The tree is rebuilt after switching to the model-centric view.
            base.ModelTree.Rebuild();
            this.myRegClasses = visibleElements;
        }
        protected override bool CanSelectElement(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
        {
            bool marked = false;
            if (element != null)
            {
                // For example, the specification editor accepts rc:design:Operation20 here, while
                // rc:design:Class20 is only browsable there.
                string metaclass = element.getMetaInfo().TheRegistrationClass;
                //if given element class equals one of the acceptable classes, chooser returns true
                if (System.Array.IndexOf(this.myRegClasses, metaclass) >= 0)
                {
                    marked = true;
                }
            }
            return marked;
        }
    }
}
