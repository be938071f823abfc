/*
 * Registers link metadata for the association end, the link that the association class link aspect
 * draws to its classifiers.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class AssociationEndLinkData : LinkMetaData
    {
		public AssociationEndLinkData() : base("mf:AssociationLinkEnd", "mt:design:association_end", "AssociationEnd", "rc:design:association_end")
		{
        }
	}
}
