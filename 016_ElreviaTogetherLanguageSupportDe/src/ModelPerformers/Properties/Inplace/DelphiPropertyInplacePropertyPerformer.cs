/*
 * Turns a Delphi property member into the one-line text shown on a class diagram and parses edited
 * text back into the model. GetValue builds the text from stereotype, visibility, name, bracketed
 * index parameters and a colon-prefixed type, with the diagram's detail level and member format
 * deciding which parts appear. CanSetValue and SetValue both call TrySetValue, which first peels
 * off stereotype and visibility and then takes one of two paths. In UML format the type,
 * parameters and name are cut out one by one. Otherwise the text is rewritten as a Delphi property
 * declaration, parsed in the context of the containing class, and its parts are copied back to the
 * entity.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.SCI;
using Elrevia.Together.DiagramClass;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace
{
	///<summary>Class implements the inplace property capabilities for PROPERTY</summary>
	internal class DelphiPropertyInplacePropertyPerformer :
		BasicInplacePropertyPerformer
	{
		/// <summary>
		/// see association of SciProperty and modifier keyword
		/// </summary>
		protected Hashtable MODIFIERS = new Hashtable();

		/// <summary>Constructor</summary>
		public DelphiPropertyInplacePropertyPerformer ()
		{
			// The table holds this single entry and is the only modifier table TrySetValue passes
			// to SciInplaceUtils.SetModifiers.
			MODIFIERS[SciProperty.IS_DEFAULT ] = "$default";
		}

		/// <summary>
		/// Returns inplace string of property
		/// </summary>
		protected override String GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, String propName)
		{
			Entity func = ModelSearchHelper.GetEntity(element);
			ClassDgrMemberFormat format = GetMemberFormat(element);
			DiagramDetail detail = GetDetailLevel(element);

			StringBuilder builder = new StringBuilder();

			// The alias wins over the model name; an alias that is null or empty falls back to
			// $name.
			string name = func.getPropertyValue("Alias");
			if ( name == null || name.Length == 0 )
				name = func.getPropertyValue( "$name" );
			builder.Append( name );

			String str = null;
			// Index parameters appear only at full detail. They are read from $UmlTextParams in
			// UML format and from $Params otherwise, and they are bracketed only when they hold
			// non-blank text.
			if ( detail == DiagramDetail.ALL )
			{
				if ( ClassDgrMemberFormat.UML == format )
					str = func.getPropertyValue("$UmlTextParams");
				else
					str = func.getPropertyValue("$Params");
				
				if(str != null && str.Trim().Length > 0)
				{
					builder.Append("[");
					builder.Append(str);
					builder.Append("]");
				}
			}

			// The colon and type follow at medium and full detail, and only when the resolved type
			// is not blank.
			if(detail == DiagramDetail.MEDIUM || detail == DiagramDetail.ALL)
			{
				str = SciInplaceUtils.ResolveRetType(func);
				if(str != null && str.Trim().Length > 0)
				{
					builder.Append(":");
					builder.Append(str);
				}
			}

			if( detail != DiagramDetail.SMALL)
			{
				// The visibility sign is added at every level except SMALL.
				builder.Insert(0, (GetVisibilitySign(func.getPropertyValue( "@visibility" ))));
			}

			String stereotype = func.getPropertyValue( "@stereotype" );
			if(stereotype != null && stereotype.Trim().Length > 0)
			{
				// Both prefixes are inserted at position 0, so the stereotype, inserted last, ends
				// up before the visibility sign. At full detail, with name Items, parameters
				// Index: Integer and type string, the text reads stereotype, visibility sign, then
				// Items[Index: Integer]:string.
				builder.Insert(0, InplaceUtils.CreateStereotype(stereotype));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Returns if value in text can be set for property
		/// </summary>
		protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, String propName, String propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element aTemplate)
		{
			Entity func = ModelSearchHelper.GetEntity(element);
			// If the member copy is not a SciCompoundMember, the text is reported as unsettable.
			SciCompoundMember prop = SciInplaceUtils.CreateMemberCopy(func) as SciCompoundMember;
			if(prop == null)
				return false;

			ClassDgrMemberFormat format = GetMemberFormat(element);
			// The parse is tried against a fresh entity template holding the member copy, whereas
			// SetValue passes a null template to TrySetValue.
			Element template = ModelAccess.getInstance().createEntityTemplate();
			template.setObjectPropertyValue("SciElement", prop);

			return TrySetValue(func, propValue, prop, template, format);
		}

		/// <summary>
		/// Sets text to property
		/// </summary>
		protected override  Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, String propName, String propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
		{				
			Elrevia.Together.OpenAPI3.Model.Elements.Property prop = null;
			Entity func = ModelSearchHelper.GetEntity(element);
			ClassDgrMemberFormat format = GetMemberFormat(element);
			SciCompoundMember member = SciInplaceUtils.CreateMemberCopy(func) as SciCompoundMember;
			// A PropertyAdapter is returned only when parsing and every write succeed; otherwise
			// the result is null.
			if(member != null && TrySetValue(func, propValue, member, null, format))
			{
				prop = new PropertyAdapter( propName, propValue, element );
			}

			return prop;
		}

		/// <summary>
		/// Tries to set text for property
		/// </summary>
		protected virtual bool TrySetValue(Entity entity, string propValue, SciCompoundMember propCopy, Element template, ClassDgrMemberFormat format)
		{
			// Stereotype and then visibility are taken off the text, and each is stored on the
			// entity before being cut, so later steps see only the remaining text. Any write that
			// returns null stops with false, and writes already made are left in place.
			propValue = propValue.Trim();

			string str = InplaceUtils.GetStereotype(propValue);
			if(str != null)
			{
				if(entity.setPropertyValue( "@stereotype", str, template) == null)
				{
					return false;
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}

			str = InplaceUtils.GetVisibility(propValue);
			if(str != null)
			{
				if(entity.setPropertyValue( "@visibility", str, template) == null)
				{
					return false;
				}
				propValue = InplaceUtils.CutVisibility(propValue);
			}

			// In UML format the type is handled before the parameters, and whatever is left after
			// both cuts becomes the name or alias.
			if( ClassDgrMemberFormat.UML == format )
			{
				string type = GetType(propValue);
				if(type != null)
				{
					if(entity.setPropertyValue("$typeName", type, template) == null)
					{
						return false;
					}
					propValue = CutType(propValue);					
				}

				str = GetParameters(propValue);
				if(str != null)
				{
					if(entity.setPropertyValue("$UmlTextParams", str, template) == null)
					{
						return false;
					}
					propValue = CutParameters(propValue);
				}

				if ( !InplaceUtils.SetNameOrAlias( entity, propValue, template ) )
					return false;
			}
			else
			{
				bool changeParams, changeReturn;
				
				SciClass scope = null;
				// The non-UML parse needs the class behind the copy's containing class part;
				// without one the text is rejected.
				SciClassPart part = propCopy.ContainingScope as SciClassPart;
				if(part != null)
				{
					scope = part.CorrespondingClass;
				}

				if(scope == null)
					return false;

				// The name is always written. The type and the parameter list are written only
				// when CreateTestMember reports that the text spelled them out, and the parameters
				// only for a SciFunction.
				SciCompoundMember test = CreateTestMember(scope, propValue, entity, out changeParams, out changeReturn) as SciCompoundMember;
				if(test == null)
					return false;

				if(entity.setPropertyValue("$name", test.Name, template) == null)
				{
					return false;
				}

				if ( changeReturn && entity.setPropertyValue( "$typeName", test.Type.GetText(), template ) == null)
				{
					return false;
				}

				if ( changeParams && test is SciFunction && entity.setPropertyValue( "$Params",
					((SciFunction) test).ParameterList.Text, template ) == null )
				{
					return false;
				}

				if ( !SciInplaceUtils.SetModifiers(MODIFIERS, test, entity, template ) )
				{
					return false;
				}

				if ( !SciInplaceUtils.SetVisibility( test, entity, template ) )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Creates test member from text
		/// </summary>
		protected virtual SciElement CreateTestMember(SciClass scope, String text, Entity func, out bool changeParams, out bool changeReturn)
		{
			// A missing bracket counts as position 0. changeParams starts true and is cleared when
			// the text before the colon does not end with ]. If no colon follows the last ], it is
			// cleared when the whole text does not end with ].
			text = text.Trim();

			changeParams = true;
			int paramsl = text.LastIndexOf("]");
			if(paramsl == -1)
			{
				paramsl = 0;
			}
			
			int paramsf = text.IndexOf("[");
			if(paramsf == -1)
			{
				paramsf = 0;
			}

			// For Items[Index: Integer]: string, paramsl is 20 and paramsf is 5. The colon search
			// from 20 finds 21, so changeReturn is true, and the head Items[Index: Integer] keeps
			// changeParams true. For Count: Integer the head Count clears changeParams. A colon at
			// position 0 also counts as no type.
			int typef = text.IndexOf(":", paramsl);
			changeReturn = typef > 0;
			if(typef > 0)
			{
				String type = text.Substring(0, typef).Trim();
				if(!type.EndsWith("]"))
				{
					changeParams = false;
				}
			}
			else
			{
				changeReturn = false;	//dont change return
				if(!text.EndsWith("]"))
				{
					changeParams = false;	//dont change params
				}
			}
			
			String parameters = null;
			if ( paramsl > paramsf )
			{
				parameters = text.Substring(paramsf + 1, paramsl - paramsf - 1);
				// Empty brackets are removed, so Items[]: string becomes Items: string while
				// changeParams stays true.
				if(parameters.Trim().Length == 0)
				{
					String first = text.Substring(0, paramsf);
					String second = (paramsl < (text.Length - 1)) ? text.Substring(paramsl + 1) : ""; 
					text = first + second;
				}
			}
			
			text += ";";
			// The name ends at the first [ or :, whichever comes first, and starts at the last
			// space before that point, so any leading words stay in front of the inserted property
			// keyword. For example, Items[Index: Integer]: string; becomes " property Items[Index:
			// Integer]: string;".
			int typeFirst = text.IndexOf( ":" );
			int paramsFirst = text.IndexOf( "[" );
			int end;
			if ( (typeFirst == -1) && (paramsFirst == -1) )
				end = text.Length;
			else if (typeFirst == -1)
				end = paramsFirst;
			else if (paramsFirst == -1)
				end = typeFirst;
			else end = Math.Min(typeFirst, paramsFirst);

			int nameStarts = text.Substring(0, end).LastIndexOf(" ");
			if(nameStarts == -1)
			{
				nameStarts = 0;
			}
			
			String wasBefore = text.Substring(0, nameStarts);
			String startingWithName = text.Substring(nameStarts);
			text = wasBefore + " property " + startingWithName;
			
			SciElement test = null;

			SciGenericFactory factory = scope.Project.GetGenericFactory();
			// A SciGenericFactoryException is caught and null is returned, which TrySetValue
			// treats as rejected text.
			try
			{
				test = factory.NewMember( text, scope );
			}
			catch (SciGenericFactoryException)
			{
			}
			return test;
		}

		/// <summary>
		/// Gets UML parameters of operation from text
		/// </summary>
		protected override String GetParameters(String str)
		{
			return GetIndexerParameters(str);
		}

		/// <summary>
		/// Cuts UML parameters of operation from text
		/// </summary>
		protected override String CutParameters(String str)
		{
			return CutIndexerParameters(str);
		}

		/// <summary>
		/// Gets indexer parameters of operation from text
		/// </summary>
		protected String GetIndexerParameters(String str)
		{
			String indexerParams = null;
			// Only a [ after position 0 with a later last ] counts. The text between the first [
			// and the last ] is returned, so Items[I: Integer] yields I: Integer; anything else
			// yields null.
			int start = str.IndexOf("[");
			if(start > 0)
			{
				int end = str.LastIndexOf("]");
				if(end > start)
				{
					indexerParams = str.Substring(start + 1, end - start - 1);
				}
			}
			return indexerParams;
		}

		/// <summary>
		/// Cuts indexer parameters of operation from text
		/// </summary>
		protected String CutIndexerParameters(String str)
		{
			String rest = str;
			// Under the same condition everything from the first [ on is dropped, so Items[I:
			// Integer] becomes Items; otherwise the text comes back unchanged.
			int start = str.IndexOf("[");
			if(start > 0)
			{
				int end = str.LastIndexOf("]");
				if(end > start)
				{
					rest = str.Substring(0, start);
				}
			}
			return rest;
		}
	}

}
