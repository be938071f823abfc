/*
 * Static shortcut that looks up the extension provider manager from the service provider on every
 * read of Manager, without caching it.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager
{
	using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
	using Elrevia.Together.OpenAPI3.ServiceProvider;
	
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess']/doc/*"/>
	public class ExtensionManagerAccess
	{
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess.Manager']/doc/*"/>
		public static IExtensionProviderManager Manager {
			get
			{
				// The as cast yields null when the lookup returns nothing of that type.
				return ServiceProvider.Instance.GetService( typeof( IExtensionProviderManager ) ) as IExtensionProviderManager;
			}
		}
	}
}
