namespace Elrevia.Together.OpenAPI3.Config
{
    using Elrevia.Together.OpenAPI3.Resources;
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary>
    /// This class is an accessor class for every component that need access to a plugin
    /// specific configuration object.
    /// </summary>
    public class PluginConfigAccess
    {       
        /// <summary>
        /// Provides read only access to a plugin
        /// specific configuration object.
        /// </summary>
        /// <value>an IPluginConfig object</value>
        public static IPluginConfig getInstance()
        {
            // This is resolved on every call and returns null if no IPluginConfig is registered.
            return ServiceProvider.Instance.GetService(typeof(IPluginConfig)) as IPluginConfig;
        }//End public static IPluginConfig getInstance
    }
}
