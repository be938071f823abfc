/*
 * Registers with the action framework the pattern module's menu groups and its own actions. It
 * also registers the command ids that should work on Pattern and DesignPatternLink elements. Each
 * ActionInfo ties a command id to element kinds and, where given, to diagram metaclasses.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.DesignPatterns.MetaInfo;

namespace Elrevia.Together.DesignPatterns.Actions
{
	public class PatternActionExtensionProvider : ActionExtensionProvider
	{
		public PatternActionExtensionProvider (  string group )
			: base( group )
		{
			AddActionGroup( new ActionGroup( "$patterns", 40 ) );
			AddActionGroup( new ActionGroup
				( "$add_participant.submenu",
				  10,
				  true,
				  ResProvider.GetString( "dcm_text_add_participant_dynamic" ) ) );
			// This group names the participant submenu group added just above by its id.
			AddActionGroup( new ActionGroup
				( "$add_participant.dsect",
				  100,
				  "$add_participant.submenu" ) );

			AddAction( new CreateByPatternAction() );
			AddAction( new CreateByPatternFromToolboxAction() );
			AddAction( new LinkByPatternAction() );
			AddAction( new AddParticipantSubmenu() );
			// The same resource string serves as both caption and description. "Create stub" is
			// the one pattern id that InvokeCreateNodeByPattern.canApplyPattern resolves to a
			// pattern.
			AddAction( new InvokeCreateNodeByPattern( DPResources.GetString( "$Default_Inheritance_Action" ), DPResources.GetString( "$Default_Inheritance_Action" ), "$pattern_stub_implementation", "Create stub" ) );

			// Delete is registered here for pattern links alone, with a null diagram list. Pattern
			// objects get delete, cut, copy and rename at the end.
			string[] participantKinds = new string[] { "DesignPatternLink" };
			AddActionInfo( new ActionInfo( "$delete",
					   participantKinds, null ) );

			AddActionInfo( new ActionInfo( "$select_element_in_model_view", "Pattern" ) );
			AddActionInfo( new ActionInfo( "$select_element_in_model_view", "DesignPatternLink" ) );

			AddActionInfo( new ActionInfo( "$hide", "Pattern" ) );
			AddActionInfo( new ActionInfo( "$hide", "DesignPatternLink" ) );

			AddActionInfo( new ActionInfo( "$hyperlinks", "Pattern" ) );
			AddActionInfo( new ActionInfo( "$hyperlinks.dynamic", "Pattern" ) );
			AddActionInfo( new ActionInfo( "$hyperlink_to_new_diagram", "Pattern" ) );

			AddAction( new SaveAsTemplateAction() );
			AddAction( new PatternRegistryAction() );
			AddAction( new DeletePatternAction() );
			AddAction( new HideParticipantsAction() );
			AddAction( new ShowParticipantsAction() );
			// The pattern object's own actions name no diagram: they are offered on the diagrams patterns are created on.
			foreach ( string id in new string[] { "$add_participant.dynamic", "$hide_participants", "$show_participants", "$adelete_pattern" } )
				AddActionInfo( new ActionInfo( id, new string[] { "Pattern" }, MetaInfoConverter.DiagramMetaclasses ) );

			AddActionInfo( new ActionInfo( "$delete",
					      "Pattern" ) );
			AddActionInfo( new ActionInfo( "$cut",
					      "Pattern" ) );
			AddActionInfo( new ActionInfo( "$copy",
					      "Pattern" ) );

			AddActionInfo( new ActionInfo( "$rename_element", "Pattern" ) );
		}
	}
}
