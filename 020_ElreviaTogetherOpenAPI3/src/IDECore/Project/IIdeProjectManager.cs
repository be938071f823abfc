using Elrevia.Together.OpenAPI3.Utils.Enums;

namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	public class IdeProjectEnumerator : EnumeratorAdapter, IIdeProjectEnumerator
	{
		///<summary>
		///Initializes a new instance of the IdeProjectEnumerator class using the provided enumerable.
		///</summary>
		///<param name="enumerable">A list containing the projects</param>
		public IdeProjectEnumerator(System.Collections.IEnumerable enumerable) : base(enumerable)
		{
		}

		///<summary>
		///This method returns the current project from the provided list
		///</summary>
		public IIdeProject CurrentProject 
		{ 
			get 
			{ 
				// Returns null when the current item is not an IIdeProject rather than throwing.
				return Current as IIdeProject; 
			}
		}
	}

	public class ProjectManagerAccess
	{
		public static IIdeProjectManager Instance
		{
			get
			{
				// Performs the same lookup as IdeCoreAccess.ProjectManager, with null under the
				// same conditions.
				return ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeProjectManager)) as IIdeProjectManager;
			}
		}
	}
}
