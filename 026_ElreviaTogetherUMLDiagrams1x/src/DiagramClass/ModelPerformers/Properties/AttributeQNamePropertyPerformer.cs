/*
 * Attribute qualified names reuse the class qualified-name behaviour unchanged.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
    internal class AttributeQNamePropertyPerformer : ClassQNamePropertyPerformer
	{
		public AttributeQNamePropertyPerformer ()
		{
		}
	}
}
