/*
 * String resource type codes for a metaclass name or a property name.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct StringResourceType {
	    public const string METACLASS_NAME = "MetaclassName";
	    public const string PROPERTY = "PropertyName";
	}
}
