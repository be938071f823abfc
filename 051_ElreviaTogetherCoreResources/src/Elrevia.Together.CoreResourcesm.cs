using System.Resources;

namespace Elrevia.Together.CoreResources
{
	/// <summary>
	/// This class is only used to detect the Together.CoreResources assembly
	/// </summary>
	public class AssemblyDetector
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public AssemblyDetector()
		{
		}
	}
}
