/*
 * Places a toolbar command that opens the pattern organizer dialog. It is applicable in every
 * context, can run only when the pattern-modify license feature is allowed, and Apply reports
 * success once the dialog call returns.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.DesignPatterns.MetaInfo;

namespace Elrevia.Together.DesignPatterns.Actions
{
  class OrganizerAction : AbstractAction
  {
    public OrganizerAction() {
      ActionInitializer initializer = CreateInitializer();
      Initialize( initializer );
    }

    private AbstractAction.ActionInitializer CreateInitializer() {
      AbstractAction.ActionInitializer retVal
         = new AbstractAction.ActionInitializer();

      ActionUIDescriptor actionUiDescriptor
          = new ActionUIDescriptor( "$patterns", 35 );
      // The title and description text is looked up from DPResources once, when the action is
      // built.
      actionUiDescriptor.SetUIResourceText( ActionUIResource.Title, DPResources.GetString( "dcm_text_pattern_organizer" ), null );
      actionUiDescriptor.SetUIResourceText( ActionUIResource.Description, DPResources.GetString( "action_description_pattern_organizer" ), null );

      retVal.UIDescriptor = actionUiDescriptor;
      retVal.Id = "$pattern_organizer";
      retVal.Kind = ActionKind.Create;
      retVal.UseAreas.Add( ActionUseArea.Toolbar );
      return retVal;
    }

    public override bool Apply( IActionContext context ) {
      PatternManager.RunPatternOrganizerDlg( context );
      return true;
    }

    /// <summary>
    /// This returns true unconditionally, so the command is offered regardless of selection or
    /// diagram, and only the license gate in CanApply can disable it.
    /// </summary>
    public override bool IsApplicable( IActionContext objContext ) {
      return true;
    }

    public override bool CanApply( IActionContext context ) {
      return LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.modify" );
    }

  }
}
