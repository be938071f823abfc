/*
 * Builds the chooser for an artifact's generalization targets. The constructor asks the base
 * editor which kinds Generalization20 may reach from Artifact20 under the element's $language
 * value. It makes those kinds both visible and selectable, then adds three container kinds as
 * visible only. The two overrides hand these sets back to the base editor.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Properties {
  using Properties = Elrevia.Together.UMLDiagrams1x.Common.Properties;

  class ArtifactAncestorEditor : Properties.Editors.ChooseLinkDestinationsEditor {

    private const string DIALOG_TITLE_KEY = "property.editor.artifact.title";

    private Hashset VisibleElementsRegClasses = new Hashset();
    private Hashset SelectableElementsRegClasses = new Hashset();

    public ArtifactAncestorEditor(Element element)
        : base("$property.deployment.artifact_editor", element, DIALOG_TITLE_KEY, 15038, "Generalization20") {
      string[] defaultSourceRegCls = Properties.Editors.ChooseLinkDestinationsEditor.getLinkDestinations("Artifact20", "Generalization20", ModelSearchHelper.GetEntity(element).getPropertyValue("$language"));
      this.SelectableElementsRegClasses.AddRange(defaultSourceRegCls);
      this.VisibleElementsRegClasses.AddRange(defaultSourceRegCls);

      // Containers go into the visible set alone, so they are shown but cannot be picked unless
      // the destination list already held them.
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
