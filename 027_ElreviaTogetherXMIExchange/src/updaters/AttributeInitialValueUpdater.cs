/*
 * Copies an attribute's "body" value into the model's INITIAL_VALUE property. When the attribute's
 * type resolves to "<undefined>", it also sets TYPE to an empty string, so an untyped constant
 * gets no type. Its priority string is "1.4.2", while AttributeTypeUpdater uses "1.4.1".
 */
namespace Elrevia.Together.XMIExchange.updaters
{
	using System;
	/// <summary>Sets the initialValue attribute of Attribute artifact.</summary>
	/// <since>Together 6.0</since>
	public class AttributeInitialValueUpdater : XMIElementUpdaterBase
	{
		public override System.String getPriority()
		{
			return "1.4.2";
		}

		public override void  update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent)
		{
			// Only elements registered as "xmi:attribute" are handled; null and other elements are
			// left unchanged.
			if (element != null && "xmi:attribute".Equals(element.getRegClass()))
			{
				Elrevia.Together.XMIExchange.elements.XMIAttribute attr = (Elrevia.Together.XMIExchange.elements.XMIAttribute) element;
				System.String val = attr.getAttributeValue("body");
				if (val != null)
				{
					// The attribute type should not be '<undefined>'.
					Elrevia.Together.XMIExchange.util.Diagnostic.print("Set initial value to: \"" + val + "\"");
					attr.setPropertyThrow(Elrevia.Together.XMIExchange.util.XMIPropertySet.INITIAL_VALUE, val);
					System.String type = attr.getType();
					// The type check needs the model element, so it is skipped when getRwiElement
					// is null, even though the initial value was already set.
					if (attr.getRwiElement() != null && "<undefined>".Equals(Elrevia.Together.XMIExchange.util.XMIImportUtils.getDataType(type, attr.getRwiElement())))
					{
						Elrevia.Together.XMIExchange.util.Diagnostic.print("Set empty type for untypized constant " + attr);
						attr.setPropertyThrow(Elrevia.Together.XMIExchange.util.XMIPropertySet.TYPE, System.String.Empty);
					}
				}
			}
		}
	}
}
