/*
 * Maps an XMI attribute's changeability value onto the model: "frozen" sets READONLY and "const"
 * sets CONST. Other values, non-attribute elements and null are left alone.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Assigns the attribute CONST or READONLY to attribute
	public class ConstModifierUpdater:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1.4";
		}
		public ConstModifierUpdater():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			if (element != null && "xmi:attribute".Equals(element.getRegClass()))
			{
				XMIAttribute attribute = (XMIAttribute) element;
				System.String changeability = attribute.getAttributeValue("changeability");
				// The comparison is exact and case-sensitive, so "Frozen" matches neither branch.
				if (changeability != null && "frozen".Equals(changeability))
				{
					attribute.setPropertyThrow(XMIPropertySet.READONLY, BooleanUtil.toPropertyValue(true));
					// Returning here means an attribute never gets both flags.
					return ;
				}
				if (changeability != null && "const".Equals(changeability))
				{
					attribute.setPropertyThrow(XMIPropertySet.CONST, BooleanUtil.toPropertyValue(true));
				}
			}
		}
	}
}
