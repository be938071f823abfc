/*
 * Wraps a reflected PropertyInfo as a read-only SCI property of its owning class. The constructor
 * fixes name, properties object, accessor list and type; the qualified name is rebuilt from the
 * owner and Name on each call. Every lookup of a get or set method sits in its own try block, so a
 * failure on one side only drops that side. RestoreSite passes a new site to each accessor before
 * the base class restores its own.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable]
  internal class ClsCompoundMemberPropertyLib : ClsCompoundMemberLib, SciElement
  {

    #region Protected data members

    private System.Collections.ArrayList _accessors;

    #endregion

    public ClsCompoundMemberPropertyLib(ClsObjectLibSite site,
        SciClass owner, PropertyInfo propi)
      : base(site,owner)
    {
      // Every '+' in the reflection name becomes '.'.
      name = propi.Name.Replace("+", ".");
      prop = new ClsPropertyPropertiesLib(this, propi);

      _accessors = createAccessors(propi);
      type = new ClsTypeLib(Site, this, propi.PropertyType);
    }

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
    /// <summary>
    /// Prefers the get method and falls back to the set method when there is no getter or its
    /// lookup threw; a write-only property yields its setter, and null comes back only when both
    /// are missing or both lookups fail.
    /// </summary>
    internal static MethodInfo getAccessorToReadProps(PropertyInfo propi)
    {
      MethodInfo res = null;
      try
      {
        res = propi.GetGetMethod(true);
      }
      catch (Exception)
      {
        //ignore GetMethod failures
      }
      try
      {
        if (null == res)
        {
          res = propi.GetSetMethod(true);
        }
      }
      catch (Exception)
      {
        //ignore SetMethod failures
      }
      return res;
	}
	#endregion

    #region ClsCompoundMemberLib specific methods
    internal override bool IsDefault(object o)
    {
      // Looks for a DefaultMemberAttribute declared directly on the property's declaring type (not
      // inherited) whose MemberName exactly matches the property name; [DefaultMember("Item")]
      // with a property named Item gives true.
      PropertyInfo pi = (PropertyInfo)o;
      //To be default then this properties type must be annotated with DefaultMemberAttribute.
      //Using the string of the name of the property as the memeberName.
       object[] attrs = pi.DeclaringType.GetCustomAttributes(
                      typeof(DefaultMemberAttribute), false);

       foreach (DefaultMemberAttribute attr in attrs)
      {
        if (attr.MemberName.Equals(pi.Name))
          return true;
      }
      return false;
    }

    internal override MethodInfo GetAccessorToReadProps(object o)
    {

      PropertyInfo pi = (PropertyInfo)o;
      return getAccessorToReadProps(pi);
     }

    /// <summary>
    /// Adds the read accessor first, then the write accessor; true includes non-public methods, and
    /// a failure fetching the getter still lets the setter be added.
    /// </summary>
    private ArrayList createAccessors(PropertyInfo p)
    {
      ArrayList res = new ArrayList();

      try
      {
        MethodInfo mi = p.GetGetMethod(true);
        if (null != mi)
        {
          res.Add(new ClsAccessorLib(Site, this, SciElementKind.ek_PropertyReadAccessor,
                                                       mi));
        }
      }
      catch (Exception)
      {
        //ignore GetMethod failures
      }

      try
      {
        MethodInfo mi = p.GetSetMethod(true);
        if (null != mi)
        {
          res.Add(new ClsAccessorLib(Site, this, SciElementKind.ek_PropertyWriteAccessor,
                                                       mi));
        }
      }
      catch (Exception)
      {
        //ignore SetMethod failures
      }

      return res;
    }

    #endregion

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
      }
    }

    public override SciElementKind Kind
    {
      get
      {
        return SciElementKind.ek_Property;
      }
    }

    #endregion SciCompoundMember members

    SciProperties SciElement.SciProperties
    {
      get
      {
        return prop;
      }
    }

    private readonly SciProperties prop;

    private readonly string name;
    public override string GetQualifiedName()
    {
      // Built on each call; with owner N.C and Name P it gives N.C.P.
      return _owner.QualifiedName + "." + Name;
    }

    private readonly SciType type;
  }
}
