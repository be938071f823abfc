namespace Elrevia.Together.OpenAPI3.Config
{
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary>
    /// This class is an accessor class for every component that need access to a diagram designer 
    /// specific configuration object.
    /// </summary>
    public class DesignerConfigManagerAccess
    {
        /// <summary>
        /// Provides read only access to a diagram designer specific configuration object.
        /// </summary>
        /// <value>an IDesignerConfigManager object</value>
        public static IDesignerConfigManager Instance
        {
            get
            {
                // This is resolved on every access and is null if the service is absent.
                return ServiceProvider.Instance.GetService(typeof(IDesignerConfigManager)) as IDesignerConfigManager;
            }
        }//End public static IDesignerConfigManager Instance
    }
}
