/*
 * Shows an AuditParameters list in a property grid and writes edits back as strings. Prepare adds
 * one item per parameter that applies to the current language and is not hidden, recording each
 * item name against its list index. DoOnPropertyChanged uses that map to find and update the
 * parameter. CreateItem chooses the value type and converter or editor by parameter type: label
 * tables for severity, Boolean and Enum, a CSV string with a table editor for List, and a
 * range-checked converter for Integer.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.InternalAPI.UI.PropertySheet;

namespace Elrevia.Together.QAui.QADialog
{
	class ParametersGrid
	{
		private string language;
		private AuditParameters m_objParameters;
		private PropertySheet m_objPropertySheet;
		/// <summary>
		/// Maps item name to its index in m_objParameters, and Hashtable.Add throws on a duplicate
		/// name.
		/// </summary>
		private Hashtable m_htNames = new Hashtable();

		private static string SEVERITY_INFO = QAResources.GetString("audit.severity.Info");
		private static string SEVERITY_WARNING = QAResources.GetString("audit.severity.Warning");
		private static string SEVERITY_ERROR = QAResources.GetString("audit.severity.Error");
		private static string SEVERITY_FATAL = QAResources.GetString("audit.severity.Fatal");
		private static string BOOLEAN_TRUE = QAResources.GetString("audit.boolean.true");
		private static string BOOLEAN_FALSE = QAResources.GetString("audit.boolean.false");

		internal ParametersGrid(AuditParameters objParameters, string language)
		{
			this.m_objParameters = objParameters;
			this.language = language;

			Prepare();
		}

		/// <summary>
		/// Always available after construction, because Prepare creates the sheet even with no
		/// parameters.
		/// </summary>
		public Control UI
		{
			get
			{
				return this.m_objPropertySheet.TgPropertyGrid.PropertyGridControl;
			}
		}

		private void Prepare()
		{
			this.m_objPropertySheet = new PropertySheet();

			if(this.m_objParameters != null)
			{
				this.m_objPropertySheet.TgPropertyGrid.OnPropertyChanged += new PropertyChangedEventHandler(this.DoOnPropertyChanged);

				for(int i = 0; i < this.m_objParameters.Count; i++)
				{
					CommonParameter objParameter = this.m_objParameters[i];
					PropertySheetItem objItem = CreateItem(objParameter);
					if(objItem != null)
					{
						// The index is the position in the full list, so skipped parameters leave
						// gaps rather than shifting later ones.
						this.m_htNames.Add(objItem.Name, i);
                        this.m_objPropertySheet.TgPropertyGrid.Items.Add(objItem);
					}
				}
			}
		}

		private bool isHiddenParameter(string name)
		{
			return "enabled".Equals(name) ||
					"language".Equals(name) ||
					"use-dataflow".Equals(name) ||
					"filter-out".Equals(name) ||
					"message-out".Equals(name);
		}
        
		private PropertySheetItem  CreateItem(CommonParameter objParameter)
		{
			PropertySheetItem objItem = null;

			if(!com.elrevia.sapient.core.misc.LanguageConverter.containsLanguage(objParameter.Languages, this.language) ||
					this.isHiddenParameter(objParameter.Name))
			{
				return objItem;
			}

			Type objType;
			object objValue;

			// Severity is kept out of UInt32 so it stays a string and can use the label converter,
			// and uint.Parse throws on negative or empty values.
			if(AuditParameterType.Integer.Equals(objParameter.Type) && !"severity".Equals(objParameter.Name))
			{
				objType = typeof(System.UInt32);
				objValue = uint.Parse(objParameter.Value);
			}
			else if(AuditParameterType.Real.Equals(objParameter.Type))
			{
				objType = typeof(double);
				objValue = double.Parse(objParameter.Value);
			}
			else
			{
				objType = typeof(String);
				objValue = objParameter.Value;
			}

			objItem = new PropertySheetItem(objParameter.Name, objType, objValue, objParameter.DisplayName, null, null);

			if("severity".Equals(objParameter.Name))
			{
				
				// The grid stores "0".."3" and shows the localized severity labels.
				string[,] data = new string[4, 2];

				data[0,0]="0";
				data[0,1]=SEVERITY_INFO;
				data[1,0]="1";
				data[1,1]=SEVERITY_WARNING;
				data[2,0]="2";
				data[2,1]=SEVERITY_ERROR;
				data[3,0]="3";
				data[3,1]=SEVERITY_FATAL;

				EnumTypeConverter enumTypeConvertor = new EnumTypeConverter(data);
				objItem.Converter = enumTypeConvertor;

			}
				
			else if(AuditParameterType.Boolean.Equals(objParameter.Type))
			{

				string[,] data = new string[2, 2];

				data[0,0]="true";
				data[0,1]=BOOLEAN_TRUE;
				data[1,0]="false";
				data[1,1]=BOOLEAN_FALSE;

				EnumTypeConverter enumTypeConvertor = new EnumTypeConverter(data);
				objItem.Converter = enumTypeConvertor;
			}
			else if(AuditParameterType.Enum.Equals(objParameter.Type))
			{
				// Enum codes are sub-parameter indexes as strings. With sub-values A, B and C, a
				// stored "1" shows as B.
				string[,] data = new string[objParameter.Count, 2];

				for(int i = 0; i < objParameter.Count; i++)
				{
					data[i,0]="" + i;
					data[i,1]=objParameter[i].Value;
				}

				EnumTypeConverter enumTypeConvertor = new EnumTypeConverter(data);
				objItem.Converter = enumTypeConvertor;
			}
			else if(AuditParameterType.List.Equals(objParameter.Type))
			{
				// Builds "name=value;name". Sub-parameters (a,"1") and (b,"") give "a=1;b", which
				// is also written back into the parameter.
				string csvValue = "";

				for(int i = 0; i < objParameter.Count; i++)
				{
					CommonParameter subCommonParameter = objParameter[i];
					if(i == 0)
					{
						csvValue = subCommonParameter.Name;
					}
					else
					{
						csvValue += (";"+subCommonParameter.Name);
					}
							
					if(objParameter[i].Value != null && objParameter[i].Value.Length > 0)
					{
						csvValue += ("="+subCommonParameter.Value);
					}

				}
				objParameter.Value = csvValue;

				objItem.Value = csvValue;
				objItem.Editor = new TableEditor(objParameter, this.m_objPropertySheet.TgPropertyGrid.PropertyGridControl);
			}		
			else if(AuditParameterType.Integer.Equals(objParameter.Type))
			{
				// Only non-severity integers reach here, because severity matched an earlier
				// branch.
				objItem.Converter = new IntegerConvertor(objParameter);
			}

			return objItem;
		}

		private void DoOnPropertyChanged(ITgPropertyGrid objSender, IPropertySheetItem item)
		{
			String sName = item.Name;

			int idx = (int)this.m_htNames[sName] ;

			CommonParameter objParameter = this.m_objParameters[idx];

			if(objParameter != null)
			{
				// UInt32 and double values are stored through ToString.
				if(item.Value is string)
				{
					objParameter.Value = item.Value as string;
				}
				else
				{
					objParameter.Value = item.Value.ToString();
				}
			}
		}
	}
}
