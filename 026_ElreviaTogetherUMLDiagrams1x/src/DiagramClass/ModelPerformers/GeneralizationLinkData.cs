/*
 * Registers link metadata for generalization, which class-like nodes may draw to classes,
 * interfaces and association classes.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class GeneralizationLinkData : LinkMetaData
	{
		public GeneralizationLinkData() : base("mf:GeneralizationLink", "mt:design:GeneralizationLink", "Generalization Link", "rc:design:GeneralizationLink")
		{
        }
	}
}
