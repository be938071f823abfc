/*
 * Property editor that lets the user pick the class an object instantiates, replacing the plain
 * class chooser with an InstantiatesClassChooser whose title comes from the core resources.
 */
using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    class InstantiatesChooserEditor : ClassChooserEditor
    {
        /// <summary>
        /// Holds the element as an Entity, or null when the element is not an Entity.
        /// </summary>
        private Entity myEntity;

        public InstantiatesChooserEditor(Element element) : base(element)
        {
            myEntity = element as Entity;
        }

        protected override ElementChooser GetClassChooser(Element oldElement)
        {
            return new InstantiatesClassChooser(oldElement, base.EditedElement, ResourcesAccess.ResManager.CoreResourceProvider().GetString("property.editor.instantiatesdlg.title"), 15038);
        }
    }
}
