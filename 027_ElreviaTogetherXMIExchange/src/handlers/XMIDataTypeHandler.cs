using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers {
	/// <summary>
	/// Each data type tag gets its own data type element.
	/// </summary>
	public class XMIDataTypeHandler : SimpleHandler {
		//does create handler, take svironment, call creator for xmi element, call init in xmi element
		//creation for subclases as this function will be called in base class for createAndCallHandler
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIDataType();
		}

	}
}
