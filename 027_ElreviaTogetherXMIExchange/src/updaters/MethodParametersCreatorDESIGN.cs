/*
 * Adds an imported parameter in design form through addParameterDesign, under the priority string
 * "1". The element must be an XMIParameter, or the cast throws.
 */
using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIParameter=Elrevia.Together.XMIExchange.elements.XMIParameter;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class MethodParametersCreatorDESIGN:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1";
		}
		
		public MethodParametersCreatorDESIGN():base()
		{
		}
		
		public override void  update(XMIElement element, XMIElement parent)
		{
			((XMIParameter) element).addParameterDesign();
		}
	}
}
