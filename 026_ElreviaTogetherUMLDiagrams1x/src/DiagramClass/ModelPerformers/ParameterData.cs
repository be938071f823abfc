/*
 * Describes parameter nodes, built from one name and a true flag, which may point by TypeLink to
 * any type in Types.TYPES.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class ParameterData : NodeMetaData
	{
		public ParameterData() : base("Parameter", true)
		{
            addOutgoing("TypeLink", Types.TYPES);		
            
		}
	}
}
