/*
 * Dialog-based property editor that lets the user pick a type from the model and stores its fully
 * qualified name. EditValue turns the current text into an element, opens a TypeChooser
 * preselected on it and returns the chosen element's FQN, or the input unchanged on cancel. The
 * chooser asks the editor's CanSelectElement which entries may be chosen, so subclasses narrow the
 * choice by overriding it. Property-manager refresh is switched off for the whole edit, and the
 * modal flag is set while the dialog is open.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class BaseTypeEditor : PropertyEditor, IExternalPropertyEditor
    {
        Element myElement;
        string myDialogTitleKey;
        string myPropname;
        int myHelpKeyword;

        public BaseTypeEditor(string editorId, Element element, string propName,
            string dialogTitleKey, int helpKeyword) : base(editorId, PropertyEditorType.EDITOR_DIALOG)
        {
            myElement = element;
            myHelpKeyword = helpKeyword;
            myPropname = propName;
            myDialogTitleKey = dialogTitleKey;
        }

        public string EditValue(string sValue)
        {
            Elrevia.Together.InternalAPI.Inspector.IPropertyManagerEx propertyManagerEx = null;
            // Refresh is disabled only when the manager supports IPropertyManagerEx. The outer
            // finally turns it back on even if the lookup or the dialog throws.
            if (PropertyManagerAccess.PropertyManager is Elrevia.Together.InternalAPI.Inspector.IPropertyManagerEx)
            {
                propertyManagerEx = (Elrevia.Together.InternalAPI.Inspector.IPropertyManagerEx) PropertyManagerAccess.PropertyManager;
                propertyManagerEx.IsRefreshEnabled = false;
            }
            try
            {
                string val = sValue;
                // A null value is looked up as an empty string. If the dialog is cancelled or
                // nothing is selected, the original null is returned.
                string input = (sValue != null) ? sValue : string.Empty;
                Element currentElement = SciHelperAccess.SciHelper.FindClassByFQName(input, myElement);
                TypeChooser dialog = new TypeChooser(this, currentElement,
                    GetDialogTitle(), myHelpKeyword, myElement);

                // The inner finally clears IsModalEditorActive even if ShowDialog throws.
                IsModalEditorActive = true;
                try
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Element selectedEl = dialog.SelectedElement;
                        if (selectedEl != null)
                        {
                            val =  SciHelperAccess.SciHelper.GetElementFQN(selectedEl);
                        }
                    }
                }
                finally
                {
                    IsModalEditorActive = false;
                }             
                return val;
            }
            finally
            {
                if (propertyManagerEx != null)
                {
                    propertyManagerEx.IsRefreshEnabled = true;
                }
            }
        }

        protected string GetDialogTitle()
        {
            return ResourcesAccess.ResManager.CoreResourceProvider().GetString(myDialogTitleKey);
        }

        /// <summary>
        /// Default filter: the element must have a non-blank FQN, and the edited element must
        /// accept that FQN for the edited property. A VetoException from canSetPropertyValue counts
        /// as not selectable rather than propagating.
        /// </summary>
        virtual protected bool CanSelectElement(Element element)
        {
            bool result = false;
            if (element != null)
            {
                string value = SciHelperAccess.SciHelper.GetElementFQN(element);
                if (value != null && value.Trim().Length > 0)
                {
                    try
                    {
                        result = myElement.canSetPropertyValue(myPropname, value);
                    }
                    catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
                    {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Chooser that preselects the current element by its unique-name ID and routes every
        /// selection check back to the owning editor.
        /// </summary>
        private class TypeChooser : ElementChooser
        {
            BaseTypeEditor myEditor;

            public TypeChooser(BaseTypeEditor editor, Element element,
                string title, int help, Element anchor) : base(title, help, anchor)
            {
                myEditor = editor;
                if (element != null)
                {
                    SetSelection(element.getUniqueName().getID());
                }
            }

            override protected bool CanSelectElement(Element element)
            {
                return myEditor.CanSelectElement(element);
            }
        }
    }
}
