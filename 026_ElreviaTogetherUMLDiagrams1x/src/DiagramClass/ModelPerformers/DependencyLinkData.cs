/*
 * Registers dependency link metadata with the two-argument base constructor, giving only a display
 * name and registration class.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class DependencyLinkData : LinkMetaData
	{
		public DependencyLinkData() : base("Dependency Link", "rc:design:DependencyLink")
		{
        }
	}
}
