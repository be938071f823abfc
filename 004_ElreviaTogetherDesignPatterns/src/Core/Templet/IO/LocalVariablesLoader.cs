/*
 * Loads the "local" items of the "locals" section as plain templet variables with a name and a
 * type. Each item needs a non-empty name that the templet does not yet contain and a type of
 * "element" or "string". Any failure adds a Loader error with the local-variable message and stops
 * loading.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for LocalVariablesLoader.
	/// </summary>
	internal class LocalVariablesLoader:AbstractVariableLoader
	{
		public LocalVariablesLoader(TempletContext objContext, TempletImpl objTemplet)
			:base(objContext, objTemplet, "locals", "local", new string[]{"name", "type"})
		{
		}
		#region AbstractVariableLoader Members
		protected override bool DoValidate()
		{
			bool bResult= false; 
			string sName= Values["name"]; 
			// The first failing check decides the error, so an item with an empty name is never
			// type-checked.
			if (sName.Length==0)
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_variable_name", sName), DPResources.GetString("$error_detail_local"), ""); 
			}
			else if (TempletRef.ContainsVariableName(sName))
			{
				ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_variable_dupname", sName), DPResources.GetString("$error_detail_local"), sName); 
			}
			else
			{
				string sType= Values["type"]; 
				if (!TempletDataConverter.IsValidVariableType(sType))
				{
					ContextRef.AddError(TempletErrorType.Loader, DPResources.GetString("$error_variable_type", sType), DPResources.GetString("$error_detail_local"), sType); 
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
			// DoValidate has already accepted sType, so the lookup finds an entry.
			TempletVariableType enType= TempletDataConverter.Str2VariableType(sType); 
			TempletVariable objVariable= new TempletVariable(sName, enType); 
			TempletRef.AddLocalVariable(objVariable); 
		}
		#endregion
	}
}
