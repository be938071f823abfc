/*
 * Wraps a reflected EventInfo as a read-only SCI event member of its owning class. The constructor
 * builds the properties object, name, qualified name, handler type and accessor list once; later
 * reads return those stored values. RestoreSite pushes a new site to each accessor before the base
 * class restores its own.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable]
  internal class ClsCompoundMemberEventLib : ClsCompoundMemberLib, SciElement
  {
    #region Protected data members

    private System.Collections.ArrayList _accessors;

    #endregion

    #region Constructors

    public ClsCompoundMemberEventLib(ClsObjectLibSite site, SciClass owner, EventInfo ei)
      : base(site, owner)
    {

      prop = new ClsPropertyPropertiesLib(this, ei);
   
      name = ei.Name.Replace("+", ".");
      // _owner is already set here because the base constructor runs first. The qualified name
      // keeps the raw event name, unlike Name.
      qualifiedName = _owner.QualifiedName + '.' + ei.Name;
      
      // Each accessor's synthetic "value" parameter reports this handler type.
      type = new ClsTypeLib(Site, this, ei.EventHandlerType);
      
      // Accessors are built last; each ClsAccessorLib constructor reads this member's
      // QualifiedName at once.
      _accessors = createAccessors(ei);
    }

    #endregion

    #region Restore

    internal override void RestoreSite(ClsObjectLibSite site)
    {

      foreach (ClsObjectLib oli in _accessors)
      {
        oli.RestoreSite(site);
      }

      base.RestoreSite(site);
    }

    #endregion

    #region Initialization

    private System.Collections.ArrayList createAccessors(EventInfo ei)
    {
      System.Collections.ArrayList res = new System.Collections.ArrayList();

      // Passing true includes non-public accessor methods; a missing add or remove method is
      // skipped, so the list holds zero, one or two entries, add first.
      MethodInfo mi = ei.GetAddMethod(true);

      if (null != mi)
      {
        res.Add(new ClsAccessorLib(Site, this, SciElementKind.ek_EventAddAccessor, mi));
      }

      mi = ei.GetRemoveMethod(true);

      if (null != mi)
      {
        res.Add(new ClsAccessorLib(Site, this, SciElementKind.ek_EventRemoveAccessor, mi));
      }

      return res;
    }

    #region ClsCompoundMemberLib specific methods

    internal override MethodInfo GetAccessorToReadProps(object o)
    {

      // Properties are read from the add method, which is null when the event has none.
      MethodInfo mi = ((EventInfo)o).GetAddMethod(true);

      return mi;
    }

    internal override bool IsDefault(object o)
    {
      // An event is never treated as a default member.
      return false;
    }
    #endregion
    #endregion Initialization

    #region SciCompoundMember members

    public override System.Collections.IEnumerable Accessors
    {
      get
      {
        // Returns a copy, so callers cannot change the internal list.
        return new System.Collections.ArrayList(_accessors);
      }
    }

    public override SciType Type
    {
      get
      {
        return type;
      }
      set
      {
      }
    }


    public override string Name
    {
      get
      {
        return name;
      }
      set
      {
        // Can't change member name
      }
    }

    public override SciElementKind Kind
    {
      get
      {
        return SciElementKind.ek_Event;
      }
    }

    SciProperties SciElement.SciProperties
    {
      get
      {
        return prop;
      }
    }

    bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      return false;
    }

    SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor,
                                 bool before)
    {
      return null;
    }
    #endregion SciCompoundMember members

    private readonly SciProperties prop;
    private readonly string name;
    private readonly string qualifiedName;
    private readonly SciType type;

    public override string GetQualifiedName()
    {
      return qualifiedName;
    }

  }
}
