/*
 * Two profile versions, Uml14 (1) and Uml20 (2); zero names neither.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public enum Profile
	{
		Uml14 = 1,
		Uml20 = 2,
	}
}
