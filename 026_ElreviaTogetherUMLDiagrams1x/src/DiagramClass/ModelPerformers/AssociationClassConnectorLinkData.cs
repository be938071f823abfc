/*
 * Registers link metadata for the connector that an association class draws to its link aspect
 * node, passing the base constructor a trailing true flag that the plain association link does not
 * pass.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class AssociationClassConnectorLinkData : LinkMetaData
    {
		public AssociationClassConnectorLinkData() : base("mf:AssociationClassConnectorAspect", "mt:design:AssociationClassConnectorAspect", "AssociationClassConnectorAspect", "rc:design:AssociationClassConnectorAspect", true)
		{
        }
	}
}
