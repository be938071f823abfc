/*
 * Configures a single-destination chooser for a class's generalization link. The constructor
 * fetches the class destinations allowed for that link in the element's language and makes them
 * both selectable and visible. It then adds container kinds that are visible only, and the two
 * getters hand these sets to the base editor.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
class ClassExtendsEditor : ChooseLinkDestinationEditor
{
  private const String DIALOG_TITLE = "property.editor.extendsdlg.title";

  private Hashset VisibleElementsRegClasses = new Hashset();

  private Hashset SelectableElementsRegClasses = new Hashset();


  public ClassExtendsEditor(Element element)
    : base("$property.editor.design.classextends_editor", element, DIALOG_TITLE, 15038, "rc:design:GeneralizationLink")
  {

    // The element's entity is cast to PropertyMap to read its "$language" value, which narrows the
    // destinations to that language.
    String[] classLinks = ChooseLinkDestinationEditor.getLinkDestinations("rc:design:Class", "rc:design:GeneralizationLink", ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
    SelectableElementsRegClasses.AddRange(classLinks);
    VisibleElementsRegClasses.AddRange(classLinks);

    // These kinds are shown but can't be chosen, unless one was also returned as a destination
    // above.
    VisibleElementsRegClasses.AddRange(new String[]{"Project", "rc:design:Namespace", "Category_Diagram"});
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
