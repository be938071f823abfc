/*
 * Three sort kinds numbered 1 to 3; Invisible is an alias for None, and MetaClass is an alias for
 * Metaclass.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum ModelViewSortType
	{
		None = 1,
		Alphabetical = 2,
		Metaclass = 3,
		Invisible = None,
		Name = Alphabetical,
		MetaClass = Metaclass,
	}
}
