/*
 * Three choices 0 to 2; only AsIs (2) has no alias.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum SPACE_CONFLICT
	{
		NoSpace = 0,
		Space = 1,
		AsIs = 2,
		NOSPACE = NoSpace,
		SPACE_CONFLICT_AVOID_SPACE = NoSpace,
		SPACE = Space,
		SPACE_CONFLICT_ADD = Space,
	}
}
