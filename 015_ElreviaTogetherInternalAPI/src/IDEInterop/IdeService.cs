using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.InternalAPI.IDEInterop
{
    /// <summary>
    /// Main interface for calling IDE-provided services.
    /// </summary>
    public class IdeService
    {
        /// <summary>
        /// Gets the service instance.
        /// </summary>
        public static IIdeService Instance
        {
            // Resolved on each call; yields null if no IIdeService is registered with the service
            // provider.
            get
            {
                var sp = ServiceProvider.Instance;
                return sp.GetService(typeof(IIdeService)) as IIdeService;
            }
        }
    }
}
