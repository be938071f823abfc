/*
 * Registers link metadata for implementation, declared as an outgoing link on classes, interfaces
 * and association classes.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class ImplementationLinkData : LinkMetaData
	{
		public ImplementationLinkData() : base("mf:ImplementationLink", "mt:design:ImplementationLink", "Implementation Link", "rc:design:ImplementationLink")
		{
        }
	}
}
