namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Called before and after a property value is set through the inspector.</summary>
	public delegate void PropertySetEventHandler(IProperty property);
}
