/*
 * Sets the Delphi data type of an imported parameter. Any exception, including a failed cast, is
 * logged through Diagnostic.printError and swallowed, so update itself never throws.
 */
using XMIClass=Elrevia.Together.XMIExchange.elements.XMIClass;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIParameter=Elrevia.Together.XMIExchange.elements.XMIParameter;
using Diagnostic=Elrevia.Together.XMIExchange.util.Diagnostic;
namespace Elrevia.Together.XMIExchange.updaters
{
	public class ParametersUpdaterDelphi:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1.1";
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			try
			{
				((XMIParameter) element).setDataTypeDelphi();
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
			}
		}
	}
}
