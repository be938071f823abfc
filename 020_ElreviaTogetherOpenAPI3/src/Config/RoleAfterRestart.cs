/*
 * Four roles numbered 1 to 4; zero, the default, names none.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum RoleAfterRestart
	{
		Developer = 1,
		BusinessModeler = 2,
		Designer = 3,
		Programmer = 4,
	}
}
