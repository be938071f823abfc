/*
 * Builds a fixed set of access and type modifiers for a library class from its reflected Type when
 * the object is constructed. Reads go through the indexer, which answers by membership in that
 * set; the setter, CanSet and Writable refuse every change.
 */
using System;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable()]
  class ClsClassPropertiesLib : SciProperties
  {
    #region Constructor

    public ClsClassPropertiesLib(ClsClassLib c, Type t)
    {
      // The owner must be stored before FillProp runs, because FillProp reads its Kind to choose
      // between static and abstract.
      this._class = c;
      // first, visibility
      this.FillProp(t);
    }


    #endregion
    #region Data

    ClsClassLib _class;

    #region properties

    SciPropertyCollection properties; 
    void FillProp(Type t)
    {
      if (t.IsPublic)
      {
        this.properties.Add(SciProperty.AccessPublic);
      }

      if (t.IsNestedFamily)
      {
        this.properties.Add(SciProperty.AccessProtected);
      }

      // IsNotPublic holds only for top-level non-public types; nested types are matched by the
      // IsNested checks instead.
      if (t.IsNotPublic)
      {
        this.properties.Add(SciProperty.AccessInternal);
      }

      if (t.IsNestedPrivate)
      {
        this.properties.Add(SciProperty.AccessPrivate);
      }

      // The runtime marks a static class as both abstract and sealed. So for a Class kind,
      // abstract plus sealed yields Static and abstract alone yields TypeAbstract.
      if(SciElementKind.Class == this._class.Kind && t.IsAbstract)
      {
        if (t.IsSealed)
        {
          // static class
          this.properties.Add(SciProperty.Static);
        }
        else
        {
          this.properties.Add(SciProperty.TypeAbstract);
        }
      }
      // A sealed type gets TypeFinal unless it was classed as static above: a sealed concrete
      // class gets TypeFinal, a static class does not.
      if (t.IsSealed && !this.properties.Contains(SciProperty.Static))
      {
        this.properties.Add(SciProperty.TypeFinal);
      }
    }

    #endregion

    #endregion

    #region SciProperties Members

    public bool this[SciProperty property]
    {
      get 
      { 
        return this.properties.Contains(property); 
      }
      // Assignments are ignored; the set is fixed once FillProp has run.
      set
      {
      }
    }

    bool SciProperties.CanSet(SciProperty property, bool value)
    {
      return false;
    }

    bool SciProperties.Readable(SciProperty property)
    {
      // Static is not listed, so it reports as unreadable even when present.
      switch(property)
      {
        case Elrevia.SCI.SciProperty.AccessPublic:
        case Elrevia.SCI.SciProperty.AccessPrivate:
        case Elrevia.SCI.SciProperty.AccessProtected:
        case Elrevia.SCI.SciProperty.AccessInternal:
        case Elrevia.SCI.SciProperty.TypeFinal:
        case Elrevia.SCI.SciProperty.TypeAbstract:
          return true;
        default:
          return false;
      }
    }

    bool SciProperties.Writable(SciProperty property)
    {
      return false;
    }

    #endregion
  }
}
