using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;

namespace Elrevia.Together.OpenAPI3.IDECore
{
	public class IdeCoreAccess
	{
		public static IIdeProjectManager ProjectManager
		{
			get
			{
				// Each property does a fresh service lookup, so callers must handle null when the
				// service is not registered or has the wrong type.
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeProjectManager)) as IIdeProjectManager;
			}
		}
		
		/// <summary>
		/// Returns the instance registered for the <see cref="IIdeOutput"/>
		/// </summary>
		public static IIdeOutput IdeOutput
		{
			get
			{
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeOutput)) as IIdeOutput;
			}
		}
		
		/// <summary>
		/// Returns the instance which provides the mechanism for giving feedback about the progress
		/// for a long-running task within the IDE implementation.
		/// </summary>
		public static IIdeProgressIndicator IdeProgressIndicator
		{
			get
			{
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeProgressIndicator)) as IIdeProgressIndicator;
			}
		}
        
        /// <summary>
        /// Returns the instance of the <see cref="IIdeSourceCodeEditor"/>
        /// </summary>
        public static IIdeSourceCodeEditor IdeSourceCodeEditor
        {
            get 
            {
                return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeSourceCodeEditor)) as IIdeSourceCodeEditor;
            }
        }
    }
}
