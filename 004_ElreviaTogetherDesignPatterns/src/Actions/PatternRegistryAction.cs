using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.DesignPatterns.UI;

namespace Elrevia.Together.DesignPatterns.Actions
{
  /// <summary>
  /// Opens the pattern registry dialog; the IDE's Tools menu (032 MenuHelper) finds it by its id.
  /// Like the organizer it is enabled only by the modify licence.
  /// </summary>
  class PatternRegistryAction : AbstractAction
  {
    public PatternRegistryAction() {
      AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();
      ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor( "$patterns", 36 );
      actionUiDescriptor.SetUIResourceText( ActionUIResource.Title, DPResources.GetString( "dcm_text_pattern_registry" ), null );
      actionUiDescriptor.SetUIResourceText( ActionUIResource.Description, DPResources.GetString( "action_description_pattern_registry" ), null );
      initializer.UIDescriptor = actionUiDescriptor;
      initializer.Id = "$pattern_registry";
      initializer.UseAreas.Add( ActionUseArea.Menu );
      Initialize( initializer );
    }

    public override bool Apply( IActionContext context ) {
      using ( PatternRegistryDialog dialog = new PatternRegistryDialog( null ) ) {
        dialog.ShowDialog();
      }
      return true;
    }

    public override bool IsApplicable( IActionContext objContext ) {
      return true;
    }

    public override bool CanApply( IActionContext context ) {
      return LicenseManagerAccess.LicenseManager.IsFeatureAllowed( "license.pattern.modify" );
    }
  }
}
