namespace Elrevia.Together.OpenAPI3.Config
{
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary>
    /// This class is an accessor class for every component that need access to a Together specific
    /// configuration object.
    /// </summary>
    public class TogetherConfigManagerAccess
    {
        /// <summary>
        /// Provides read only access to a Together specific configuration object.
        /// </summary>
        /// <value>an ITogetherConfigManager object</value>
        public static ITogetherConfigManager Instance
        {
            // This is resolved on every access and returns null if the service is absent.
            get { return ServiceProvider.Instance.GetService(typeof(ITogetherConfigManager)) as ITogetherConfigManager; }
        }//End public static ITogetherConfigManager Instance
    }
}
