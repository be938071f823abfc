/*
 * Class qualified-name handling comes entirely from QNamePropertyPerformer; this subclass adds
 * nothing, and attribute qualified names build on it.
 */
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
	public class ClassQNamePropertyPerformer : QNamePropertyPerformer
	{
		public ClassQNamePropertyPerformer ()
		{}
	}
}
