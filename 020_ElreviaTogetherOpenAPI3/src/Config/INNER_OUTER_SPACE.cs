/*
 * Five spacing choices 0 to 4. InnerAndOuter (3) is InnerOnly (1) plus OuterOnly (2), and LEFT and
 * RIGHT alias InnerOnly and OuterOnly.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum INNER_OUTER_SPACE
	{
		None = 0,
		InnerOnly = 1,
		OuterOnly = 2,		
		InnerAndOuter = 3,
		AsIs = 4,
		NONE = None,
		INNER = InnerOnly,
		LEFT = InnerOnly,
		OUTER = OuterOnly,
		RIGHT = OuterOnly,
		INNER_OUTER_SPACE_OUTERS_ONLY = OuterOnly,
		BOTH = InnerAndOuter,
		AS_IS = AsIs,
	}
}
