/*
 * Wraps one reflected accessor method (a property get or set, or an event add or remove) as a
 * read-only SCI accessor tied to the compound member that owns it. The constructor fixes kind,
 * name and qualified name once from the MethodInfo and the containing member, and later reads
 * return those stored values. Write, add and remove accessors also expose a synthetic parameter
 * named "value", built fresh on each read, which forwards its type, scope, file, project and
 * language queries back to this accessor and its containing member. Editing operations on both
 * objects are refused or do nothing.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable]
  internal class ClsAccessorLib : ClsElementLib, SciAccessor
  {

    /// <summary>
    /// Casts to the interface so code in this class and in FakeParameter can reach explicitly
    /// implemented members such as ContainingMember.
    /// </summary>
    protected SciAccessor AsSciAccessor
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// Gives access to the explicitly implemented SciRoutine members, which are not callable on the
    /// class type.
    /// </summary>
    protected SciRoutine AsSciRoutine
    {
      get
      {
        return this;
      }
    }
    #region Protected data members

    /// <summary>
    /// Set by the creator: ek_EventAddAccessor or ek_EventRemoveAccessor for events,
    /// ek_PropertyReadAccessor or ek_PropertyWriteAccessor for properties.
    /// </summary>
    private SciElementKind _kind;
    /// <summary>
    /// The property or event that owns this accessor; the constructor dereferences it, so creation
    /// needs a non-null member.
    /// </summary>
    private SciCompoundMember _containingMember;
    #endregion

    #region Constructors
    public ClsAccessorLib(ClsObjectLibSite site, SciCompoundMember containingMember,
                          SciElementKind kind, MethodInfo mi)
      : base(site)
    {
      _containingMember = containingMember;
      _kind = kind;
      // Name turns every '+' into '.', while the qualified name below keeps the raw mi.Name, so
      // the two can differ in that character.
      name = mi.Name.Replace("+", ".");
      // A containing member with qualified name N.C.P and a method get_P give N.C.P.get_P.
      qualifiedName = _containingMember.QualifiedName + '.' + mi.Name;
    }
    #endregion

    #region SciAccessor object Members

    /// <summary>
    /// Write accessors of properties and the add and remove accessors of events
    /// return an implicit parameter named "value"; other accessors return null.
    /// </summary>
    SciParameter SciAccessor.Parameter
    {
      get
      {
        // Kind returns the stored _kind, so the answer is fixed at construction; a new
        // FakeParameter is created on every read, so two reads never return the same object.
        switch (Kind)
        {
          case SciElementKind.ek_PropertyWriteAccessor:
          case SciElementKind.ek_EventAddAccessor:
          case SciElementKind.ek_EventRemoveAccessor:
            return new FakeParameter(this);
          case SciElementKind.ek_NoKind:
          case SciElementKind.ek_PropertyReadAccessor:
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Synthetic "value" parameter with no reflection data of its own; it holds only its owning
    /// accessor and either forwards queries to it or answers fixed values.
    /// </summary>
    private class FakeParameter : SciParameter
    {

      private readonly ClsAccessorLib owner;

      internal FakeParameter(ClsAccessorLib owner)
      {
        this.owner = owner;
      }

      #region SciParameter members

      SciObject SciParameter.Owner
      {
        get
        {
          return owner;
        }
      }

      bool SciVariable.CanSetInitialValue(SciExpression expression)
      {
        return false;
      }

      bool SciVariable.CanSetType(SciType type)
      {
        return false;
      }

      SciExpression SciVariable.InitialValue
      {
        get
        {
          return null;
        }
        set
        {
        }
      }

      SciType SciVariable.Type
      {
        get
        {
          // Uses the containing member's type: the event handler type for events, the property
          // type for properties. The setter ignores its value.
          return owner.AsSciAccessor.ContainingMember.Type;
        }
        set
        {
        }
      }

      #endregion

      SciElementKind SciElement.Kind
      {
        // Fixed kind, whatever accessor owns the parameter.
        get { return SciElementKind.ek_OpenMethodParameter; }
      }

      SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
      {
        return null;
      }

      SciTagList SciElement.TagList
      {
        get { return null; }
      }

      SciProperties SciElement.SciProperties
      {
        get { return null; }
      }

      long SciElement.TimeStamp
      {
        get { return 0L; }
      }

      string SciElement.Name
      {
        get
        {
          return "value";
        }
        set {}
      }

      bool SciElement.Deleted
      {
        get { return false; }
      }

      string SciElement.DeclarationText
      {
        get { return null; }
      }

      bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
      {
        return false;
      }

      /// <summary>
      /// The qualified name is just "value", not prefixed with the owner's name.
      /// </summary>
      string SciElement.QualifiedName
      {
        get { return "value"; }
      }

      bool SciElement.CanSetName(string name)
      {
        return false;
      }

      void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly) {}

      void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement) {}

      void SciElement.VisitReferences(SciReferenceVisitor visitor) {}

      bool SciElement.IsPersistent
      {
        get { return false; }
      }

      bool SciObject.ReadOnly
      {
        get { return true; }
      }

      SciTextPositions SciObject.Positions
      {
        // Returns a newly constructed SciTextPositions on each read.
        get { return new SciTextPositions(); }
      }

      SciObject SciObject.Copy()
      {
        return null;
      }

      SciScope SciObject.ContainingScope
      {
        get
        {
          return owner.AsSciAccessor.ContainingScope;
        }
      }

      SciFile SciObject.ContainingFile
      {
        get
        {
          return owner.AsSciAccessor.ContainingFile;
        }
      }

      bool SciObject.CanReplace(SciObject newObj)
      {
        return false;
      }

      bool SciObject.CanDelete()
      {
        return false;
      }

      SciObject SciObject.Replace(SciObject newObj)
      {
        return null;
      }

      SciObject SciObject.Cut()
      {
        return null;
      }

      void SciObject.Delete() {}

      bool SciObject.CanCut()
      {
        return false;
      }

      SciUserData SciObject.UserData
      {
        // A new UserDataImpl is created on every read rather than held by the parameter.
        get { return new UserDataImpl(); }
      }

      SciProject SciObject.Project
      {
        get { return owner.AsSciAccessor.Project; }
      }

      string SciObject.GetText()
      {
        return null;
      }

      string SciObject.Language
      {
        get { return owner.AsSciAccessor.Language; }
      }

      #region Interface Casters
      private SciParameter AsSciParameter
      {
        get
        {
          return this;
        }
      }

      private SciVariable AsSciVariable
      {
        get
        {
          return this;
        }
      }

      private SciElement AsSciElement
      {
        get
        {
          return this;
        }
      }

      private SciObject AsSciObject
      {
        get
        {
          return this;
        }
      }
      #endregion
    }

    SciCompoundMember SciAccessor.ContainingMember
    {
      get
      {
        return _containingMember;
      }
    }

    bool SciRoutine.CanSetBody(SciCodeBlock value)
    {
      return false;
    }

    /// <summary>
    /// No code block is exposed for a library accessor; assignments are ignored and CanSetBody
    /// answers false.
    /// </summary>
    SciCodeBlock SciRoutine.Body
    {
      get
      {
        return null;
      }
      set {}
    }

    SciScope SciObject.ContainingScope
    {
      get
      {
        // Yields null when there is no containing member; otherwise the accessor shares its
        // member's scope.
        return _containingMember == null ? null : _containingMember.ContainingScope;
      }
    }

    public override string Name
    {
      get
      {
        return name;
      }
      // Renaming is ignored.
      set
      {
      }
    }

    public override SciElementKind Kind
    {
      get
      {
        return _kind;
      }
    }
    #endregion

    private readonly string name;
    /// <summary>
    /// Returns the value computed once in the constructor.
    /// </summary>
    public override string GetQualifiedName()
    {
      return qualifiedName;
    }
    private readonly string qualifiedName;

    SciProperties SciElement.SciProperties
    {
      get
      {
        // A new empty properties object is returned on each read.
        return new SourcePropertiesEmpty();
      }
    }
  }
}
