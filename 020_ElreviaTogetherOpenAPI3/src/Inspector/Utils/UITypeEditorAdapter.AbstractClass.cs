/*
 * Lets an IExternalPropertyEditor serve as a WinForms UITypeEditor. EditValue passes the current
 * value as a string and returns the editor's result. It keeps the original value when there is no
 * editor or the editor returns null. GetEditStyle reports Modal only for Modal editors and None
 * otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Elrevia.Together.OpenAPI3.Inspector.Utils
{
	public class UITypeEditorAdapter : UITypeEditor
	{
		private IExternalPropertyEditor myEditor;

		public UITypeEditorAdapter(IExternalPropertyEditor editor)
		{
			myEditor = editor;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object editedValue = null;
			if (myEditor != null)
			{
				string val = (value == null) ? null : value.ToString();
				editedValue = myEditor.EditValue(val);
			}
			if (editedValue != null)
			{
				return editedValue;
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditorEditStyle uITypeEditorEditStyle = UITypeEditorEditStyle.None;
			if (myEditor.EditorType == PropertyEditorType.Modal)
			{
				uITypeEditorEditStyle = UITypeEditorEditStyle.Modal;
			}
			return uITypeEditorEditStyle;
		}
	}
}
