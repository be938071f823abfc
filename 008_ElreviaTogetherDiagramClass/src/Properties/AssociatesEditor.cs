/*
 * Edits a single associated class, stored as a fully qualified name, through a modal chooser.
 * EditValue resolves the current name so the chooser can preselect it, shows AssociatedChooser,
 * and returns the fully qualified name of the chosen element. The chooser offers only source-code
 * entities that the property owner accepts as its "@Associates" value.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;

namespace Elrevia.Together.DiagramClass.Properties
{
    class AssociatesEditor : PropertyEditor, IExternalPropertyEditor
    {
        private static readonly string DIALOG_TITLE_KEY = "property.editor.associates.title";
        private Element myPropertyOwner;
        /// <summary>
        /// Cached title, filled by GetDialogTitle on first use.
        /// </summary>
        private string myDialogTitle;

        public AssociatesEditor(Element element) : base("$editor.associates", PropertyEditorType.Modal)
        {
            myPropertyOwner = element;
        }

        public string EditValue(string sValue)
        {
            // Starts as the input, so cancelling or closing with no selection returns the value
            // unchanged, null included.
            string result = sValue;
            string stringValue = sValue != null ? sValue : "";
            // An empty or unresolvable name gives a null element, and the chooser then opens with
            // nothing selected.
            Element editedElement = SciHelper.FindClassByFQName(stringValue, myPropertyOwner);
            AssociatedChooser chooser = new AssociatedChooser(this, editedElement,
                    GetDialogTitle(),
                    15038);
            IsModalEditorActive = true;
            try
            {
                if (chooser.ShowDialog() == DialogResult.OK)
                {
                    Element selectedElement = chooser.SelectedElement;
                    if (selectedElement != null)
                    {
                        result = SciHelper.GetElementFQN(selectedElement);
                    }
                }
            }
            finally
            {
                IsModalEditorActive = false;
            }

            return result;
        }

        private string GetDialogTitle()
        {
            if (myDialogTitle == null)
            {
                myDialogTitle = ResourcesAccess.ResManager.CoreResourceProvider().GetString(DIALOG_TITLE_KEY);
            }

            return myDialogTitle;
        }

        private class AssociatedChooser : ElementChooser
        {
            private AssociatesEditor myEditor;

            public AssociatedChooser(AssociatesEditor editor, Element element, string title, int help) : base(title, help, element)
            {
                myEditor = editor;
                if (element != null)
                    SetSelection(element.getUniqueName().getID());
            }

            protected override bool CanSelectElement(Element element)
            {
                bool retVal = false;
                if (element != null)
                {
                    var entity = ModelSearchHelper.GetEntity(element);
                    if (entity != null && ((PropertyMap)entity).getPropertyValue("$isSourceCode") == bool.TrueString)
                    {
                        String sVal = SciHelper.GetElementFQN(element);
                        try
                        {
                            retVal = ((PropertyMap)myEditor.myPropertyOwner).canSetPropertyValue("@Associates", sVal);
                        }
                        catch (VetoException)
                        {
                        }
                    }
                }

                return retVal;
            }
        }
    }
}
