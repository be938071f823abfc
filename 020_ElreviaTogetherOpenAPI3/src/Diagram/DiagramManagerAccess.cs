namespace Elrevia.Together.OpenAPI3.Diagram
{
	public class DiagramManagerAccess
	{
		public DiagramManagerAccess()
		{
		}

        /// <summary>
        /// Returns the instance of the <see cref="IDiagramManager"/>
        /// </summary>
        public static IDiagramManager Manager
        {
            get 
            {
                // Looked up on each access with no caching; the result is null when nothing is
                // registered under IDiagramManager or when the registered object does not
                // implement it.
                return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IDiagramManager)) as IDiagramManager;
            }
        }
        
	}
}
