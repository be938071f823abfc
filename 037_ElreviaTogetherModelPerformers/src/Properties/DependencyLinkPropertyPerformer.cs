/*
 * Serves properties of dependency links, treating automatically detected links apart from ordinary
 * ones. Automatic links are read-only: their language comes from the parent, their name from the
 * destination, and client and supplier from the names of the code elements at each end. Ordinary
 * links defer every read and write to the link performer base. Properties answers the whole
 * five-name set, or one listed name, itself and hands other names to the base.
 */
using System;
using System.Collections;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	public class DependencyLinkPropertyPerformer : DMLinkPropertyPerformer
	{	
		/// <summary>
		/// The five names this performer answers itself; Properties checks membership here before
		/// falling back to the base.
		/// </summary>
		private static IList ourPropertyNames;

		static DependencyLinkPropertyPerformer()
		{
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add(SciProperties.PROP_LANGUAGE);
			ourPropertyNames.Add(SciProperties.PROP_NAME);
			ourPropertyNames.Add(SciProperties.PROP_DEPENDENCY_CLIENT);
			ourPropertyNames.Add(SciProperties.PROP_DEPENDENCY_SUPPLIER);
			ourPropertyNames.Add(SciProperties.PROP_STEREOTYPE);
		}

		protected override string GetValue(Element element, String propName)
		{
			String res = "";
            
            
            // For an automatic link, any name outside the four cases below, including the
            // stereotype, is answered with an empty string, and a missing destination or code
            // element also leaves it empty.
            if (SciUtils.IsAutoDependencyLink(element) == true)
            {
                SciElement sciElm = null;
                try
                {
                    switch (propName)
                    {
                        case SciProperties.PROP_LANGUAGE:
                            res = element.getParent().getPropertyValue(SciProperties.PROP_LANGUAGE);
                            break;
                        case SciProperties.PROP_NAME:
                            //for forward declared classes $name there is no value, return destination name
                            Entity dest = ((Entity)((Link)element).Destination as Entity);
                            if (null == dest)
                                break;
                            res = dest.getPropertyValue(SciProperties.PROP_NAME);
                            break;
                        case SciProperties.PROP_DEPENDENCY_CLIENT:
                            sciElm = SciHelperAccess.SciHelper.FindSciElement(((Link)element).Source);
                            if (sciElm == null)
                                break;
                            res = sciElm.Name;
                            break;
                        case SciProperties.PROP_DEPENDENCY_SUPPLIER:
                            sciElm = SciHelperAccess.SciHelper.FindSciElement(((Link)element).Destination);
                            if (sciElm == null)
                                break;
                            res = sciElm.Name;
                            break;
                    }
                }
                catch(Exception ex)
                {
                    GlobalLog.Instance.TraceException("ModelPerformers",this,ex);
                }
            }
            else
            {
                res = base.GetValue(element,propName);
            }

			return res;
		}
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
            // Automatic links refuse every change; only ordinary links reach the base check.
            if (SciUtils.IsAutoDependencyLink(element) == true)
			{
				return false;
			}
			return base.CanSetValue(element,propName,propValue,template);
		}

		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			Property prop = null;

			// An automatic link gets null back and nothing is written.
			if (SciUtils.IsAutoDependencyLink(element) == false)
			{
				prop = base.SetValue(element,propName,propValue,template);
			}
			return prop;
		}

		protected override PropertyEnumeration Properties(Element element, String propertyName)
		{
			IList res = new ArrayList();
			// For a null or empty request every listed name is read and added when its value is
			// non-null; a single listed name is added even when its value is null.
			if (propertyName == null || String.Empty.Equals(propertyName))
			{
				IEnumerator en = propertyNames();
				while (en.MoveNext())
				{
					string propName = (string)en.Current;
					string value = GetValue(element, propName);

					if (value != null) 
                    {
						res.Add(new PropertyAdapter(propName, value, element));
                    }
				}
			}
			else if (ourPropertyNames.Contains(propertyName))
			{
				res.Add(new PropertyAdapter(propertyName, GetValue(element, propertyName), element));
			}
			else
				return base.Properties(element, propertyName);

			return EnumerationConverter.CreatePropertyEnumeration((System.Collections.ArrayList) res);
		}
		
		/// <summary>
		/// Enumerates the same static list used for the membership check, so both paths cover the
		/// same five names.
		/// </summary>
		protected IEnumerator propertyNames()
		{
			return ourPropertyNames.GetEnumerator();
		}
	}
}
