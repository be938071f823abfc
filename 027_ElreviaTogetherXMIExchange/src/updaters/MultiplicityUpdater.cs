/*
 * Passes a multiplicity element's model value up to its parent by calling setMultiplicity there.
 */
using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIAbstractElement=Elrevia.Together.XMIExchange.elements.XMIAbstractElement;
using PropertyMap=Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
using XMIMultiplicity=Elrevia.Together.XMIExchange.elements.XMIMultiplicity;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Sets the Multiplicity of a parameter, attribute or role.
	public class MultiplicityUpdater:XMIElementUpdaterBase
	{
		public override void  update(XMIElement element, XMIElement parent)
		{
			// Without a parent the value is dropped.
			if (parent != null)
			{
				// The element must be an XMIMultiplicity and the parent an XMIAbstractElement, or
				// the casts throw.
				System.String multiplicity = ((XMIMultiplicity) element).getRwiPropertyValue();
				((XMIAbstractElement) parent).setMultiplicity(multiplicity);
			}
		}
	}
}
