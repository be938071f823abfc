/*
 * Registers link metadata for plain associations, which classes, interfaces and association
 * classes may draw to one another or to themselves.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class AssociationLinkData : LinkMetaData
	{
		public AssociationLinkData() : base("mf:AssociationLink", "mt:design:AssociationLink", "Association Link", "rc:design:AssociationLink")
		{
        }
	}
}
