/*
 * Button-style editor for choosing the operation a message link invokes. EditValue opens
 * ChooseOperationDlg, seeded with the link's instantiated class, its currently bound operation and
 * its source class object, and returns the chosen operation's signature. The same editor validates
 * typed values through SignatureProcessor.
 */
using Elrevia.Together.DiagramInteraction.Actions;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Windows.Forms;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    class OperationEditor : PropertyEditor, IExternalPropertyEditor, IPropertyValidator
    {
        private Entity myLink;

        public OperationEditor(Entity link) : base("$editor.operation_chooser", PropertyEditorType.EditorWithButton)
        {
            myLink = link;
        }

        public string EditValue(string sValue)
        {
            string retVal = sValue;

            Entity instClassForLink = ActionUtil.GetInstantiatedClassForMessageLink(myLink);
            Entity boundOperation = ActionUtil.FindBindedOperation(myLink);
            Entity sourceClassObj = ActionUtil.GetSourceClassObjectForLink(myLink);
            ChooseOperationDlg dlg = new ChooseOperationDlg(instClassForLink, boundOperation, sourceClassObj);
            // IsModalEditorActive stays set while the dialog is open and is cleared in finally, so
            // it is reset even if the dialog throws.
            IsModalEditorActive = true;
            try
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Element newSelectedElement = dlg.SelectedElement;
                    // Cancelling, or closing with no selection, returns the incoming sValue
                    // unchanged.
                    if (newSelectedElement != null)
                        retVal = SignatureProcessor.Instance.GetOperationSignature(newSelectedElement, true, true);

                }
            }
            finally
            {
                IsModalEditorActive = false;
            }

            return retVal;
        }


        #region IPropertyValidator interface implementation

        public bool CanSetValue(string propValue)
        {
            // A typed value is accepted only if SignatureProcessor accepts it as a signature for
            // this link.
            return SignatureProcessor.Instance.CanSetSignatureUI(myLink, propValue);
        }
        #endregion
        /// <summary>
        /// The editor returns itself, so its own CanSetValue serves as the validator.
        /// </summary>
        public override IPropertyValidator Validator
        {
            get { return this; }
        }
    }
}
