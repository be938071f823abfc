/*
 * Holds the shared chooser flow for the picking editors. Subclasses fill the title, help keyword
 * and visible class lists in their constructors. EditValue opens an SDElementChooser rooted at
 * Root, and the picked element's unique identifier becomes the new property value.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //base class for editors that pick a model element in a chooser
    internal class SDPropertyEditor : PropertyEditor, IExternalPropertyEditor
    {
        protected Entity myEntity;
        /// <summary>
        /// A resource key, resolved by the chooser.
        /// </summary>
        protected string myTitle;
        protected int myHelpKeyword;

        //represent the element classes shown within the chooser
        protected string[] myVisibleParents;
        protected string[] myVisibleElements;

        internal SDPropertyEditor(Entity entity, string id) : base(id, PropertyEditorType.PET_EXTERNAL)
        {
            myEntity = entity;
        }

        /// <summary>
        /// The default root is the nearest enclosing Project; subclasses may narrow it.
        /// </summary>
        protected virtual Entity Root
        {
            get
            {
                return ModelSearchHelper.FindParentByMetaclass(this.myEntity, "Project");
            }
        }

        public string EditValue(string val)
        {
            Entity proj = this.Root;

            SDElementChooser chooser = new SDElementChooser(proj, myVisibleParents, myVisibleElements, myTitle, myHelpKeyword);

            // Marks a modal editor as open while the dialog runs; finally clears the flag even if
            // the dialog throws.
            IsModalEditorActive = true;
            try
            {
                if (chooser.ShowDialog() == DialogResult.OK)
                {
                    Element selectedElement = chooser.SelectedElement;
                    if (selectedElement != null)
                    {
                        return ModelSearchHelper.GetEntity(selectedElement).getUniqueName().getUin();
                    }
                }
            }
            finally
            {
                IsModalEditorActive = false;
            }

            // Cancel, or OK without a selection, returns the old value unchanged.
            return val;
        }
    }
}
