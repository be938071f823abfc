namespace Elrevia.Together.OpenAPI3.Commands
{
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary> 
    /// Indicates the holder class for the ICommandProcessor AtRuntime accessor service.
    /// </summary>
    public sealed class CommandProcessorAccess
    {
        /// <summary>
        /// The private constructor leaves only the static accessor usable.
        /// </summary>
        private CommandProcessorAccess() {}
        
        /// <summary> 
        /// Provides read access to the ICommandProcessor AtRuntime service.
        /// </summary>
        public static ICommandProcessor CommandProcessor
        {
            // This is resolved on every access and is null if no ICommandProcessor is registered.
            get { return ServiceProvider.Instance.GetService(typeof(ICommandProcessor)) as ICommandProcessor; }
        }
    }//End public final class CommandProcessorAccess
}
