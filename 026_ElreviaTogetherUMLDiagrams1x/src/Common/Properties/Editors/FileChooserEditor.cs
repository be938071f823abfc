/*
 * Lets a user pick a file for a property value through an open-file dialog, returning the chosen
 * path, or the old value if the dialog is not confirmed. EditValue builds the dialog from the
 * current value and the overridable Title and Filter, and sets the editor's modal flag while the
 * dialog is shown.
 */
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
    internal class FileChooserEditor : PropertyEditor, IExternalPropertyEditor
    {
        public FileChooserEditor()
            : this("$property.common.namespace_file_chooser")
        {
        }

        public FileChooserEditor(string id)
            : base(id, PropertyEditorType.External)
        {
        }

        public string EditValue(string sValue)
        {
            // Starts as the input so that any result other than OK returns the value unchanged.
            string new_value = sValue;
            
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = sValue;
            dialog.Title = this.Title;
            // Null, which is what this class returns, leaves the dialog's own filter untouched.
            if (Filter != null) dialog.Filter = Filter;
            this.IsModalEditorActive = true;
            try
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    new_value = dialog.FileName;
            }
            finally
            {
                // Reset in finally so the modal flag is cleared even if showing the dialog throws.
                this.IsModalEditorActive = false;
            }

            return new_value;
        }

        virtual protected string Filter
        {
            get
            {
                return null;
            }
        }

        virtual protected string Title
        {
            get
            {
                return ResourcesAccess.ResManager.CallerResourceProvider().GetString("file_chooser.title");
            }
        }
    }
}
