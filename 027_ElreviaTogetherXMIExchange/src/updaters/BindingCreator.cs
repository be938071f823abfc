/*
 * Turns template bindings read from XMI into model links and generic-parameter text, and leaves
 * the text format to subclasses through getGenericParamsString. A binding element yields a
 * dependency link from the instantiated element to the template. A generalization or association
 * instead takes the parameter text of a binding that its parent or client names in its
 * clientDependency attribute. Any other element kind is only logged.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
using Diagnostic=Elrevia.Together.XMIExchange.util.Diagnostic;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using TemplateHelper=Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
namespace Elrevia.Together.XMIExchange.updaters
{
	
	/// <summary>
	/// Subclasses supply only the language-specific rendering of the binding arguments; the
	/// dispatch in update is shared.
	/// </summary>
	public abstract class BindingCreator:XMIElementUpdaterBase
	{
		
		/// <summary>
		/// Reports the priority string "2", while the constructor, parameter and message updaters
		/// report "1" or a value beginning with "1.".
		/// </summary>
		public override System.String getPriority()
		{
			return "2";
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			if ("xmi:binding".Equals(element.getRegClass()))
			{
				XMIBinding binding = (XMIBinding) element;
				Entity boundTemplate = XMIImportUtils.getRwiElement(binding.getTemplate());
				Entity boundInstanciated = XMIImportUtils.getRwiElement(binding.getInstaniated());
				Entity templateLink = TemplateHelper.CreateTemplateForLink(boundInstanciated, boundTemplate);
				// The link is built only when the template helper returned one and the binding
				// does not point at itself, so a self-binding creates nothing.
				if (templateLink != null && boundTemplate != boundInstanciated)
				{
					// The table is new and holds a single entry, so Add cannot meet a duplicate
					// key; the table becomes the link's template properties.
					System.Collections.Hashtable propSet = new System.Collections.Hashtable();
					propSet.Add(XMIPropertySet.GENERIC_PARAMETERS_TEXT, getGenericParamsString(binding));
					templateLink.setObjectPropertyValue(XMIPropertySet.TEMPLATE_PROPERTIES, propSet);
					// The binding element is registered only after the link was created as a child
					// of the instantiated entity; a failed creation leaves it unregistered.
					if (XMIImportUtils.createChildThrow("Dependency Link", templateLink, boundInstanciated) != null)
					{
						XMIImportUtils.addRwiElement(element);
						Diagnostic.print("Dependency Linkfrom " + boundInstanciated.getUniqueName().getUin() + "to " + boundTemplate.getUniqueName().getUin() + "created successfully");
					}
				}
			}
			else if ("xmi:generalization".Equals(element.getRegClass()))
			{
				XMIGeneralization generalization = (XMIGeneralization) element;
				String idref = generalization.getParentID();
				XMIElement parentElement = XMIImportUtils.getXMIElement(idref);
				if (parentElement != null)
				{
					// The parent's clientDependency value is treated as the XMI ID of one element,
					// and only a binding there supplies parameter text.
					String childStr = ((XMIAbstractElement) parentElement).getAttributeValue("clientDependency");
					if (childStr != null)
					{
						XMIElement binding = XMIImportUtils.getXMIElement(childStr);
						if (binding != null && "xmi:binding".Equals(binding.getRegClass()))
						{
							XMIImportUtils.setPropertyLog(generalization.getRwiElement(), XMIPropertySet.GENERIC_PARAMETERS_TEXT, getGenericParamsString((XMIBinding) binding));
						}
					}
				}
				else
				{
					Diagnostic.print("Error in binding creation : child of generalization not found : " + generalization.getXMIID());
				}
			}
			else if ("xmi:association".Equals(element.getRegClass()))
			{
				XMIAssociation association = (XMIAssociation) element;
				String clientid = association.getAttributeValue("client");
				XMIElement clientel = XMIImportUtils.getXMIElement(clientid);
				if (clientel != null)
				{
					// This is the same lookup as for generalizations, but it starts from the
					// association's client attribute instead of the generalization's parent.
					String depval = ((XMIAbstractElement) clientel).getAttributeValue("clientDependency");
					if (depval != null)
					{
						XMIElement bindingel = XMIImportUtils.getXMIElement(depval);
						if (bindingel != null && "xmi:binding".Equals(bindingel.getRegClass()))
						{
							XMIImportUtils.setPropertyLog(association.getRwiElement(), XMIPropertySet.GENERIC_PARAMETERS_TEXT, getGenericParamsString((XMIBinding) bindingel));
						}
					}
				}
				else
				{
					Diagnostic.print("Error in binding creation : child of association not found : " + association.getXMIID());
				}
			}
			else
			{
				Diagnostic.print("Unexpected xmiregclass, expected : xmi:binding, was : " + element.getRegClass());
			}
		}
		
		/// <summary>
		/// Builds the text stored under GENERIC_PARAMETERS_TEXT from the binding's argument list.
		/// </summary>
		protected internal abstract System.String getGenericParamsString(XMIBinding element);
		protected BindingCreator():base()
		{
		}
	}
}
