/*
 * Creates a UML node through CreateUmlNodeAction and then gives the new node's reference a fixed
 * background and foreground color. The two shorter constructors chain to the full one, which hands
 * the metaclass, profile and optional link action id to the base and keeps the two colors.
 * CreateReference lets the base build the reference, then writes each color as a property only
 * when that color is not Color.Empty. Passing Color.Empty for a color therefore keeps whatever
 * that property would otherwise hold.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils;

public class BaseCreateNodeActionWithSpecColors : CreateUmlNodeAction
{
  private System.Drawing.Color myBackColor;
  private System.Drawing.Color myForeColor;
  public BaseCreateNodeActionWithSpecColors(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string profile)
    : this(initializer, metaclassToCreate, profile, null, System.Drawing.Color.Empty, System.Drawing.Color.Empty)
  {
  }
  public BaseCreateNodeActionWithSpecColors(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string profile, System.Drawing.Color back, System.Drawing.Color fore)
    : this(initializer, metaclassToCreate, profile, null, back, fore)
  {
  }
  public BaseCreateNodeActionWithSpecColors(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string profile, string linkActionId, System.Drawing.Color back, System.Drawing.Color fore)
    : base(initializer, metaclassToCreate, profile, linkActionId)
  {
    myBackColor = back;
    myForeColor = fore;
  }
  protected override Reference CreateReference(Entity entity, Reference parentReference)
  {
    Reference newReference = base.CreateReference(entity, parentReference);
    if (newReference != null)
    {
      // A VetoException from either write is swallowed so the reference is still returned. Both
      // writes share one try, so a veto on the background write also skips the foreground write.
      try
      {
        if (myBackColor != System.Drawing.Color.Empty)
          newReference.setPropertyValue("background_color", ColorUtils.getColorString(myBackColor));
        if (myForeColor != System.Drawing.Color.Empty)
          newReference.setPropertyValue("foreground_color", ColorUtils.getColorString(myForeColor));
      }
      catch (VetoException)
      {
      }
    }
    return newReference;
  }
}
