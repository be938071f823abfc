using System;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace{
	public class DelphiOperationUmlParamsPropertyPerformer : SciPropertyPerformer
	{
		public DelphiOperationUmlParamsPropertyPerformer()
		{}

		protected override String GetValue(Element element, String propName)
		{
			String propValue = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciFunction sciElement = SciUtils.FindCodeElement(entity) as SciFunction;
			if(sciElement == null)
			{
				return propValue;
			}
			return SciInplaceUtils.GetUmlText(sciElement.ParameterList, sciElement);
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			// Create a temp element (the create a copy for the canSetValue method)
			SciFunction rForTest = SciInplaceUtils.CreateMemberCopy(entity) as SciFunction;
			if(rForTest == null)
			{
				return false;
			}            
			// The parameters are applied to a copy of the member, so validation leaves the real
			// parameter list unchanged.
			return TrySetParameters(rForTest.ParameterList, rForTest, propValue);
		}

		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			Property prop = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciFunction sciElement = SciUtils.FindCodeElement(entity, template) as SciFunction;
			if(sciElement == null)
			{
				return null;
			}
			if(TrySetParameters(sciElement.ParameterList, sciElement, propValue))
			{
				prop = new PropertyAdapter(propName, propValue, element);
			}
			((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)entity).ClearPropertyCache(null, true);
			return prop;
		}
		/// <summary>
		/// Turns "a:integer; b, c:string" into a Delphi parameter list. An entry is split on ":"
		/// or, failing that, on the first space. Parameters that already exist with the same type
		/// and name are kept as they are, and new ones are created. Entries with identical
		/// parameter text are written only once.
		/// </summary>
		public bool TrySetParameters(SciParameterList sciParamList, SciElement sciElement, String param)
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

			if (param != null && param.Trim().Length > 0)
			{
				Hashtable addedParams = new Hashtable();
				Hashtable newNames = new Hashtable();
				// Creates a list with the element names.
				String[] elementNames = SplitEntries(param);

				foreach (String elementName in elementNames)
				{
					int separatorIndex = elementName.IndexOf(":");
					string aName = "";
					string aType = null;

					if(separatorIndex < 0)
					{
						separatorIndex = elementName.IndexOf(' ');
					}
					if (separatorIndex > 0)
					{
						aName = elementName.Substring(0, separatorIndex).Trim();

						if (separatorIndex < elementName.Length)
						{
							aType = elementName.Substring(separatorIndex + 1).Trim();
						}
					}
					else
					{
						// No type set.
						aType = elementName.Trim();
					}
					string newParamName = aName;
					SciParameter currentParam = FindParameterInList(sciParamList, aType, aName);

					if (currentParam == null)
					{
						// The parameter does not exist in the operation's signature, the diagram or source code 
						//  must be updated.
						currentParam = sciElement.Project.GetFactory().NewParameter();
						SciType scT = currentParam.Type;
						if(!scT.CanSetText(aType))
						{
							return false;
						}
						scT.SetText(aType);

						// it is not clear from the documetantion that SciParameterList.Text requires every parameter to 
						// have a unique name. We assume that it is impossible to have 2 parameters with the same name 
						// in a parameter list of a function.
						newParamName = aName+"LongCat";
						if(!currentParam.CanSetName(aName))
						{
							return false;
						}
						currentParam.Name = newParamName;
					}
					
					// Assigning through the indexer keeps a single entry when the same new name
					// is typed twice.
					newNames[newParamName] = aName;
					String parText = currentParam.GetText(); // the non-null text property of an SciVariable !
					// No need to check if two parameters have the same text !!!
					// else msg if (System.TypeLoadException) --> error if there are two params with the same 
					// type but different names "(i:integer, p:integer)"
					// if parText is not contained in the list, element has the same text or has a diff name
					if (!addedParams.Contains(parText))
					{
						strBuilder.Append(parText);
						strBuilder.Append(";");
						// add only parameter names when they are first met. Param names are CS - CS are the equality criteria
						addedParams.Add(parText, parText);
					}
					// won't add duplicates
				}

				// Removes the separator (if length>0 (not '')) ';' from the built string.
				if (strBuilder.Length > 0)
				{
					strBuilder.Remove(strBuilder.Length - 1, 1);
				}

				// This snippet is necessary to set the parameter list of the element.  Because of this the element
				// must have the name and the parameters.
				SciFunction tempElement = sciElement.Project.GetGenericFactory().NewMember("procedure p( " + strBuilder.ToString() + ");", null) as SciFunction;
				if(tempElement != null)
				{
					// Lists the parameter names of the operation.
					List<SciParameter> parameters = new List<SciParameter>();
					// Lists the parameters that need to be renamed.
					List<SciParameter> parametersToRename = new List<SciParameter>();

					// Search for parameters that do not exist anymore and that need to be deleted or renamed.
					foreach (SciParameter parameter in tempElement.ParameterList.Parameters)
					{
						// we compare new renamed params with assigned renamed params
						if (!newNames.Contains(parameter.Name))
						{
							// The parameter does not exist anymore
							parameters.Add(parameter);
						}
						else if((String)newNames[parameter.Name] != parameter.Name)
						{
							// the parameter (text) will be renamed
							parametersToRename.Add(parameter);
						}
					}
					// Deletes the parameters that do not exist anymore.
					foreach (SciParameter parameter in parameters)
					{
						parameter.Delete();
					}
					// Rename the parameter (text) if the same type is set but the name has been 
					// changed or just the name has been set for overloaded methods.
					foreach(SciParameter parameter in parametersToRename)
					{
						String aName = (String)newNames[parameter.Name];
						if(parameter.CanSetName(aName))
						{
							parameter.Name = aName;
						}
					}									
					// Gets the new parameter list text.
					strBuilder = new System.Text.StringBuilder(tempElement.ParameterList.Text);
				}
			}
			// When the input is empty or only spaces, an empty text is set, which clears the
			// parameter list.
			string tempStr = strBuilder.ToString();
			if(!sciParamList.CanSetText(tempStr))
			{
				return false;
			}
			sciParamList.Text = tempStr;
			return true;
		}
		private static String[] SplitEntries(String param)
		{
			List<String> entries = new List<String>();
			foreach (String segment in param.Split(';'))
			{
				String[] parts = segment.Split(',');
				String[] expanded = new String[parts.Length];
				String sharedType = null;
				for (int k = parts.Length - 1; k >= 0; k--)
				{
					int colon = parts[k].IndexOf(':');
					String trimmed = parts[k].Trim();
					if (colon >= 0)
					{
						sharedType = parts[k].Substring(colon + 1);
						expanded[k] = parts[k];
					}
					else if (sharedType != null && trimmed.Length > 0 && trimmed.IndexOf(' ') < 0)
					{
						expanded[k] = trimmed + ":" + sharedType;
					}
					else
					{
						expanded[k] = parts[k];
					}
				}
				entries.AddRange(expanded);
			}
			return entries.ToArray();
		}

		private SciParameter FindParameterInList(SciParameterList sciParameterList, String type, String name)
		{
			SciParameter parameterFound = null;

			foreach (SciParameter i in sciParameterList.Parameters)
			{
				// The type must match either the canonical text or the written text, and the name
				// must match exactly, with case counting.
				if (type != null)
				{
					// compare inplace with GetCanonicalText and GetText()
					if (type.Equals(i.Type.GetCanonicalText()) ||type.Equals(i.Type.GetText()))
					{
						if(name != null)
						{
							// try to find a parameter in a list with same type and name - e.g. overloaded methods.
							if(name.Equals(i.Name))
							{
								parameterFound = i;
								break;
							}
						}
					}
				}
			}

			return parameterFound;
		}

		protected override ICollection PropertyNames(Element element)
		{
			return ourProperties;
		}

		static private Array ourProperties = new String[] 
		{
			"$UmlTextParams"
		};
	}
}
