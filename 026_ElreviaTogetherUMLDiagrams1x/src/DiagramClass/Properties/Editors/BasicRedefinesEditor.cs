/*
 * Provides property editors that let a user pick which members an operation or attribute
 * redefines. The candidate roots are every class reachable from the member's owning class through
 * generalization and implementation links. BasicRedefinesEditor walks those links recursively in
 * getRoots. Each concrete subclass supplies the link metaclasses to follow and the reg classes
 * that may be shown and chosen. Both subclasses fill these sets in their constructors from
 * getLinkDestinations, filtered by the owning element's "$language" value.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
  public abstract class BasicRedefinesEditor : ChooseLinkDestinationsEditor
  {
    private const string DIALOG_TITLE_KEY =
      "property.editor.redefinesdlg.title";

    public BasicRedefinesEditor(Element element, string linkRegClass) :
      base("$property.editor.design.redefines_editor",
      element, DIALOG_TITLE_KEY,
      15039, linkRegClass)
    {}

    /// <summary>
    /// Starts the walk at the edited member's parent, which must be an Entity. The starting class
    /// is not added itself, so if C generalizes B and B implements I, the result is {B, I}.
    /// Duplicates collapse because roots is a set.
    /// </summary>
    protected override ICollection getRoots()
    {
      Hashset roots = new Hashset();
      collectRoots( ( Entity ) EditedElement.getParent(), roots,
        new Hashset());
      return roots;
    }

    private void collectRoots( Entity clazz, Hashset roots,
      Hashset classes)
    {
      // The visited set stops the recursion on cycles: if B in turn generalized C, C would be
      // added to roots but not walked again.
      if (classes.Contains(clazz))
        return;
      classes.Add(clazz);
      Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration feeder =
        clazz.childEntities();
      while( feeder.hasMoreElements())
      {
        Entity child = feeder.next();
        string metaclass = child.getUniqueName().getMetaclass();
        if (getLinkToDestinationsMetaclasses().Contains(metaclass))
        {
          // The cast to Link assumes every metaclass in the set names a link type; a destination
          // that is not an Entity is skipped.
          Entity clazzRedefined = ((Link)child).Destination as Entity;
          if (clazzRedefined != null)
          {
            roots.Add(clazzRedefined);
            collectRoots(clazzRedefined, roots, classes);
          }
        }
      }
    }

    protected abstract Hashset getLinkToDestinationsMetaclasses();

  }

  class OperationRedefinesEditor: BasicRedefinesEditor
  {
    public OperationRedefinesEditor(Element element) :
      base(element, "RedefinesLink20")
    {
      // Operations and attributes differ only in the source reg class passed here. The same
      // resulting list is used for both the visible and the selectable elements.
      string[] regClses = ChooseLinkDestinationsEditor.getLinkDestinations(
        "rc:design:Operation",
        "RedefinesLink20",
        ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
      SelectableElementsRegClasses.AddRange( regClses );
      VisibleElementsRegClasses.AddRange( regClses );
      LinkToDestinationsMetaclasses.AddRange(
        new string[] {"Implementation Link", "Generalization Link"});
    }

    private Hashset VisibleElementsRegClasses = new Hashset();
    private Hashset SelectableElementsRegClasses = new Hashset();
    Hashset LinkToDestinationsMetaclasses = new Hashset();

    protected override Hashset getVisibleRegClasses()
    {
      return VisibleElementsRegClasses;
    }

    protected override Hashset getSelectableRegClasses()
    {
      return SelectableElementsRegClasses;
    }

    protected override Hashset getLinkToDestinationsMetaclasses()
    {
      return LinkToDestinationsMetaclasses;
    }

  }

  class AttributeRedefinesEditor: BasicRedefinesEditor
  {
    public AttributeRedefinesEditor(Element element) :
      base(element, "RedefinesLink20") 
    {
      string[] regClses = ChooseLinkDestinationsEditor.getLinkDestinations(
        "rc:design:Attribute",
        "RedefinesLink20",
        ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue("$language"));
      SelectableElementsRegClasses.AddRange( regClses );
      VisibleElementsRegClasses.AddRange( regClses );
      LinkToDestinationsMetaclasses.AddRange(
        new string[] {"Implementation Link", "Generalization Link"});
    }

    private Hashset VisibleElementsRegClasses = new Hashset();
    private Hashset SelectableElementsRegClasses = new Hashset();
    Hashset LinkToDestinationsMetaclasses = new Hashset();


    protected override Hashset getVisibleRegClasses()
    {
      return VisibleElementsRegClasses;
    }

    protected override Hashset getSelectableRegClasses()
    {
      return SelectableElementsRegClasses;
    }

    protected override Hashset getLinkToDestinationsMetaclasses()
    {
      return LinkToDestinationsMetaclasses;
    }
  }
}
