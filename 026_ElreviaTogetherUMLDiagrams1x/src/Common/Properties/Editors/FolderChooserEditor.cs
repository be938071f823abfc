/*
 * Lets the user pick a folder for a path property through the standard folder browser, which opens
 * at the current value.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Inspector;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	class FolderChooserEditor : PropertyEditor, IExternalPropertyEditor
	{
		public FolderChooserEditor()
			: base("$property.common.folder_chooser", PropertyEditorType.PROPERTY_EDITOR_EXTERNAL)
		{ }

        /// <summary>
        /// The old path is returned when the dialog is cancelled. IsModalEditorActive is cleared in
        /// finally, so an exception does not leave the editor marked active.
        /// </summary>
        public string EditValue(string sValue)
        {
            string result = sValue;

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = sValue;
            this.IsModalEditorActive = true;
            try
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    result = dialog.SelectedPath;
                }
            }
            finally
            {
                this.IsModalEditorActive = false;
            }
            return result;
        }
	}
}
