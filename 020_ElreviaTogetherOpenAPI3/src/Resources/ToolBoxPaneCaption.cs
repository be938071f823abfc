/*
 * Resource keys for toolbox pane captions, one per diagram kind, all prefixed 'dgr_caption_'
 * except COM_ELEMENTS. Keys ending in '_20' form a second set beside the plain ones, so one
 * diagram kind can have two caption keys.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct ToolBoxPaneCaption {
	    public const string ACTIVITY = "dgr_caption_activity";
	    public const string CLASS = "dgr_caption_class";
	    public const string COMPONENT = "dgr_caption_component";
	    public const string DEPLOYMENT = "dgr_caption_deployment";
	    public const string SEQUENCE = "dgr_caption_sequence";
	    public const string COLLABORATION = "dgr_caption_collaboration";
	    public const string STATECHART = "dgr_caption_statechart";
	    public const string USECASE = "dgr_caption_usecase";

	    /// <summary>
	    /// The '20' members map to keys ending in '_20'. SEQUENCE_20 and COMMUNICATION_20 further
	    /// down follow the same key pattern but put an underscore in the member name.
	    /// </summary>
	    public const string STATECHART20 = "dgr_caption_statechart_20";
	    public const string ACTIVITY20 = "dgr_caption_activity_20";
	    public const string COMPONENT20 = "dgr_caption_component_20";
	    public const string DEPLOYMENT20 = "dgr_caption_deployment_20";
	    public const string USECASE20 = "dgr_caption_usecase_20";
	    public const string COMPOSITE_STRUCTURE20 = "dgr_caption_composite_structure_20";
	    public const string DESIGN_CLASS20 = "dgr_caption_design_class_20";
	    
	    public const string DESIGN_CLASS = "dgr_caption_design_class";
	    public const string SC_CLASS20 = "dgr_caption_sc_class_20";
	    public const string SC_COMPOSITE_STRUCTURE20 = "dgr_caption_sc_composite_structure_class_20";
	    public const string SEQUENCE_20 = "dgr_caption_sequence_20";
	    public const string COMMUNICATION_20 = "dgr_caption_communication_20";
	    /// <summary>
	    /// COM_ELEMENTS is the only key here without the 'dgr_' prefix.
	    /// </summary>
	    public const string COM_ELEMENTS = "caption_com_elements";
	}
}
