namespace Elrevia.Together.OpenAPI3.Actions
{
    using Elrevia.Together.OpenAPI3.Actions.Menu;
    using Elrevia.Together.OpenAPI3.Actions.Toolbar;
    using Elrevia.Together.OpenAPI3.Actions.ToolBox;
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary> 
    /// Provides access to action-related functionality.
    /// </summary>
    public class ActionsAccess
    {
        /// <summary> 
        /// Provides read access to IActionRegistry.
        /// </summary>
        public static IActionRegistry ActionRegistry
        {
            // Each access resolves the service again through the service provider, so nothing is
            // cached here. The "as" cast yields null when the service is not registered or has
            // another type, so callers must check for null.
            get { return ServiceProvider.Instance.GetService(typeof(IActionRegistry)) as IActionRegistry; }
        }
        
        /// <summary> 
        /// Provides read access to IToolboxManager.
        /// </summary>
        public static IToolboxManager ToolboxManager
        {
            // Same lookup pattern as ActionRegistry: there is no caching, and the result is null
            // if the service is absent.
            get { return ServiceProvider.Instance.GetService(typeof(IToolboxManager)) as IToolboxManager; }
        }

        /// <summary> 
        /// Provides read access to IActionContextCreator.
        /// </summary>
        public static IActionContextCreator ContextCreator
        {
            // Resolved on every call; the result is null when no IActionContextCreator is
            // registered.
            get { return ServiceProvider.Instance.GetService(typeof(IActionContextCreator)) as IActionContextCreator; }
        }
        
        /// <summary> 
        /// Provides read access to IActionMenuBuilder.
        /// </summary>
        public static IActionMenuBuilder MenuBuilder
        {
            // Resolved on every call; the result is null when no IActionMenuBuilder is registered.
            get { return ServiceProvider.Instance.GetService(typeof(IActionMenuBuilder)) as IActionMenuBuilder; }
        }

        /// <summary> 
        /// Provides read access to IActionToolbarBuilder.
        /// </summary>
        public static IActionToolbarBuilder ToolbarBuilder
        {
            // Resolved on every call; the result is null when no IActionToolbarBuilder is
            // registered.
            get { return ServiceProvider.Instance.GetService(typeof(IActionToolbarBuilder)) as IActionToolbarBuilder; }
        }
    }//End public class ActionsAccess
}
