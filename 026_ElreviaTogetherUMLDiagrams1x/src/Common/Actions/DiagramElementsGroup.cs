/*
 * Names the element groups of seven diagram kinds with '$diagram.<kind>.elements' keys, and
 * DiagramElementsGroupMenuItemText mirrors each of them.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public struct DiagramElementsGroup 
	{
		public const string ACTIVITY_DIAGRAM_ELEMENTS = "$diagram.activity.elements";
		public const string DESIGN_CLASS_DIAGRAM_ELEMENTS = "$diagram.design_class.elements";
		public const string COMPONENET_DIAGRAM_ELEMENTS = "$diagram.component.elements";
		public const string DEPLOYMENT_DIAGRAM_ELEMENTS = "$diagram.deployment.elements";
		public const string SEQUENCE_DIAGRAM_ELEMENTS = "$diagram.sequence.elements";
		public const string STATE_DIAGRAM_ELEMENTS = "$diagram.state.elements";
		public const string USECASE_DIAGRAM_ELEMENTS = "$diagram.use_case.elements";
	}
}
