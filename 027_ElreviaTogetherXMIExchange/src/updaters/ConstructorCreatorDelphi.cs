/*
 * Creates a Delphi constructor entity under the parent's model entity. On success the operation is
 * registered, then its entity properties are set, then its Delphi parameters.
 */
using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIOperation=Elrevia.Together.XMIExchange.elements.XMIOperation;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Creates Item Constructor.
	public class ConstructorCreatorDelphi:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1";
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			// The parent must be non-null. A null result skips registration and all property
			// setting.
			if (((XMIOperation) element).createRwiElementDelphi(parent.getRwiElement()) != null)
			{
				XMIImportUtils.addRwiElement(element);
				
				element.setEntityProperties();
				((XMIOperation) element).setParametersDelphi();
			}
		}
	}
}
