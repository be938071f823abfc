/*
 * Three properties, Name, FullName and Stereotype, numbered 1 to 3.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum RegExpressionProperty
	{
		Name = 1,
		FullName = 2,
		Stereotype = 3,
	}
}
