/*
 * Abstract lookup of services and implementations by type, plus a static helper that builds an
 * instance of a service's class through its parameterless constructor.
 */
namespace com.tormera.modules.nlayout
{
	using System;
	
	public abstract class LServiceManager
	{
		
		public abstract System.Collections.IEnumerator services(System.Type serviceClass);
		
		public abstract System.Object getImplementation(System.Type classToImplement);
		
		public static System.Object getServiceInstance(LService service)
		{
			if (service == null)
			{
				return null;
			}
			System.Object serviceInstance = null;
			// Any exception thrown while creating the instance is swallowed, so a failed creation
			// returns null, just as a null service does.
			try
			{
				serviceInstance = System.Activator.CreateInstance(service.ServiceClass);
			}
			catch (System.UnauthorizedAccessException)
			{
			}
			catch (System.Exception)
			{
			}
			return serviceInstance;
		}
	}
}
