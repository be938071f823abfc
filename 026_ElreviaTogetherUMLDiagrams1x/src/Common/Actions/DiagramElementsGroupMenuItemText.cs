/*
 * Holds the menu text keys for the seven diagram element groups, each one 'menu_text_' followed by
 * the matching DiagramElementsGroup key without its '$'.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public struct DiagramElementsGroupMenuItemText 
	{
		public const string ACTIVITY_DIAGRAM_ELEMENTS = "menu_text_diagram.activity.elements";
		public const string DESIGN_CLASS_DIAGRAM_ELEMENTS = "menu_text_diagram.design_class.elements";
		/// <summary>
		/// The component and use case constants are named differently from their
		/// DiagramElementsGroup partners, so match the pairs by value.
		/// </summary>
		public const string COMPONENT_DIAGRAM_ELEMENTS = "menu_text_diagram.component.elements";
		public const string DEPLOYMENT_DIAGRAM_ELEMENTS = "menu_text_diagram.deployment.elements";
		public const string SEQUENCE_DIAGRAM_ELEMENTS = "menu_text_diagram.sequence.elements";
		public const string STATE_DIAGRAM_ELEMENTS = "menu_text_diagram.state.elements";
		public const string USE_CASE_DIAGRAM_ELEMENTS = "menu_text_diagram.use_case.elements";
	}
}
