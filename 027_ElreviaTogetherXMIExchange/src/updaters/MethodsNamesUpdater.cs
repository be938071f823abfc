/*
 * Copies each imported operation's name onto its model entity, skipping operations without a live
 * entity.
 */
using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIOperation=Elrevia.Together.XMIExchange.elements.XMIOperation;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
using InterchangeUtils=Elrevia.Together.XMIExchange.util.InterchangeUtils;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Updates the names of the imported operations.
	public class MethodsNamesUpdater:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1.1.1";
		}
		public MethodsNamesUpdater():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiElement = element.getRwiElement();
			// Entities that were never created, or were deleted, are left alone.
			if (rwiElement == null || rwiElement.isDeleted())
			{
				return ;
			}
			System.String operationName = ((XMIOperation) element).getOperationName();
			// A name beginning with "~" is not written when InterchangeUtils.isCPP() is true. For
			// example, "~Node" is skipped for C++ but set otherwise, while "Node" is set in both
			// cases.
			if (!operationName.StartsWith("~") || !InterchangeUtils.isCPP())
			{
				((XMIOperation) element).setPropertyThrow(XMIPropertySet.NAME, operationName);
			}
		}
	}
}
