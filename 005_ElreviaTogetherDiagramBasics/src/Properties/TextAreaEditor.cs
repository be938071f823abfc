/*
 * Edits multi-line text in a modal TextAreaEditorDlg. Its converter shows the text on one line in
 * the inspector by turning each CRLF into a literal backslash-n, and turns those back into CRLF
 * when the value is stored.
 */
using System;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.UI;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Utils;

namespace Elrevia.Together.Diagram.Basics.Properties
{
	public class TextAreaEditor : PropertyEditor, IExternalPropertyEditor
	{
		private string myTitle;

		public TextAreaEditor()
			: base("$editor.textarea", PropertyEditorType.Editable)
		{
		}

		/// <summary>
		/// A non-null title replaces the dialog caption; the parameterless constructor leaves it
		/// null, so the dialog keeps its own text.
		/// </summary>
		public TextAreaEditor(string title, string id)
			: base(id, PropertyEditorType.Editable)
		{
			myTitle = title;
		}

		#region IExternalPropertyEditor members
		public string EditValue(string sValue)
		{
			// Cancel returns the original value unchanged.
			string result = sValue;
			var dialog = new TextAreaEditorDlg();
			if (myTitle != null)
			{
				dialog.Text = myTitle;
			}
			dialog.TextValue = sValue;
			IsModalEditorActive = true;
			try
			{
				if (DialogResult.OK == dialog.ShowDialog())
				{
					result = dialog.TextValue;
				}
				dialog.Dispose();
			}
			finally
			{
				IsModalEditorActive = false;
			}
			return result;
		}

		#endregion

		#region IPropertyEditor members

		public override IPropertyValueConverter Converter
		{
			get
			{
				// A fresh converter on each access; it holds no state.
				return new NewlineConverter();
			}
		}

		#endregion

		private class NewlineConverter : IPropertyValueConverter
		{
			#region IPropertyValueConverter members

			public string ConvertToDisplayValue(string val)
			{
				if (val == null)
				{
					return val;
				}
				// Only "\r\n" pairs change: "a\r\nb" displays as a, backslash, n, b. A lone "\n"
				// or "\r" passes through as it is.
				return val.Replace("\r\n", "\\n");
			}

			public string ConvertFromDisplayValue(string displayValue)
			{
				if (displayValue == null)
				{
					return displayValue;
				}
				// Any literal backslash-n in the display text becomes a line break, even if the
				// user typed it.
				return displayValue.Replace("\\n", "\r\n");
			}
			#endregion
		}
	}
}
