/*
 * Resolves an attribute's raw type through XMIImportUtils.getDataType against its model element
 * and stores the result as the TYPE property. A result of "<undefined>" is not stored, so any type
 * already set stays.
 */
namespace Elrevia.Together.XMIExchange.updaters
{
	/// <summary>Sets the type attribute of Attribute artifact.</summary>
	/// <since>Together 6.0</since>
	public class AttributeTypeUpdater : XMIElementUpdaterBase
	{
		public override System.String getPriority()
		{
			return "1.4.1";
		}

		public override void  update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent)
		{
			Elrevia.Together.XMIExchange.elements.XMIAttribute attr = (Elrevia.Together.XMIExchange.elements.XMIAttribute) element;
			System.String attTypeRaw = attr.getType();
			// With no model element there is nothing to resolve against, so the attribute is left
			// unchanged.
			if (attr.getRwiElement() != null)
			{
				System.String result = Elrevia.Together.XMIExchange.util.XMIImportUtils.getDataType(attTypeRaw, attr.getRwiElement());
				if ("<undefined>".Equals(result))
				{
					Elrevia.Together.XMIExchange.util.Diagnostic.print("Skipped empty type assignment for untypized constant " + attr);
					return ;
				}
				attr.setPropertyThrow(Elrevia.Together.XMIExchange.util.XMIPropertySet.TYPE, result);
			}
		}
	}
}
