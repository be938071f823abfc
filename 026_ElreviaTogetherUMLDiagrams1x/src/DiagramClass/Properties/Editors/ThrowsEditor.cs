/*
 * Lets the user choose the exception types an operation raises through "RaisedExceptionLink"
 * links. Only the language-specific destination reg classes can be selected. Project, namespace
 * and category diagram elements are also visible in the chooser but cannot be selected.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
  class ThrowsEditor: ChooseLinkDestinationsEditor
  {
    private Hashset VisibleElementsRegClasses = new Hashset();

    private Hashset SelectableElementsRegClasses = new Hashset();

    public ThrowsEditor(Element element):base(
      "$property.editor.design.throws_editor",
      element, THROWS_DIALOG_TITLE, 15039
      ,"RaisedExceptionLink")
    {
      // The list depends on the operation's "$language" value, so it is built per editor instance.
      string[] regClses = ChooseLinkDestinationsEditor.getLinkDestinations(
        "rc:design:Operation",
        "RaisedExceptionLink",
        ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
      SelectableElementsRegClasses.AddRange( regClses );
      VisibleElementsRegClasses.AddRange( regClses );
      VisibleElementsRegClasses.AddRange( new string[] {"Project", "rc:design:Namespace", "Category_Diagram" });
    }

    protected override Hashset getVisibleRegClasses()
    {
      return VisibleElementsRegClasses;
    }

    protected override Hashset getSelectableRegClasses()
    {
      return SelectableElementsRegClasses;
    }

    private const string THROWS_DIALOG_TITLE = "property.editor.throwsdlg.title";
  }
}
