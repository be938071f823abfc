/*
 * Loads the "parameter" items of the "output" section as templet output parameters, reading only
 * name and type. Items are checked the same way as input parameters, with output-specific error
 * details. Loading stops at the first failing item.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for OutputParametersLoader.
	/// </summary>
	internal class OutputParametersLoader:AbstractVariableLoader
	{
		public OutputParametersLoader(TempletContext objContext, TempletImpl objTemplet)
			:base(objContext, objTemplet, "output", "parameter", new string[]{"name", "type"})
		{
		}
		#region AbstractVariableLoader Members
		protected override bool DoValidate()
		{
			bool bResult= false; 
			string sName= Values["name"]; 
			if (sName.Length==0)
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_name", sName), DPResources.GetString("$error_detail_output"), ""); 
			}
			else if (TempletRef.ContainsVariableName(sName))
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_dubname", sName), DPResources.GetString("$error_detail_output"), sName); 
			}
			else
			{
				string sType= Values["type"]; 
				if (!TempletDataConverter.IsValidVariableType(sType))
				{
					// The rejected type string is passed as the error's last argument.
					ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_parameter_type", sType), DPResources.GetString("$error_detail_output"), sType); 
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
			// Output parameters carry no default value, display name or description.
			TempletOutputParameter objOutputParameter= new TempletOutputParameter(sName, enType); 
			TempletRef.AddOutputParameter(objOutputParameter); 
		}
		#endregion
	}
}
