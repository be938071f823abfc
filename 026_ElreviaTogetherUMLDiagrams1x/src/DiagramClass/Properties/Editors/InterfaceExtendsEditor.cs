/*
 * Configures a multi-destination chooser for an interface's generalization links. The constructor
 * fetches the interface destinations allowed for that link in the element's language and makes
 * them selectable and visible. It then adds containers and classes as visible only, and the
 * getters hand these sets to the base editor.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
class InterfaceExtendsEditor : ChooseLinkDestinationsEditor
{
  private const String DIALOG_TITLE = "property.editor.extendsinterfacedlg.title";

  private Hashset VisibleElementsRegClasses = new Hashset();

  private Hashset SelectableElementsRegClasses = new Hashset();


  public InterfaceExtendsEditor(Element element)
    : base("$property.editor.design.interfaceextends_editor", element, DIALOG_TITLE, 15039, "rc:design:GeneralizationLink")
  {
    // Destinations are looked up for interfaces rather than classes, using the element's
    // "$language" value.
    String[] interfaceLinks = ChooseLinkDestinationsEditor.getLinkDestinations("rc:design:Interface", "rc:design:GeneralizationLink", ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
    SelectableElementsRegClasses.AddRange(interfaceLinks);
    VisibleElementsRegClasses.AddRange(interfaceLinks);

    // Namespaces, classes, the project and diagram categories can be browsed but not chosen,
    // unless a name also came back as a destination.
    VisibleElementsRegClasses.AddRange(new String[]{"Project", "rc:design:Namespace", "rc:design:Class", "Category_Diagram"});
  }

  protected override Hashset getVisibleRegClasses()
  {
    return VisibleElementsRegClasses;
  }

  protected override Hashset getSelectableRegClasses()
  {
    return SelectableElementsRegClasses;
  }
}
}
