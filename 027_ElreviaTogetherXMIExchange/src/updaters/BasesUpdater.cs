/*
 * Links an imported classifier role to its base element. The role's stored base ID is resolved to
 * a model entity through XMIImportUtils, and that entity is handed back to the role.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Assigns the reference to a base class to the classifier roles.
	public class BasesUpdater:XMIElementUpdaterBase
	{
		public BasesUpdater():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIClassifierRole role = (XMIClassifierRole) element;
			String basestr = role.getBaseID();
			// A role without a base ID keeps whatever base it already had.
			if (basestr != null)
			{
				Elrevia.Together.OpenAPI3.Model.Elements.Entity type = XMIImportUtils.getRwiElement(basestr);
				role.setBase(type);
			}
		}
	}
}
