/*
 * Handles bindings whose template end and instantiated end are both classes. Normally the binding
 * ID is stored on the instantiated class under clientDependency, and both the class and the
 * binding are kept from being created. If the class is already excluded from creation, it reuses
 * the template's entity instead.
 */
using Elrevia.Together.XMIExchange.elements;
using System;
using System.Collections;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Reflect the binding relationship towards the instantiatingClass (UML 1.1.x)
	public class InstantiationClassEliminator:XMIElementUpdaterBase
	{
		
		public InstantiationClassEliminator():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			if ("xmi:binding".Equals(element.getRegClass()))
			{
				XMIBinding bind = (XMIBinding) element;
				String instanciated = bind.getInstaniated();
				String template = bind.getTemplate();
				XMIElement inst = XMIImportUtils.getXMIElement(instanciated);
				XMIElement tplt = XMIImportUtils.getXMIElement(template);
				// If either end is unresolved or is not a class, the binding is left untouched.
				if (inst != null && tplt != null && "xmi:class".Equals(inst.getRegClass()) && "xmi:class".Equals(tplt.getRegClass()))
				{
					if (!XMIImportUtils.isExcludedFromCreation(inst))
					{
						System.Collections.Hashtable properties = new System.Collections.Hashtable();
						// clientDependency is the attribute name BindingCreator looks up on a
						// parent or client.
						properties["clientDependency"] = element.getXMIID();
						inst.setProperties(properties);
						XMIImportUtils.preventCreation(inst);
						XMIImportUtils.preventCreation(bind);
					}
					else
					{
						inst.setRwiElement(tplt.getRwiElement());
					}
				}
			}
		}
	}
}
