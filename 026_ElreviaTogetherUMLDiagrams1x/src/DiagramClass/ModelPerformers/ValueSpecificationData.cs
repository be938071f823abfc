/*
 * Describes the value specification node, a constraint's child, with no children or links of its
 * own.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class ValueSpecificationData : NodeMetaData
	{
		public ValueSpecificationData() : base("ValueSpecification", true)
		{
		}
	}
}
