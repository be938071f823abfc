using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Dummy Creator.
	/// </summary>
	public class StubCreator : CreatorBase {
	   
		/// <summary>
	    /// Dummy method.
	    /// </summary>
	    public override void createElement(XMIElement parent, XMIElement element) { }
	}
}
