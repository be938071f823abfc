/*
 * Configures a multi-destination chooser for a class's implementation links. The constructor
 * fetches the class destinations allowed for that link in the element's language and makes them
 * selectable and visible. It also adds container kinds plus classes as visible only, and the
 * getters return these sets to the base editor.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
class ImplementsEditor : ChooseLinkDestinationsEditor
{
  private const String DIALOG_TITLE = "property.editor.implementsdlg.title";

  private Hashset VisibleElementsRegClasses = new Hashset();

  private Hashset SelectableElementsRegClasses = new Hashset();


  public ImplementsEditor(Element element)
    : base("$property.editor.design.classimplements_editor", element, DIALOG_TITLE, 15039, "rc:design:ImplementationLink")
  {
    // The "$language" value of the element's entity limits which destinations come back.
    String[] classLinks = ChooseLinkDestinationsEditor.getLinkDestinations("rc:design:Class", "rc:design:ImplementationLink", ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
    SelectableElementsRegClasses.AddRange(classLinks);
    VisibleElementsRegClasses.AddRange(classLinks);

    // Classes are visible here but selectable only if they were among the destinations fetched
    // above.
    VisibleElementsRegClasses.AddRange(new String[]{"Project", "rc:design:Class", "rc:design:Namespace", "Category_Diagram"});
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
