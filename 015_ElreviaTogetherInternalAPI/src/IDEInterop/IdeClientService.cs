using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.InternalAPI.IDEInterop
{
    /// <summary>
    /// Gives access to the IDE client service.
    /// </summary>
    public class IdeClientService
    {
        /// <summary>
        /// Gets the service instance.
        /// </summary>
        public static IIdeClientService Instance
        { 
            // Looked up on every access; returns null when the service provider has no
            // IIdeClientService registered.
            get 
            { 
                var sp = ServiceProvider.Instance;
                return sp.GetService(typeof(IIdeClientService)) as IIdeClientService; 
            } 
        }
    }
}
