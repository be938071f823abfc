/*
 * Edits a property that holds one class's qualified name by showing a modal class chooser.
 * EditValue resolves the current name to an element for preselection and opens the chooser from
 * GetClassChooser. It returns the "$qualified_name" value of the chosen element's entity.
 * Subclasses can swap the chooser by overriding GetClassChooser.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassChooserEditor : PropertyEditor, IExternalPropertyEditor
    {
        private const string DIALOG_TITLE_KEY = "property.editor.chooseclassdlg.title";
        private Element myElement;

        /// <summary>
        /// With no element, no name is resolved, so the chooser opens with no initial selection.
        /// </summary>
        public ClassChooserEditor() : this(null)
        {
        }

        public ClassChooserEditor(Element element) : base("$editor.class.chooser", PropertyEditorType.Modal)
        {
            myElement = element;
        }

        public string EditValue(string sValue)
        {
            string result = sValue;
            string stringValue = sValue != null ? sValue : "";
            // Resolution needs the element as context; when myElement is null the lookup is
            // skipped.
            Element editedElement = myElement != null ? ProjectUtils.FindEntityByQName(stringValue, myElement) : null;
            ElementChooser choosedElement = GetClassChooser(editedElement);
            IsModalEditorActive = true;
            try
            {
                if (choosedElement.ShowDialog() == DialogResult.OK)
                {
                    var resultElement = choosedElement.SelectedElement;
                    if (resultElement != null)
                    {
                        // The result is read from the entity's "$qualified_name" property; cancel
                        // or an empty selection returns the original sValue.
                        result = ((PropertyMap)ModelSearchHelper.GetEntity(resultElement))
                            .getPropertyValue(
                            "$qualified_name");
                    }
                }
            }
            finally
            {
                IsModalEditorActive = false;
            }

            return result;
        }

        /// <summary>
        /// Creates a new instance of an element chooser. Subclasses may override this method to return 
        /// an instance of a chooser for their own elements.
        /// </summary>
        /// <param name="element">The element to be initialy selected</param>
        protected virtual ElementChooser GetClassChooser(Element element)
        {
            return new ClassChooser(element, ResourcesAccess.ResManager.CoreResourceProvider().GetString(DIALOG_TITLE_KEY), 15038);
        }

        /// <summary>
        /// Returns the model element being edited.
        /// </summary>
        protected Element EditedElement
        {
            get { return myElement; }
        }
    }
}
