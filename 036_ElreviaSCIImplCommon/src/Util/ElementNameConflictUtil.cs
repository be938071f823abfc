using System;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Common.Util
{
	/// <summary>
	/// Collection of methods for resolving possible conflicts in element names.
	/// </summary>
	public class ElementNameConflictUtil
	{

		/// <summary>
		///	If an element being update with a new name, 
		///	results in another element already having the same signature(taking name conflict into account),
		///	Then a new automatic name is selected.
		/// </summary>
		/// <param name="element">SourceElement that to be renamed.</param>
		/// <param name="paramList">SourceParameterList that the element contains.</param>
		/// <param name="container">Container the element belongs to.</param>
		/// <param name="paramListStart">indicator that starts the paramList.</param>
		/// <param name="paramListEnd">indicator that ends the paramList.</param>
		/// <param name="name_comparator">Identifier comparator (case sensitive/insensitive)</param>
		public static void resolveConflictSignature_Rename(SourceElement element, SourceAbstractParameterList paramList, SciContainer container, Char paramListStart, Char paramListEnd, NameEqual name_comparator)
		{
			string name = element.GetName();
			
			//define paramList signature, if element has a templateparameterlist then apply that signature 
			string templateparam = "";
			if(element is SciTemplate)
			{
				// Templates with parameters add their count to the signature, e.g. two parameters
				// give "<2>".
				int nr_of_templatep = AlgUtil.Count(((SciTemplate)element).TemplateParameterList.Parameters);
				if(nr_of_templatep > 0)
					templateparam = "<" + nr_of_templatep + ">";
			}
			string param = paramListStart+paramList.GetParametersSignature()+paramListEnd;
			string proscedure_signature = name+templateparam+param;
			
			// Tries automatic names until the full signature of name, template count and
			// parameters is unused in the container.
			while(!SourceUtil.IsSafeSignature(name,name+templateparam+param,container,name_comparator))
				name = SourceUtil.NextAutomaticName(name);

			element.SetName(name, false);
		}
		
		/// <summary>
		///	If an element being update with a new name, 
		///	results in another element already having the same signature(taking name conflict into account),
		///	Then the element is changed by adding the given type to it's parameterlist.
		/// </summary>
		/// <param name="element">SourceElement that to be renamed and to update the parameterlist of.</param>
		/// <param name="paramList">SourceParameterList that the element contains.</param>
		/// <param name="container">Container the element belongs to.</param>
		/// <param name="paramListStart">indicator that starts the paramList.</param>
		/// <param name="paramListEnd">indicator that ends the paramList.</param>
		/// <param name="paramType">Type of parameter to add.</param>
		/// <param name="name_comparator">Identifier comparator (case sensitive/insensitive)</param>
		public static void resolveConflictSignature_AddParam(SourceElement element, SourceAbstractParameterList paramList, SciContainer container, Char paramListStart, Char paramListEnd, string paramType, NameEqual name_comparator)
		{
			// A default property is left unchanged.
			if(element.Kind == SciElementKind.KIND_PROPERTY && ((SciElement)element).SciProperties[SciProperty.IS_DEFAULT])
				return;
			
			string name = element.GetName();
			string param = paramList.GetParametersSignature();
			
			SciType sci_paramType = ((SciObject)container).Project.GetGenericFactory().NewType(paramType);
			// Resolve the param type in case of fully qualified name
			SciElement resolved_type = element.file.Helper.Resolve(sci_paramType, (SciScope)container, null);
			if(resolved_type != null)
				paramType = resolved_type.QualifiedName;
			
			int nrOfParamsToAdd=0;
			// Appends the type once per round until the signature is free; e.g. "int" becomes
			// "int,T", then "int,T,T".
			while(!SourceUtil.IsSafeSignatureIgnoreName(name,name+paramListStart+param+paramListEnd,container,name_comparator))
			{
				++nrOfParamsToAdd;
				if(param.Length>0)
					param += ",";
				param += paramType;
			}
			// New parameters are numbered after the existing ones, e.g. two existing ones give
			// param3, param4.
			int param_ctr = paramList.Count+1;
			SciParameter new_param = element.file.project.GetFactory().NewParameter();
			for(int i = 0; i<nrOfParamsToAdd; ++i)
			{
				new_param.Name = "param" + (i+param_ctr);
				((SciContainer)paramList).Paste(new_param, null, false);
			}
		}
	}
}
