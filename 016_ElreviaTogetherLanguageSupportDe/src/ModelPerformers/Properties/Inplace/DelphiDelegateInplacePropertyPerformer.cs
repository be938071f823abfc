using System;
using System.Collections;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace{
	/// <summary> Property performer that handles inplace editing for a delphi delegate element.
	/// It is used so the user can change the signature of the delegate envelope but not the type.
	/// (otherwise this would break the language dependencies of the delphi projects).
	/// </summary>
	public class DelphiDelegateInplacePropertyPerformer : BasicInplacePropertyPerformer
	{
		#region Overrides
		
		// for generating modifiers in SciDelegate.Text format (not applicable for delphi)
		protected Hashtable MODIFIERS = new Hashtable();

		/// <summary> This method is used to retrieve the value of the inplace editor using 
		/// the base property using this class with the specified name.
		/// Modified to work with delphi properties - works like DelphiOperationInplacePropertyPerformer.
		/// </summary>
		/// <return> The value of the specified property.</return>
		/// <param name="element"> The element which property is retrieved.</param>
		/// <param name="propName"> The name of the property that is retrieved.</param>
		protected override string GetValue(Element element, string propName)
		{		
			// The shown text is built as [stereotype][visibility]name(params):returntype; the
			// parameter list and return type are appended first and the prefixes are inserted at
			// index 0 afterwards, so the stereotype ends up in front of the visibility sign.
			Entity entity = ModelSearchHelper.GetEntity(element);
			ClassDgrMemberFormat memberFormat = GetMemberFormat(element);
			DiagramDetail diagramDetail = GetDetailLevel(element);
			StringBuilder value = new StringBuilder();
			// Show attribute name.
			String name = entity.getPropertyValue("Alias");
			if (name == null || name.Length == 0)
			{
				// Get the complete name (including package full name) for imported classes inside association generated compartments.
                bool importedClassRepresentation = element.hasProperty("$imported");
				object oObjValue = getConfigOptionValue(element, "UML.ShowImportedClassesWithFQN");
				// When the option has no value, imported classes are shown with their qualified
				// name.
				bool isFullyQualified = (oObjValue != null) ? (bool)oObjValue : true;
				if (importedClassRepresentation && isFullyQualified != false)
				{
					name = entity.getPropertyValue("$qualified_name");
				}
				else
				{
					name = entity.getPropertyValue("$name");
				}
			}
			value.Append(name);
			// Show the parameter list.
			if (diagramDetail == DiagramDetail.ALL)
			{
				String paramList;
				
                // UML_TEXT mode shows the UML-style parameter text; any other format shows the
                // declaration text.
                if(ClassDgrMemberFormat.UML_TEXT == memberFormat)
                {
                    paramList = entity.getPropertyValue("$UmlTextParams");
                } else {
					paramList = entity.getPropertyValue("$Params");
				}
				value.Append("(");
				value.Append(paramList);
				value.Append(")");
			}
			// Show the return type.
			if (diagramDetail == DiagramDetail.RETURN_TYPE || diagramDetail == DiagramDetail.ALL)
			{
				string sResType = SciInplaceUtils.ResolveRetType(entity);
				// A missing or blank return type writes no colon, so a procedure-style delegate is
				// shown as name(params) only.
				if(sResType!= null && sResType.Trim().Length>0)
				{
					value.Append(":");
					value.Append(sResType);		
				}
			}
			
			// Show the visibility and the stereotype.
			if (IsMember(element))
			{
				// Only members get the visibility sign and stereotype, and the visibility sign is
				// left out at NAME detail.
				if (diagramDetail != DiagramDetail.NAME)
				{
					value.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
				}

				String stereotype = entity.getPropertyValue("@stereotype");
				if(stereotype != null && stereotype.Trim().Length > 0)
				{
					value.Insert(0, InplaceUtils.CreateStereotype(stereotype));
				}
			}

			return value.ToString();
		}

		/// <summary> Tests if the set value action can be performed on the specified
		/// element, property, and template.
		/// Modified to work with delphi properties - works like DelphiOperationInplacePropertyPerformer.
		/// </summary>
		/// <return> True if the proposed set value action can be performed, false
		/// otherwise.</return>
		/// <param name="element"> The element that is tested for set value operation.</param>
		/// <param name="propName"> The name of the property that is tested for the
		/// set operation.</param>
		/// <param name="propValue"> The value of the property that is tested for the
		/// set operation.</param>
		/// <param name="aTemplate"> The template that is used when performing the set
		/// value.</param>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate)
		{		
			Entity entity = ModelSearchHelper.GetEntity(element);
			// The result of the "as" cast is dereferenced below without a null check, so the
			// entity is expected to map to an SciDelegate.
			SciDelegate sciElement = SciUtils.FindCodeElement(entity) as SciDelegate;
			ClassDgrMemberFormat memberFormat = GetMemberFormat(element);

			// Envelope delegate for a more flexible type management
			if (sciElement.ContainingClass != null)
			{
				// Create a temp element (the create a copy for the canSetValue method)
				SciDelegate rForTest = SciInplaceUtils.CreateMemberCopy(entity) as SciDelegate;
				if(rForTest == null)
				{
					return false;
				}
				// specify a non-null template so that a copy of the element will be performed (do not change the original).
				Element testTemplate = ModelAccess.getInstance().createEntityTemplate();
				testTemplate.setObjectPropertyValue("SciElement", rForTest);
				// The validation verdict is whatever the full set on the copy returns.
				return TrySetValue(entity, propValue, sciElement.Project, testTemplate, memberFormat);
			}
			return CanSetValue(sciElement.Project, entity, propValue, memberFormat);
		}

		/// <summary> Sets the value of the specified property using this class to the
		/// specified value.
		/// Modified to work with delphi properties - works like like DelphiOperationInplacePropertyPerformer.
		/// </summary>
		/// <return> The modified property.</return>
		/// <param name="element"> The element which property is modified.</param>
		/// <param name="propName"> The name of the property that is modified.</param>
		/// <param name="propValue"> The value of the property that is modified.</param>
		/// <param name="template"> The template that is used when performing the set
		/// operation.</param>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Property prop = null;

			Entity entity = ModelSearchHelper.GetEntity(element);
			SciDelegate sciElement = SciUtils.FindCodeElement(entity) as SciDelegate;
			ClassDgrMemberFormat memberFormat = GetMemberFormat(element);

			// new envelope must be created in setValue, not in performer.setProperty (template = null)
			if(sciElement.ContainingClass!= null)
			{
				if (TrySetValue(entity, propValue, sciElement.Project, null, memberFormat))
				{
					prop = new PropertyAdapter(propName, propValue, element);
				}
				// A failed edit returns null, which reports that the property was not set.
				return prop;
			}
			else if(SetValue(sciElement.Project, entity, propValue, memberFormat))
			{				
				prop = new PropertyAdapter(propName, propValue, element);				
			}
			return prop;
		}

		/// <summary> Modifies modeled properties according to the edited inplace value.</summary>
		/// <params name="entity"> The edited element.</params>
		/// <params name="propValue"> The edited value.</params>
		/// <params name="project"> The element project.</params>
		/// <params name="template"> Template element. When this parameter is not null,
		/// changes are made to a cloned object.</params>
		/// <params name="format"> The format of the edited property.</params>
		/// <return> True if the inplace edit was successful, false otherwise.</return>
		protected bool TrySetValue(Entity entity, string propValue, SciProject project, Element template, ClassDgrMemberFormat format)
		{
			// The parsing order matters: the stereotype prefix is removed first, then the
			// visibility sign, then the return type and the parameter list, so that what remains
			// is only the name.
			propValue = propValue.Trim();

			// Get the stereotype.
			
			string propStereotype = InplaceUtils.GetStereotype(propValue);
			if (propStereotype != null)
			{
				if(entity.setPropertyValue("@stereotype", propStereotype, template) == null)
				{
					return false; // Impossible to set the value.
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}

			// Get the visibility.
			string propVisibility = GetVisibility(propValue);
			// The visibility is only stripped here; in the non-UML branch it is taken from the
			// test member instead.
			if (propVisibility != null)
			{
				// Remove the visibility sign from the inplace value.
				propValue = CutVisibility(propValue);
			}

			// Cut off the return type, if the element is delphi member.
			if (ClassDgrMemberFormat.UML_TEXT == format)
			{
				// In UML_TEXT mode each part goes into its own UML property; nothing is compiled
				// as Delphi code.
				String propReturnTypeName = GetReturnType(propValue);
				if (propReturnTypeName != null)
				{
					// Set the return type name.
					if(entity.setPropertyValue("$ReturnTypeName", propReturnTypeName, template)== null)
					{
						return false; // Impossible to set the value.
					}
					propValue = CutReturnType(propValue);
				}
				// Cut off the parameter list.
				String parameters = GetParameters(propValue);
				if (parameters != null)
				{
					if(entity.setPropertyValue("$UmlTextParams", parameters, template) == null )
					{
						return false; // Impossible to set the value.
					}
					// Remove the parameter list from the inplace value.
					propValue = CutParameters(propValue);
				}
				if(!InplaceUtils.SetNameOrAlias(entity, propValue, template))
				{
					return false;
				}
			}
			else
			{
				// The parameters of the edited element must be set in the entity.				
				bool fltmChanged;
				bool changeReturn;

				// Create a test element (the visibility is assigned with the Test Element).
				SciDelegate testMember = CreateTestMember(project, propValue, entity, out fltmChanged, out changeReturn) as SciDelegate;
				if(testMember == null)
				{
					return false; // Could not validate that the inplace text generates a valid code element.
				}

				// The parameter list is written only when the typed text ended its name part with
				// ")"; otherwise the existing parameters are kept.
				if (fltmChanged && entity.setPropertyValue("$Params", testMember.ParameterList.Text, template)== null) // propValue = Declaration Text.
				{
					return false; // Impossible to set the value.
				}

				// Set the element name.
				if(entity.setPropertyValue("$name", testMember.Name, template) == null)
				{
					return false; // Impossible to set the value.
				}

				// TypeMaps map types to themselves now, so functions/properties/... are guaranteed to have a return type (unless not defined in the ISC file)
				
				if (changeReturn && entity.setPropertyValue("$ReturnTypeName", testMember.ReturnType.GetText(), template) == null)
				{
					return false; // Impossible to set the value.
				}

				// MODIFIERS is an empty table, so no modifier text is produced from it.
				if(!SciInplaceUtils.SetModifiers(MODIFIERS, testMember, entity, template)) // handle inplace 
				{
					return false;
				}
				if(!SciInplaceUtils.SetVisibility(testMember, entity, template))
				{
					return false;
				}
			}
			return true;			
		}

		/// <summary> Test if a set value operation can be performed on the specified
		/// element, specified entity and specified value.
		/// Modified to work when the inplace editor works in UML_TEXT mode and not when it is not.
		/// </summary>
		/// <return> True if the proposed set value action can be performed, false
		/// otherwise.</return>
		/// <param name="project"> The element project.</param>
		/// <param name="entity"> The element that is tested for set value operation.</param>
		/// <param name="propValue"> The value of the property that is tested for the
		/// set operation.</param>
		/// <param name="format"> The format of the property that is tested for the set
		/// operation.</param>
		protected bool CanSetValue(SciProject project, Entity entity, String propValue, ClassDgrMemberFormat format)
		{
			// This mirrors TrySetValue but uses canSetPropertyValue, so nothing on the entity is
			// changed.
			propValue = propValue.Trim();

			// Get the stereotype.
			String propStereotype = InplaceUtils.GetStereotype(propValue);
			if (propStereotype != null)
			{
				if(!entity.canSetPropertyValue("@stereotype", propStereotype))
				{
					return false; // Impossible to set the value.
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}
	
			// Get the visibility.
			String propVisibility = GetVisibility(propValue);
			if (propVisibility != null)
			{
				// Remove the visibility sign from the inplace value.
				propValue = CutVisibility(propValue);
			}

			// Cut off the return type, if the element is delphi member.
			if(ClassDgrMemberFormat.UML_TEXT == format)
			{
				String propReturnTypeName = GetReturnType(propValue);
				if (propReturnTypeName != null)
				{
					// Set the return type name.
					if(!entity.canSetPropertyValue("$ReturnTypeName", propReturnTypeName))
					{
						return false; // Impossible to set the value.
					}
					// Remove the return type from the inplace value.
					propValue = CutReturnType(propValue);
				}

				// Cut off the parameter list.
				String parameters = GetParameters(propValue);
				if (parameters != null)
				{
					if(!entity.canSetPropertyValue("$UmlTextParams", parameters))
					{
						return false; // Impossible to set the value.
					}
					// Remove the parameter list from the inplace value.
					propValue = CutParameters(propValue);
				}
				if(!InplaceUtils.CanSetNameOrAlias(entity, propValue, null))
				{
					return false; // The alias or name of the entity can not be set.
				}
			}
			else	// inplace edit new name not alias
			{
				// The parameters of the edited element must be set in the entity.
				bool fltmChanged;
				bool changeReturn;

				// Create a test element (the visibility is assigned with the Test Element).
				SciDelegate testMember = CreateTestMember(project, propValue, entity, out fltmChanged, out changeReturn) as SciDelegate;
				// at diagram level, inplace editing will be rejected without creating a popup window
				if(testMember == null)
				{
					return false; // Could not validate that the inplace text generates a valid code element.
				}

				if (fltmChanged && !entity.canSetPropertyValue("$Params", testMember.ParameterList.Text))
				{
					return false; // Impossible to set the value.
				}
				// Set the element name.
				if(!entity.canSetPropertyValue("$name", testMember.Name))
				{
					return false; // Impossible to set the value.
				}

				// TypeMaps map types to themselves now, so functions/properties/... are guaranteed to have a return type (unless not defined in the ISC file)

				if (changeReturn && !entity.canSetPropertyValue("$ReturnTypeName", testMember.ReturnType.ReferenceText))
				{
					return false; // Impossible to set the value.
				}
				if(!SciInplaceUtils.CanSetVisibility(testMember, entity, null))
				{
					return false;
				}
			}
			return true;
		}

		#endregion // Overrides
		//////////////////////////////////////////////////////////////////////////////////////

		#region protected and private methods
        
		/// <summary> Sets the element's src code according to the specified value.
		/// Modified to work with delphi properties - works like DelphiOperationInplacePropertyPerformer.
		/// </summary>
		/// <return> True if the set operation was successful, false otherwise.</return>
		/// <param name="project"> The source code project of the element.</param>
		/// <param name="entity"> The element that is modified.</param>
		/// <param name="propValue"> The value that is set.</param>
		/// <param name="format"> The inplace format of the element.</param>
		private bool SetValue(SciProject project, Entity entity, String propValue, ClassDgrMemberFormat format)
		{
			// This is the same parsing order as TrySetValue, applied directly to the entity with
			// no template.
			propValue = propValue.Trim();

			// Get the stereotype.
			String propStereotype = InplaceUtils.GetStereotype(propValue);
			if (propStereotype != null)
			{
				if(entity.setPropertyValue("@stereotype", propStereotype) == null)
				{
					return false; // Impossible to set the value.
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}

			// Get the visibility.
			String propVisibility = GetVisibility(propValue);

			if (propVisibility != null)
			{
				// Remove the visibility sign from the inplace value.
				propValue = CutVisibility(propValue);
			}

			// Cut off the return type, if the element is delphi member format.
			if(ClassDgrMemberFormat.UML_TEXT == format)
			{
				String propReturnTypeName = GetReturnType(propValue);
				if (propReturnTypeName != null)
				{
					// Set the return type name.
					if(entity.setPropertyValue("$ReturnTypeName", propReturnTypeName)== null)
					{
						return false; // Impossible to set the value.
					}
					// Remove the return type from the inplace value.
					propValue = CutReturnType(propValue);
				}

				// Cut off the parameter list.
				String parameters = GetParameters(propValue);
				if (parameters != null)
				{
					if(entity.setPropertyValue("$UmlTextParams", parameters) == null)
					{
						return false; // Impossible to set the value.
					}
					// Remove the parameter list from the inplace value.
					propValue = CutParameters(propValue);
				}
				if(!InplaceUtils.SetNameOrAlias(entity, propValue, null))
				{
					return false;
				}
			}
			else
			{
				// The parameters of the edited element must be set in the entity.				
				bool fltmChanged;
				bool changeReturn;

				// Create a test element (the visibility is assigned with the Test Element).
				SciDelegate testMember = CreateTestMember(project, propValue, entity, out fltmChanged, out changeReturn) as SciDelegate;
				// at diagram level, inplace editing will be rejected without creating a popup window
				if(testMember == null)
				{
					return false; // Could not validate that the inplace text generates a valid code element.
				}

				if (fltmChanged && entity.setPropertyValue("$Params", testMember.ParameterList.Text)== null) // propValue = Declaration Text.
				{
					return false; // Impossible to set the value.
				}

				// Set the element name.
				if(entity.setPropertyValue("$name", testMember.Name) == null)
				{
					return false; // Impossible to set the value.
				}

				// TypeMaps map types to themselves now, so functions/properties/... are guaranteed to have a return type (unless not defined in the ISC file)

				if (changeReturn && entity.setPropertyValue("$ReturnTypeName", testMember.ReturnType.ReferenceText) == null)
				{
					return false; // Impossible to set the value.
				}
				if(!SciInplaceUtils.SetVisibility(testMember, entity, null))
				{
					return false;
				}
			}
			return true;			
		}

		/// <summary>
		/// Rewrites the typed text into a full Delphi declaration, "name = procedure|function
		/// (params):type of object;", and compiles it as a type. For example,
		/// "Ev(s:string):integer" becomes "type Ev = function (s:string):integer of object;". The
		/// method returns null if the factory rejects the text.
		/// </summary>
		protected virtual SciElement CreateTestMember(SciProject project, String text, Entity func, out bool changeParams, out bool changeReturn)
		{
			text = text.Trim(); // remove spaces
			changeParams = true;
			changeReturn = false;

            bool isSubR = bool.TrueString == func.getPropertyValue("$issubroutine");

			// The colon is searched for only after the last ")", so colons inside parameters such
			// as "x:integer" are not taken as the return type.
			int indexOp = text.LastIndexOf(")");

			if (indexOp == -1)
			{
				indexOp = 0;
			}

			// Look for the return type after the parameter list.
			int returnTypeIndex = text.IndexOf(":", indexOp);
			string propReturnTypeName = null;
			if (returnTypeIndex > -1)
			{
				if(returnTypeIndex < text.Length-1)
				{
					propReturnTypeName = text.Substring(returnTypeIndex+1, text.Length-returnTypeIndex-1);
				} else	// it equals text.Length-1, the last char is the colon
				{
					// A trailing colon gives an empty return type, which still marks the return
					// type as changed.
					propReturnTypeName = string.Empty;
				}
			}
			if(propReturnTypeName != null)
			{
				changeReturn = true;
			}
		
			// Check whether the text holds a parameter list.
			String nameAndParams;
			// A colon at index 0 is treated as no return type here, so changeReturn is reset
			// below.
			if (returnTypeIndex > 0)
			{
				nameAndParams = text.Substring(0, returnTypeIndex).Trim();
                if (!nameAndParams.EndsWith(")"))
                {
                    changeParams = false;
                }
			}
			else
			{
				changeReturn = false;
					
				// No parameter list.
                if (!text.EndsWith(")"))
                {
                    changeParams = false;
                }
            }
			
			// Find the element name in text: the plain text that begins the text variable and finishes with a colon or a parenthesis.
			int colonIndex = text.IndexOf(":");	// e.g. x:integer
			int nameEnd = text.IndexOf("("); // e.g. x(integer)
			int minIndex;
			
			if (colonIndex == -1 && nameEnd == -1)
			{
				minIndex = text.Length;
			}
			else if (colonIndex == -1)
			{
				minIndex = nameEnd;				
			}
			else if (nameEnd == -1)
			{
				minIndex = colonIndex;				
			}
			else
			{
				minIndex = Math.Min(colonIndex, nameEnd);
			}
			String name = text.Substring(0, minIndex);
			String rt = text.Substring(minIndex);
			// With no usable return type the text becomes a procedure, and a trailing colon is
			// dropped so it is not left in the declaration.
			if (propReturnTypeName == null || propReturnTypeName.Trim().Length == 0)
			{
				if (rt.EndsWith(":"))
				{
					rt = rt.Substring(0, rt.Length - 1);
				}
				text = name + " = procedure " + rt + " of object;";
			}
			else
			{
				text = name + " = function " + rt + " of object;";
			}

			// Create a test element (the visibility is assigned with the Test Element).
			SciElement copiedElement = null;
			// could be not null member but invalid procedure or function
			SciGenericFactory scigf = project.GetGenericFactory();
			String scigfText = "type " + text;
			try
			{
				copiedElement = scigf.NewClass(scigfText);		
			}
			catch (SciGenericFactoryException)
			{
				// the text is not valid in either case !
			}
			return copiedElement;
		}
		
		#endregion // protected and private methods
	}
}
