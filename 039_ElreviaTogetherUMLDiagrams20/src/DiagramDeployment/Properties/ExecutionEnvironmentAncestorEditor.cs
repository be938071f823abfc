/*
 * Builds the chooser for an execution environment's generalization targets. Allowed destinations
 * for Generalization20 from ExecutionEnvironment20 come from the base editor's lookup, keyed by
 * the $language property of the element's entity. Those destinations become both visible and
 * selectable, and three container kinds are added as visible only. The overrides expose both sets
 * to the base editor.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Properties {
  using Properties = Elrevia.Together.UMLDiagrams1x.Common.Properties;

  class ExecutionEnvironmentAncestorEditor : Properties.Editors.ChooseLinkDestinationsEditor {

    private const string DIALOG_TITLE_KEY = "property.editor.execenv.title";

    private Hashset VisibleElementsRegClasses = new Hashset();
    private Hashset SelectableElementsRegClasses = new Hashset();

    public ExecutionEnvironmentAncestorEditor(Element element)
        : base("$property.deployment.execenv_editor", element, DIALOG_TITLE_KEY, 15038, "Generalization20") {
      string[] defaultSourceRegCls = Properties.Editors.ChooseLinkDestinationsEditor.getLinkDestinations("ExecutionEnvironment20", "Generalization20", ModelSearchHelper.GetEntity(element).getPropertyValue("$language"));
      this.SelectableElementsRegClasses.AddRange(defaultSourceRegCls);
      this.VisibleElementsRegClasses.AddRange(defaultSourceRegCls);

      // Only the visible set gains these containers, so the selectable set still holds just the
      // looked-up destinations.
      string[] containersRegCls = { "Project", "rc:design:Namespace20", "Category_Diagram" };
      this.VisibleElementsRegClasses.AddRange(containersRegCls);
    }

    protected override Hashset getVisibleRegClasses() {
      return this.VisibleElementsRegClasses;
    }

    protected override Hashset getSelectableRegClasses() {
      return this.SelectableElementsRegClasses;
    }
  }
}
