/*
 * Registers the constraint link's metadata from a single name.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    class ConstraintLinkData : LinkMetaData
    {
		public ConstraintLinkData()
            : base("ConstraintLink")
        {
        }
    }
}
