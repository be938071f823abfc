/*
 * Renders a binding's argument IDs in VB.NET form, the same way as the C# variant but prefixed
 * with "Of ". For example, "a1 a2", with a1 typed int and a2 unresolvable, gives "Of int,a2".
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using XMIImportUtils=Elrevia.Together.XMIExchange.util.XMIImportUtils;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
using Entity=Elrevia.Together.OpenAPI3.Model.Elements.Entity;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class BindingCreatorVBNet:BindingCreator
	{
		
		protected internal override System.String getGenericParamsString(XMIBinding element)
		{
			SupportClass.Tokenizer tokenizer = new SupportClass.Tokenizer(element.getArgument(), " ", false);
			// The prefix stays even when there are no arguments, which gives "Of ".
			System.String result = "Of ";
			while (tokenizer.HasMoreTokens())
			{
				System.String argumentId = tokenizer.NextToken();
				// This is read before processing, so commas separate the arguments and no trailing
				// comma is added.
				bool hasMoreTokens = tokenizer.HasMoreTokens();
				
				try
				{
					XMIElement xmiArgument = XMIImportUtils.getXMIElement(argumentId);
					if ("xmi:parameter".Equals(xmiArgument.getRegClass()))
					{
						System.String type = ((XMIParameter) xmiArgument).getExactDataType();
						result += "<undefined>".Equals(type) ? ((XMIAbstractElement) xmiArgument).getAttributeValue("name") : type;
					}
					else if (xmiArgument.getRwiElement() != null)
					{
						result += xmiArgument.getRwiElement().getPropertyValue(XMIPropertySet.FULL_NAME);
					}
					else
					{
						result += ((XMIAbstractElement) xmiArgument).getAttributeValue("name");
					}
				}
				catch (System.Exception e)
				{
					result += argumentId;
				}
				if (hasMoreTokens)
				{
					result += ",";
				}
			}
			
			return result;
		}
	}
}
