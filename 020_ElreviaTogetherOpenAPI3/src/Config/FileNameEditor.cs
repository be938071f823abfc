/*
 * Lets a property grid edit a file path through a modal open-file dialog filtered to image
 * extensions. The dialog starts at the current value, and the editor returns the chosen path, or
 * the unchanged value if the user cancels or the dialog fails.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    using Elrevia.Together.OpenAPI3.Resources;

    /// <summary>
    /// A property editor which lets the user choose an image file.
    /// </summary>
    public class FileNameEditor : UITypeEditor
    {
        #region Constructors
        
        public FileNameEditor()
        {
        }
        
        #endregion
        #region Methods
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object returnValue = null;
            
            // A non-string value gives null, so the dialog opens with no preset file name.
            string initialName = value as string;
            if (initialName != null)
            {
                // An invalid path makes FileInfo throw; the exception is swallowed and the raw
                // name is kept.
                try
                {
                    FileInfo file = new FileInfo(initialName);
                    if (file.Exists)
                        initialName = file.FullName;
                }
                catch {}
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = initialName;
            dialog.Title = ResourcesAccess.ResManager.CallerResourceProvider().GetString("imagefile_chooser.title");
            dialog.Filter = "Image Files(*.bmp;*.jpg;*.gif;*.png;*.wmf;*.tiff;*.emf)|*.bmp;" +
                            "*.jpg;*.gif;*.png;*.wmf;*.tiff;*.emf" +
                            "|All files (*.*)|*.*"; 
            try
            {
                DialogResult result;
                
                // An exception from showing the dialog is swallowed, and the original value is
                // returned.
                result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    returnValue = dialog.FileName;
                }
            }
            catch {}
            // returnValue is set only on OK, so cancelling leaves the property unchanged.
            if (returnValue != null) return returnValue;
            return value;
        }
        
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
        
        #endregion
    }
}
