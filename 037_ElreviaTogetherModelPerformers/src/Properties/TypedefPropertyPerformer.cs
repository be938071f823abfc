/*
 * Reads and writes properties of a typedef code element, which SciUtils.FindCodeElement locates
 * for the given model element. The type-related names are served from the typedef's OriginalType,
 * and every other name is passed to the base performer. CanSetValue either returns true or throws
 * a VetoException. SetValue clears the type properties cache after a type change and reports its
 * outcome as a PropertyAdapter. Exceptions other than VetoException are logged and swallowed, so a
 * failed read or write yields null.
 */
using System;
using System.Collections;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties
{
    /// <summary>
    /// Performs getting and setting "$typeName", "$shortType" and "$TypeRefElement" properties.
    /// </summary>
    public class TypedefPropertyPerformer : SciPropertyPerformer
    {
        #region Fields

        /// <summary>
        /// Static list shared by all instances, filled once by the static constructor;
        /// PropertyNames copies it into a new list on each call.
        /// </summary>
        private static ArrayList ourPropertySet;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TypedefPropertyPerformer()
            : base()
		{}

        static TypedefPropertyPerformer()
        {
		    ourPropertySet = new ArrayList();

		    ourPropertySet.Add("@docComment");
		    ourPropertySet.Add("$name");
		    ourPropertySet.Add("$typeName");
		    ourPropertySet.Add("$shortType");
		    ourPropertySet.Add("$TypeRefElement");
		    ourPropertySet.Add("$file");
		    ourPropertySet.Add("$Namespace");
		    ourPropertySet.Add("@stereotype");
		    ourPropertySet.Add("@Version");
		    ourPropertySet.Add("@author");
		    ourPropertySet.Add("@Since");
		    ourPropertySet.Add("@persistent");
		    ourPropertySet.Add("$Package");
		    ourPropertySet.Add("$ReadOnly");
		    ourPropertySet.Add("$language");

            ourPropertySet.Add("Alias");
		}

		#endregion Constructors
		
        #region Public methods

        protected override ICollection PropertyNames(Element element)
		{
			ArrayList result = new ArrayList();
			
			// Fixed names come first, followed by the element's tag names; duplicates between the
			// two are kept.
			result.AddRange(ourPropertySet);
			result.AddRange( this.getTagPropertyNames(element) );			

			return result;
		}

		protected override string GetValue(Element element, string propName)
		{
			String result = null;
			
			// The as-cast yields null for a non-typedef element; a typed-name branch then throws
			// inside the try, so the error is logged and null is returned.
			SciTypeDef typedef = SciUtils.FindCodeElement(element) as SciTypeDef;
			
			try
			{
				if ("$Namespace" == propName)
				{
					// A typedef whose containing scope is not a namespace declaration leaves
					// nsDeclaration null, which ends in the logged-exception path.
					SciNamespaceDeclaration nsDeclaration = typedef.ContainingScope as SciNamespaceDeclaration;
				
					result = nsDeclaration.Namespace.QualifiedName;
				}
				else if ("$typeName" == propName)
				{
					SciElement referencedElement = typedef.OriginalType.ReferencedElement;

					// An unresolved type has no referenced element, so "$typeName" stays null;
					// "$shortType" below still returns the type text as written.
					if (null != referencedElement)
						result = referencedElement.QualifiedName;
				}
				else if ("$shortType" == propName)
				{
					result = typedef.OriginalType.GetText();	
				}
				else if ("$TypeRefElement" == propName)
				{
					result = SciUtils.GetTypeReferencedElement(typedef.OriginalType);
				}
				else
				{
					result = base.GetValue(element, propName);
				}
			}
			catch (Exception ex)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
			}
	
			return result;
		}

		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
			bool result = false;
			
			SciTypeDef typedef = SciUtils.FindCodeElement(element) as SciTypeDef;
			
			try
			{
		        if ( "$typeName" == propName || "$shortType" == propName )
		        {
		            // "$typeName" and "$shortType" share one check, because both are written
		            // through the same SetType call in SetValue.
		            result = typedef.OriginalType.CanSetText(propValue);
		        }
		        else if ( "$TypeRefElement" == propName )
		        {
			        result = SciUtils.CanSetTypeReferencedElement(typedef.OriginalType, propValue);
		        }
		        else
		        {
			        result = base.CanSetValue(element, propName, propValue, template);
		        }
			}
			catch (VetoException ve)
			{
				throw ve;
			}
			catch (Exception ex)
			{
				result = false;			
				GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
			}
			
			// Any false result, including one caused by a logged exception, becomes a
			// VetoException, so callers never see false returned.
			if (!result)
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			
			return result;
		}

		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			bool result = false;
						
			// Trimmed copy of the value, used for the reference and base branches and in the
			// returned adapter; a null value stays null.
			string propResult = null == propValue ? null : propValue.Trim();
			
			SciTypeDef typedef = SciUtils.FindCodeElement(element) as SciTypeDef;

			try
			{
				if ( "$typeName" == propName || "$shortType" == propName )
				{
					SciUtils.SetType(typedef, propValue, typedef.OriginalType);

					result = true;
					
					//clear properties cache 
					ClearTypePropertiesCache(element);
				}
				else if ( "$TypeRefElement" == propName )
				{
					// The cache is cleared whether or not the reference could be set.
					result = SciUtils.SetTypeReferencedElement(typedef.OriginalType, propResult);

					//clear properties cache 
					ClearTypePropertiesCache(element);
				}
				else
				{
					Property property = base.SetValue(element, propName, propResult, template);

					if (null != property)
					{
						// The adapter reports the value the base performer actually stored, not
						// the value that was requested.
						propResult = property.getValue();

						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			catch (VetoException ve)
			{
				throw ve;
			}
			catch (Exception ex)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
			}
							
			// Null means the write failed or threw; otherwise the adapter carries the property
			// name, the resulting value and the element.
			return (false == result ? null : new PropertyAdapter(propName, propResult, element));
		}

		#endregion Public methods	
    }
}
