/*
 * Loads the "parameter" items of the "input" section as templet input parameters, reading name,
 * type, defaultvalue, displayname, description and valid. Each item needs a non-empty name that
 * the templet does not already contain and a type that TempletDataConverter accepts. Any failure
 * adds a Loader error to the context. Display name and description may be "$" keys, which are
 * resolved through the local properties table.
 */
using System;
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;


namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for InputParametersLoader.
	/// </summary>
	internal class InputParametersLoader:AbstractVariableLoader
	{
		#region privates
		/// <summary>
		/// Maps "$" keys to display text; DoAddItem looks up displayname and description in it.
		/// </summary>
		private Hashtable m_htLocalProperties; 
		#endregion

		public InputParametersLoader(TempletContext objContext, TempletImpl objTemplet, Hashtable htLocalProperties)
			:base(objContext, objTemplet, "input", "parameter", new string[]{"name", "type", "defaultvalue", "displayname", "description", "valid"})
		{
			m_htLocalProperties= htLocalProperties;
		}

		#region AbstractVariableLoader Members
		protected override bool DoValidate()
		{
			bool bResult= false; 
			string sName= Values["name"]; 
			if (sName.Length==0)
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_name", sName), DPResources.GetString("$error_detail_input"), ""); 
			}
			else if (TempletRef.ContainsVariableName(sName))
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_dubname", sName), DPResources.GetString("$error_detail_input"), sName); 
			}
			else
			{
				string sType= Values["type"]; 
				// Only "element" and "string" are valid types, and they are matched
				// case-sensitively.
				if (!TempletDataConverter.IsValidVariableType(sType))
				{
					ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_type", sType), DPResources.GetString("$error_detail_input"), sType); 
				}
				else
				{
					bResult= true; 
				}
			}
			return bResult; 
		}

		protected override void DoAddItem()
		{
			string sName= Values["name"]; 
			string sType= Values["type"]; 
			TempletVariableType enType= TempletDataConverter.Str2VariableType(sType); 

			string sDefaultValue = Values["defaultvalue"]; 

			string sDisplayName= Values["displayname"]; 
			// A "$" value is replaced only if the table has that exact key, e.g. "$title" mapped
			// to "Title" becomes "Title"; otherwise the text is kept as written.
			if (sDisplayName != null && sDisplayName.StartsWith("$") && m_htLocalProperties.Contains(sDisplayName)) 
			{
				sDisplayName = m_htLocalProperties[sDisplayName] as string;
			}

			string sDescription = Values["description"]; 
			
			if (sDescription != null && sDescription.StartsWith("$") && m_htLocalProperties.Contains(sDescription)) 
			{
				sDescription = m_htLocalProperties[sDescription] as string;
			}

			// defaultvalue and valid pass through unchanged.
			string valid = Values["valid"]; 

			TempletInputParameter objInputParameter= new TempletInputParameter(sName, enType, sDisplayName, sDescription, sDefaultValue, valid); 
			TempletRef.AddInputParameter(objInputParameter); 
		}

		#endregion
	}
}
