/*
 * Supplies diagram properties where the displayed name comes from the diagram's owner rather than
 * from the diagram itself, and keeps that name read-only. Properties lists this derived name
 * first, then the design-storage properties from the base utilities with any name entry filtered
 * out, so the derived name stands alone.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class DefaultDiagramClassPropertyPerformer : DMDiagramPropertyPerformer
	{
		protected override string GetValue(Element element, String propName)
		{
			String result = "";
			
			switch (propName)
			{
				// The name is borrowed: a project owner gives the default displayable diagram
				// name, any other owner gives its own name, and a diagram with no parent falls
				// back to the name part of its unique name.
				case "$name":
					Entity owner = element.getParent();
					if (owner != null)
					{
						if ("Project".Equals(owner.getPropertyValue("$metaclass")))
						{
							// project doesn't have $name property
							result = DiagramName.DEFAULT_DISPLAYABLE;
						}
						else
						{	
							result = owner.getPropertyValue(propName);
						}
					}
					else
                    {
						result = element.getUniqueName().getName(); 
                    }
					break;
				
				default:
					result = base.GetValue(element,propName);
					break;
			}

			return result;
		}
		
		/// <summary>
		/// The name is read from the owner, so a write of it would only rename the file.
		/// </summary>
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			return !"$name".Equals(propName) && base.CanSetValue(element, propName, propValue, template);
		}

		protected override PropertyEnumeration Properties(Element element, String propertyName)
		{
			IList res = new ArrayList();
			// A null request means all properties; the name entry is added only when its derived
			// value is non-null.
			if (propertyName == null || "$name".Equals(propertyName))
			{
				string value = this.GetValue(element, "$name");
				if (value != null) 
                {
					res.Add(new PropertyAdapter("$name", value, element));
                }
			}

			IDSElement dsOwner = DMPerformerUtil.FindDSElement(element);
			PropertyEnumeration dsEnum = DSUtils.GenerateDSProperties(propertyName, element, dsOwner);
			while (dsEnum.hasMoreElements())
			{
				Property p = dsEnum.next();
				// Skipped because the derived name was already added above, so it never appears
				// twice.
				if (p.getName() != "$name")
				{
					res.Add(p);
				}
			}

			return EnumerationConverter.CreatePropertyEnumeration((System.Collections.ArrayList) res);
		}
	}
}
