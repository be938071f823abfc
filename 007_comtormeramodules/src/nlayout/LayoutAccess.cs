/*
 * Static access point for the layout managers. The factory, property and util managers are fetched
 * from the service manager on first read and then cached. The resource manager is held directly
 * and can be replaced. ServiceManager must be set before any of the lazy getters is first read,
 * because each getter calls through it.
 */
namespace com.tormera.modules.nlayout
{
	using Elrevia.Together.Diagram.Layout.stub;
	using PropertyManager = com.tormera.modules.nlayout.adjustment.PropertyManager;
	
	public abstract class LayoutAccess
	{
		private static LayoutFactoryManager ourLayoutFactoryManager = null;
		public static LayoutFactoryManager LayoutFactoryManager
		{
			get
			{
				// If getImplementation returns null, the cache stays empty and the lookup runs
				// again on the next read. If it returns an object of another type, the cast
				// throws.
				if (ourLayoutFactoryManager == null)
				{
					ourLayoutFactoryManager = (LayoutFactoryManager) myServiceManager.getImplementation(typeof(LayoutFactoryManager));
				}
				return ourLayoutFactoryManager;
			}
			
		}
		private static PropertyManager ourLayoutPropertyManager = null;
		public static PropertyManager LayoutPropertyManager
		{
			get
			{
				if (ourLayoutPropertyManager == null)
				{
					ourLayoutPropertyManager = (PropertyManager) myServiceManager.getImplementation(typeof(PropertyManager));
				}
				return ourLayoutPropertyManager;
			}
			
		}
		/// <summary>
		/// Replacing this after a lazy getter has cached its value does not refresh that cached
		/// value.
		/// </summary>
		private static LServiceManager myServiceManager;
		public static LServiceManager ServiceManager
		{
			get
			{
				return myServiceManager;
			}
			
			set
			{
				myServiceManager = value;
			}
			
		}
		private static ResourceManager myResourceManager = new ResourceManagerWW();
		public static ResourceManager ResourceManager
		{
			get
			{
				return myResourceManager;
			}
			
			set
			{
				myResourceManager = value;
			}
			
		}
		private static UtilManager ourUtilManager = null;
		public static UtilManager UtilManager
		{
			get
			{
				if (ourUtilManager == null)
				{
					ourUtilManager = (UtilManager) myServiceManager.getImplementation(typeof(UtilManager));
				}
				return ourUtilManager;
			}
			
		}
	}
}
