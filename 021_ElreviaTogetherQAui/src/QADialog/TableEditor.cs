/*
 * Modal property-grid editor for List parameters. It opens TableForm on the parameter, then
 * rebuilds the same "name=value;name" string that ParametersGrid creates from the edited
 * sub-parameters.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Elrevia.Together.QAui.Core.Registry;

namespace Elrevia.Together.QAui.QADialog
{
	public class TableEditor : UITypeEditor
	{
		private CommonParameter m_objParameter;
		private Control m_objParent;
		/// <summary>
		/// A fixed pixel offset shared by every instance, placing the dialog relative to the parent
		/// control.
		/// </summary>
		private static int x = 10; private static int y = 30;

		public TableEditor(CommonParameter objParameter, Control parent):base()
		{
			this.m_objParameter = objParameter;
			this.m_objParent = parent;
		}

		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) 
		{
			
			using (TableForm tableDlg = new TableForm(this.m_objParameter)) 
			{
				Point pt = this.m_objParent.PointToScreen(this.m_objParent.Location);
				pt.X += x;
				pt.Y += y;
				tableDlg.Location = tableDlg.PointToClient(pt);
				tableDlg.ShowDialog();
				// The result is rebuilt from the parameter after the dialog closes, and the
				// incoming value is not used.
				String s = "";
				for(int i = 0; i < this.m_objParameter.Count; i++)
				{
					if(i == 0)
					{
						s = m_objParameter[i].Name;
					}
					else
					{
						s += (";"+m_objParameter[i].Name);
					}
							
					if(m_objParameter[i].Value != null && m_objParameter[i].Value.Length > 0)
					{
						s += ("="+m_objParameter[i].Value);
					}

				}
				return s;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
