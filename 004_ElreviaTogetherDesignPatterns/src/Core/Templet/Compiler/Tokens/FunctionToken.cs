using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Model.Utils;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens
{
	/// <summary>
	/// Symbol for the methods of the templet.
	/// Warning ! Some methods are removed by the compiler, and a constant is returned instead !
	/// Methods are normally only on left values : Container, Client,Container role,Supplier methods.
	/// </summary>
	internal class FunctionToken : AbstractExpressionToken
	{
		// The name of the method
		private string m_sFunctionName;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objOwner"></param>
		/// <param name="sSource"></param>
		/// <param name="sFunctionName"></param>
		public FunctionToken(TempletExpression objOwner, 
			string sSource,string sFunctionName) : base(objOwner, sSource)
		{
			this.m_sFunctionName = sFunctionName;
		}

		/// <summary>
		/// Gets value type.
		/// </summary>
		/// <returns></returns>
		protected override TempletVariableType DoGetValueType()
		{
			TempletVariableType objResult = TempletVariableType.TVT_Unknown;

			// Names are matched exactly and case-sensitively; any name not listed here gives
			// TVT_Unknown, and DoGetValues then yields an empty array for it.
			if("Container".Equals(m_sFunctionName) ||
				"Container.Parent".Equals(m_sFunctionName) ||
				"Client".Equals(m_sFunctionName) ||
				"Supplier".Equals(m_sFunctionName)) 
				objResult = TempletVariableType.TVT_ModelElement;
		
			else if(StringUtil.parseSample("Container.Role(0)",m_sFunctionName)!=null)
				objResult = TempletVariableType.TVT_ModelElement;
			else if(StringUtil.parseSample("Get(0,1)",m_sFunctionName)!=null)
				objResult = TempletVariableType.TVT_ModelElement;

			else if(StringUtil.parseSample("Container.Parameter(0)",m_sFunctionName)!=null)			
				objResult = TempletVariableType.TVT_String;
			else if(StringUtil.parseSample("Element.ParameterList",m_sFunctionName)!=null)			
				objResult = TempletVariableType.TVT_String;
			
			return objResult;
		}

		/// <summary>
		/// Gets value.
		/// </summary>
		/// <returns></returns>
		protected override object DoGetValue()
		{
			// A single value is the first of the values, or null when there are none.
			object[] values = DoGetValues();

			if(values.Length==0) 
				return null;
			else 
				return values[0];
		}

		/// <summary>
		/// Gets values.
		/// </summary>
		/// <returns></returns>
		protected override object[] DoGetValues()
		{
			if("Container".Equals(m_sFunctionName))
				return new object[]{this.Context.ApplyFor};
			
			else if("Client".Equals(m_sFunctionName)) 
				return new object[]{this.Context.Client};
		
			else if("Supplier".Equals(m_sFunctionName)) 
				return new object[]{this.Context.Supplier};
		
			else if("Container.Parent".Equals(m_sFunctionName))
			{
				// When ApplyFor is not an Entity, "Container.Parent" gives an empty array.
				if(this.Context.ApplyFor is Entity)
				{
					Entity objParent = ((Entity)this.Context.ApplyFor).getParent();
					string sRegistrationClass = objParent.getPropertyValue("$registrationClass");

					// A parent that is a class diagram is skipped so that its own parent is
					// returned instead.
					if(SourceMetaclasses.IsAnyClassDiagram(sRegistrationClass))
						return new object[]{objParent.getParent()};
					else
						return new object[]{objParent};
				}
			}
			else if(StringUtil.parseSample("Container.Role(0)",m_sFunctionName)!=null)
			{
				// Get the result of "obj.Role(0)"
				string sParameter = StringUtil.parseSample("Container.Role(0)",m_sFunctionName)[0] as string;

				Entity objContainer = this.Context.ApplyFor as Entity;
				ArrayList objElements = new ArrayList();

				if(objContainer!=null)
				{
					// Parse all the children of the container and find all the links that are 
					// a role "sParameter" of the container
					EntityEnumeration children = objContainer.children();
					// Only direct children of the container are scanned, and links are kept in
					// child order.
					while(children.hasMoreElements())
					{
						Entity item = children.next();
					
						string sMetaClass = item.getPropertyValue("$registrationClass");

						// A child must be both a link metaclass and carry a matching supplier
						// role; the role match is exact and case-sensitive.
						if(CompilerTables.IsLinkMetaclass(sMetaClass) &&
							sParameter.Equals(item.getPropertyValue("@supplierRole")))
						{					
							// Get the supplier end points of this link
							Link objLink = (Link)item;
						
							// Here we assume that the link has been applied to the container as the source
							// meaning that we need the destination and not the source
							objElements.Add(objLink.Destination);
						}
					}
				}
				// Give back the result
				object[] returnElements = new object[objElements.Count]; 
				// The results are copied into a plain object array, which is empty when nothing
				// matched.
				for(int i=0; i < objElements.Count; i++)
				{
					returnElements[i]=objElements[i];
				}
				return returnElements;
			}
			else if(StringUtil.parseSample("Get(0,1)",m_sFunctionName)!=null)
			{
				ArrayList parameters = StringUtil.parseSample("Get(0,1)",m_sFunctionName);
				// The type argument is read here but not used in the lookup; only the ID selects
				// the element.
				string sID = parameters[0] as string;
				string sType = parameters[1] as string;
				
				// Get the result of "Type#Get(nameID)"
				Entity createdElement = this.Context.GetCreatedElement(sID);

				// An ID that is not known gives an empty array rather than a null entry.
				if(createdElement != null)
					return new object[]{createdElement};
				else
					return new object[0];
			}
			else if(StringUtil.parseSample("Container.Parameter(0)",m_sFunctionName)!=null)
			{
				// Get the result of "obj.Parameter(0)"
				string sParameter = StringUtil.parseSample(
					"Container.Parameter(0)",m_sFunctionName)[0] as string;

				Entity objContainer = this.Context.ApplyFor as Entity;
				ArrayList objValues = new ArrayList();

				if(objContainer!=null && sParameter!=null)
				{
					// PatternParameters is stored as "name=value;name=value".
					string sPatternParameters = objContainer.getPropertyValue("PatternParameters");					
					
					if(sPatternParameters!=null && sPatternParameters.Length>0)
					{
						// Splitting on both ';' and '=' gives alternating names and values, so
						// "a=1;b=2" becomes [a,1,b,2]; a name at even index i has its value at
						// i+1.
						string[] sParams = sPatternParameters.Split(new char[]{';','='});

						for(int i=0;i<sParams.Length;i+=2)
						{
							// A name that appears more than once returns every value in order, and
							// a trailing name with no value is skipped.
							if(sParameter.Equals(sParams[i]) &&
								i+1<sParams.Length)
							{
								objValues.Add(sParams[i+1]);
							}
						}
					}
				}
				
				object[] result = new object[objValues.Count];
				for(int i=0;i<objValues.Count;i++)
				{
					result[i] = objValues[i];
				}

				return result;
			}
			else if(StringUtil.parseSample("Element.ParameterList",m_sFunctionName)!=null)
			{
				// Get the result of "obj.ParameterList"
				string resultParameters = "";
				Entity objEntity = this.Context.CurrentEntity;

				if (objEntity != null)
				{
					// The list is built from $Params, reduced to parameter names according to the
					// entity's $language.
					resultParameters = objEntity.getPropertyValue("$Params");
					if(resultParameters != null)
					{
						resultParameters = ParametersUtil.ParametersNameList(resultParameters,
							objEntity.getPropertyValue("$language"));

					}
				}
				// With no current entity the empty string is still returned as one value; a null
				// from the property lookup or the helper gives an empty array instead.
				if (resultParameters != null)
				{
					return new object[]{resultParameters};
				}
			}
			return new object[0];
		}

		/// <summary>
		/// Sets value.
		/// </summary>
		/// <param name="objValue"></param>
		protected override void DoSetValue(object objValue)
		{
			// Not supported		
		}

		/// <summary>
		/// Can set value.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		protected override bool DoCanSetValue(object objValue)
		{
			//	Not supported
			return false;
		}

		/// <summary>
		/// Is read only ?
		/// </summary>
		/// <returns></returns>
		protected override bool DoIsReadOnly()
		{
			return true;
		}
	}
}
