namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary>
    /// This class is an accessor class for every component that need access to the pattern manager.
    /// </summary>
    public class PatternManagerAccess
    {
        /// <summary>
        /// Provides read only access to the pattern manager.
        /// </summary>
        /// <value>an IPatternManager object</value>
        public static IPatternManager Manager
        {
            // This is resolved on every access and returns null if no IPatternManager is
            // registered.
            get { return ServiceProvider.Instance.GetService(typeof(IPatternManager)) as IPatternManager; }
        }//End public static IPatternManager Manager
    }
}
