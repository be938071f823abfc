/*
 * DataTable with two string columns under localized headers, filled with a CommonParameter's
 * sub-parameters so they can be edited as rows. UpdateParameter replaces those sub-parameters with
 * the rows' contents.
 */
using System;
using System.Data;
using Elrevia.Together.QAui.Core.Registry;

namespace Elrevia.Together.QAui.QADialog
{
	internal class TableEditorUI : DataTable
	{
		private static string NAME = QAResources.GetString("audit.editor.property");
		private static string VALUE = QAResources.GetString("audit.editor.value");
		private CommonParameter m_objParameters;

		internal TableEditorUI(CommonParameter parameter) : base()
		{
			m_objParameters = parameter;

			// Field initializers run before the constructor body, so both columns already exist
			// here.
			Columns.Add(columnName);
			Columns.Add(columnValue);

			int count = parameter.Count;

			for (int i = 0; i < count; i++)
			{
				CommonParameter subCommonParameter = parameter[i];
                
				DataRow row = NewRow();
                
				// A nameless sub-parameter shows its Value as the name with an empty value. Saving
				// then turns it into a name, so Value "x" becomes Name "x" with Value "".
				if(subCommonParameter.Name == null)
				{
					row[columnName] = subCommonParameter.Value;
					row[columnValue] ="";
				}
				else
				{
					row[columnName] = subCommonParameter.Name;
					row[columnValue] = subCommonParameter.Value;
				}
                
				Rows.Add(row);
			}
		}
		internal void UpdateParameter()
		{
			// Rows with a null, DBNull or empty name are dropped. Each kept row becomes a
			// String-typed AuditParameter whose missing value is stored as "".
			m_objParameters.Clear();

			for (int i = 0; i < Rows.Count; i++)
			{
				DataRow currentRow = Rows[i];
                
				if(!(currentRow[columnName] is System.DBNull))
				{
					string key = currentRow[columnName] as String;
					if (key != null && key.Length != 0)
					{
						string val = null;
						if (!(currentRow[columnValue] is System.DBNull))
						{
							val = currentRow[columnValue] as String;
						}

						AuditParameter newCommonParameter = new AuditParameter();
						newCommonParameter.Type = AuditParameterType.String;

						newCommonParameter.Name = key;

						if (val == null || val.Length == 0)
						{
							newCommonParameter.Value = "";
						}
						else
						{
							newCommonParameter.Value = val;
						}

						m_objParameters.Add(newCommonParameter);
					}
				}
			}
		}

		private DataColumn columnName = new DataColumn(NAME, Type.GetType("System.String"));
		private DataColumn columnValue = new DataColumn(VALUE, Type.GetType("System.String"));

	}
}
