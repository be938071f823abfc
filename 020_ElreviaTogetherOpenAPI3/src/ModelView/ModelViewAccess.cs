using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.OpenAPI3.ModelView
{
	///<summary>
	/// This class implements the one and only access to the implementation of the IModelView.
	///</summary>
	public class ModelViewAccess
	{
		public static IModelView GetInstance()
		{
			// Returns null when no IModelView service is registered; nothing is cached, so every
			// call asks the provider again.
			return ServiceProvider.ServiceProvider.Instance.GetService(typeof (IModelView)) as IModelView;
		}
	}
}
