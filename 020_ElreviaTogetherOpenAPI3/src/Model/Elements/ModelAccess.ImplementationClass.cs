/*
 * Returns the model held by the registered IModelAccessor service, or null when that service is
 * not available, so callers must check.
 */
namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	public class ModelAccess
	{
		public static Model getInstance()
		{
			IModelAccessor modelAccessor = ServiceProvider.ServiceProvider.Instance.GetService(typeof(IModelAccessor)) as IModelAccessor;
			if (modelAccessor != null)
			{
				return modelAccessor.Instance;
			}
			return null;
		}
	}
}
