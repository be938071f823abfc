using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Utils ;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
	/// <summary>
	/// PropertyPerformer, that constructes the properties of class element, including the name of class.
	/// </summary>
	public class ClassNamePropertyPerformer : UniqueElementNamePropertyPerformer
	{
		/// <summary>
		/// All behaviour comes from the unique-element-name base class.
		/// </summary>
		public ClassNamePropertyPerformer ()
		{}
	}
}
