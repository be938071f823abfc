/*
 * Fetches the diagram drawing manager from the service provider on first use and caches it in a
 * static field; while the lookup yields null, each access asks again.
 */
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Diagram;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class DiagramDrawingManagerAccess
	{
		private static IDiagramDrawingManager myInstance = null;

		public static IDiagramDrawingManager Manager
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = (IDiagramDrawingManager)OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(IDiagramDrawingManager));
				}
				return myInstance;
			}
		}
	}
}
