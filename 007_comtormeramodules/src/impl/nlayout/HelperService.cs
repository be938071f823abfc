/*
 * Lazily supplies one shared edge, vertex and label helper for the layout code. Each getter calls
 * its init method only while its static field is null. Init asks LayoutAccess.ServiceManager for
 * services registered under the helper interface and passes the first one to instanciateHelper
 * with a kind code. If nothing usable comes back, init stores the built-in default implementation.
 * instanciateHelper caches each kind's service type, so every later creation for that kind reuses
 * the first type it saw.
 */
using EdgeHelperImpl = com.tormera.modules.impl.nlayout.EdgeHelperImpl;
using VertexHelperImpl = com.tormera.modules.impl.nlayout.VertexHelperImpl;
using LabelHelperImpl = com.tormera.modules.impl.nlayout.LabelHelperImpl;
using EdgeHelper = com.tormera.modules.nlayout.EdgeHelper;
using LabelHelper = com.tormera.modules.nlayout.LabelHelper;
using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
using NullPointerException = System.NullReferenceException;
using VertexHelper = com.tormera.modules.nlayout.VertexHelper;

namespace com.tormera.modules.impl.nlayout
{
	
	public abstract class HelperService
	{
		/// <summary>
		/// Kind codes that tell instanciateHelper which cached type and branch to use; any other
		/// value makes it return null.
		/// </summary>
		private const sbyte EDGE_HELPER = 0;
		private const sbyte VERTEX_HELPER = 1;
		private const sbyte LABEL_HELPER = 2;
		
		/// <summary>
		/// Lazily created singletons, null until the matching getter first runs its init method.
		/// </summary>
		private static EdgeHelper ourEdgeHelper;
		private static VertexHelper ourVertexHelper;
		private static LabelHelper ourLabelHelper;
		/// <summary>
		/// Service types cached per kind; once set, a different service passed later is ignored for
		/// that kind.
		/// </summary>
		private static System.Type myLoadedEdgeHelperServiceClass = null;
		private static System.Type myLoadedVertexHelperServiceClass = null;
		private static System.Type myLoadedLabelHelperServiceClass = null;
		
		public static EdgeHelper EdgeHelper
		{
			get
			{
				// Once init has assigned either a service instance or the default, the field is
				// non-null and init never runs again.
				if (ourEdgeHelper == null)
				{
					initEdgeHelper();
				}
				return ourEdgeHelper;
			}
		}
		
		public static VertexHelper VertexHelper
		{
			get
			{
				if (ourVertexHelper == null)
				{
					initVertexHelper();
				}
				return ourVertexHelper;
			}
		}
		
		public static LabelHelper LabelHelper
		{
			get
			{
				if (ourLabelHelper == null)
				{
					initLabelHelper();
				}
				return ourLabelHelper;
			}
		}
		
		protected HelperService()
		{
		}
		
		private static void  initEdgeHelper()
		{
			try
			{
				// Only the first service the iterator yields is used; if it yields none, the field
				// stays null and the default below is taken.
				System.Collections.IEnumerator iterator = LayoutAccess.ServiceManager.services(typeof(EdgeHelper));
				if (iterator.MoveNext())
				{
					// Only a NullReferenceException is caught around this block, so for example an
					// InvalidCastException from this cast is not handled here.
					ourEdgeHelper = (EdgeHelper) instanciateHelper((com.tormera.modules.nlayout.LService) iterator.Current, EDGE_HELPER);
				}
			}
			catch (NullPointerException)
			{
				// do nothing and use default
			}
			// This fallback covers no registered service, a null service, failed creation, and a
			// NullReferenceException during lookup, such as a null ServiceManager.
			if (ourEdgeHelper == null)
			{
				ourEdgeHelper = new EdgeHelperImpl();
			}
		}
		
		private static void  initVertexHelper()
		{
			try
			{
				System.Collections.IEnumerator iterator = LayoutAccess.ServiceManager.services(typeof(VertexHelper));
				if (iterator.MoveNext())
				{
					ourVertexHelper = (VertexHelper) instanciateHelper((com.tormera.modules.nlayout.LService) iterator.Current, VERTEX_HELPER);
				}
			}
			catch (NullPointerException)
			{
				// do nothing and use default
			}
			if (ourVertexHelper == null)
			{
				ourVertexHelper = new VertexHelperImpl();
			}
		}
		
		private static void  initLabelHelper()
		{
			try
			{
				System.Collections.IEnumerator iterator = LayoutAccess.ServiceManager.services(typeof(LabelHelper));
				if (iterator.MoveNext())
				{
					ourLabelHelper = (LabelHelper) instanciateHelper((com.tormera.modules.nlayout.LService) iterator.Current, LABEL_HELPER);
				}
			}
			catch (NullPointerException)
			{
				// do nothing and use default
			}
			if (ourLabelHelper == null)
			{
				ourLabelHelper = new LabelHelperImpl();
			}
		}
		
		/// <summary>
		/// Returns a fresh instance of the service's type for the given kind. It returns null when
		/// the service is null, the kind code is unknown, or creation throws; the caller casts the
		/// result.
		/// </summary>
		private static System.Object instanciateHelper(com.tormera.modules.nlayout.LService service, sbyte helper)
		{
			if (service == null)
			{
				return null;
			}
			
			System.Object helperInstance = null;
			try
			{
				if (helper == EDGE_HELPER)
				{
					if (myLoadedEdgeHelperServiceClass == null)
					{
						// The service's own type is used directly, so a class from any loaded
						// assembly can be created.
						myLoadedEdgeHelperServiceClass = service.ServiceClass;
					}
					// Activator.CreateInstance needs a public parameterless constructor, and each
					// call builds a new object.
					helperInstance = System.Activator.CreateInstance(myLoadedEdgeHelperServiceClass);
				}
				else if (helper == VERTEX_HELPER)
				{
					if (myLoadedVertexHelperServiceClass == null)
					{
						myLoadedVertexHelperServiceClass = service.ServiceClass;
					}
					helperInstance = System.Activator.CreateInstance(myLoadedVertexHelperServiceClass);
				}
				else if (helper == LABEL_HELPER)
				{
					if (myLoadedLabelHelperServiceClass == null)
					{
						myLoadedLabelHelperServiceClass = service.ServiceClass;
					}
					helperInstance = System.Activator.CreateInstance(myLoadedLabelHelperServiceClass);
				}
			}
			catch (System.Exception)
			{
				// instanciating failed
				helperInstance = null;
			}
			return helperInstance;
		}
	}
}
