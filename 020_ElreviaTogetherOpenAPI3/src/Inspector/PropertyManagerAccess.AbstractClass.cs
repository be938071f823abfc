/*
 * Fetches the IPropertyManager service on each access, or null when it does not match.
 */
namespace Elrevia.Together.OpenAPI3.Inspector
{
	public class PropertyManagerAccess
	{
		public static IPropertyManager PropertyManager
		{
			get
			{
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IPropertyManager)) as IPropertyManager;
			}
		}
	}
}
