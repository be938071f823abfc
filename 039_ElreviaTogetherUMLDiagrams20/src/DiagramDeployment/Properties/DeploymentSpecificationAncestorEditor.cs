/*
 * Builds the chooser for a deployment specification's generalization targets. Destinations that
 * Generalization20 may reach from DeploymentSpecification20 are looked up using the $language
 * property of the element's entity. They fill both the visible and the selectable set, while three
 * container kinds widen only the visible one. The base editor reads both sets through the two
 * overrides.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Properties {
  using Properties = Elrevia.Together.UMLDiagrams1x.Common.Properties;

  class DeploymentSpecificationAncestorEditor : Properties.Editors.ChooseLinkDestinationsEditor {

    private const string DIALOG_TITLE_KEY = "property.editor.deploymentspecification.title";

    private Hashset VisibleElementsRegClasses = new Hashset();
    private Hashset SelectableElementsRegClasses = new Hashset();

    public DeploymentSpecificationAncestorEditor(Element element)
        : base("$property.deployment.deplspec_editor", element, DIALOG_TITLE_KEY, 15038, "Generalization20") {
      string[] defaultSourceRegCls = Properties.Editors.ChooseLinkDestinationsEditor.getLinkDestinations("DeploymentSpecification20", "Generalization20", ModelSearchHelper.GetEntity(element).getPropertyValue("$language"));
      this.SelectableElementsRegClasses.AddRange(defaultSourceRegCls);
      this.VisibleElementsRegClasses.AddRange(defaultSourceRegCls);

      // Project, namespace and diagram-category containers are added to the visible set only, so
      // they can be shown without becoming choosable targets.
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
