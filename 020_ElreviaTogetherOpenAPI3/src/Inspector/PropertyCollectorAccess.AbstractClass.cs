/*
 * Looks up the IPropertyCollector service on each access; the as cast yields null for anything
 * else.
 */
namespace Elrevia.Together.OpenAPI3.Inspector
{
	public class PropertyCollectorAccess
	{
		public static IPropertyCollector PropertyCollector
		{
			get
			{
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IPropertyCollector)) as IPropertyCollector;
			}
		}
	}
}
