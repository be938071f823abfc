/*
 * Presents types loaded through reflection as read-only code-model elements. ClsObjectLib supplies
 * the shared object behaviour: the language is "msil", the project comes from the site, mutation
 * checks return false, and calls it cannot serve are reported through
 * ClsLibImplState.IndicateState before returning null or doing nothing. ClsElementLib adds the
 * element and qualified-name surface. ClsClassLib wraps one type, identified by a ClrQn that the
 * site resolves back to a Type on each access. Its members and generic parameters are built lazily
 * the first time they are enumerated, and each instance needs Initialize(t) after construction
 * before its inheritance lists and properties are set. StructImplicitConstructor stands for a
 * parameterless constructor and forwards most queries to its owning class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.Instantiations;

namespace Elrevia.SCI.Impl.MSIL
{
// ReSharper disable RedundantExplicitArrayCreation
public class StubEmptyEnumerable
{
  /// <summary>
  /// Each read builds a new empty ArrayList, so no caller shares or sees another caller's sequence.
  /// </summary>
  static internal IEnumerable Instance { get { return new ArrayList(); } }
}

/// <summary>
/// The site and user-data fields are NonSerialized. A deserialized instance therefore has a null
/// site until RestoreSite runs, and it builds its user data afresh on first access.
/// </summary>
[Serializable]
class ClsObjectLib : SciObject
{
  #region Site management
  /// <summary>
  /// Link back to the owning library. Project lookup, type resolution and qualified-name creation
  /// all go through it.
  /// </summary>
  [NonSerialized] ClsObjectLibSite mySite = null;
  [NonSerialized] UserDataImpl     clsUserData = null;

  /// <summary>
  /// A null site is rejected here with NullReferenceException, so every constructed instance starts
  /// with a site. RestoreSite does no such check.
  /// </summary>
  internal ClsObjectLib(ClsObjectLibSite site)
  {
    if (site == null) throw new NullReferenceException();
    mySite = site;
  }

  /// <summary>
  /// Overridable accessor. All library lookups in the derived classes read the site through this
  /// property rather than the field.
  /// </summary>
  protected internal virtual ClsObjectLibSite Site { get { return mySite; } }

  internal virtual void RestoreSite(ClsObjectLibSite site)
  {
    mySite = site;
  }
  #endregion
  #region SciObject Members

  String SciObject.Language
  {
    get
    {
      return "msil";
    }
  }

  SciProject SciObject.Project
  {
    get
    {
      return Site.SciProject;
    }
  }

  SciFile SciObject.ContainingFile
  {
    get
    {
      // Elements read from compiled metadata have no source file. The call reports NotSupported
      // and returns null.
      ClsLibImplState.IndicateState(ImplState.NotSupported,ImplAction.ReturnNull);
      return null;
    }
  }

  SciScope SciObject.ContainingScope
  {
    get
    {
      // Members answer with their declaring class. Every other object reports NotImplemented and
      // gets null.
      if (this is SciMember)
      {
        return (this as SciMember).ContainingClass;
      }

      ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
      return null;
    }
  }

  SciTextPositions SciObject.Positions
  {
    get
    {
      // Zero-length span at offset 0, since there is no source text to point into.
      return new SciTextPositions { StartOffset = 0, EndOffset = 0 };
    }
  }

  String SciObject.GetText()
  {
    ClsLibImplState.IndicateState (ImplState.NotSupported,ImplAction.ReturnNull);
    return null;
  }

  bool SciObject.ReadOnly
  {
    get
    {
      return true;
    }
  }

  SciUserData SciObject.UserData
  {
    get
    {
      // Created on first access and kept for later reads of the same instance.
      if (clsUserData == null)
      {
        clsUserData = new UserDataImpl();
      }
      return clsUserData;
    }
  }

  SciObject SciObject.Copy()
  {
    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
    return null;
  }

  SciObject SciObject.Cut()
  {
    // CanCut returns false, so Cut exits at this guard with null and never reaches the state
    // report below. Delete and Replace use the same guard pattern.
    if (!this.AsSciObject.CanCut()) { return null; }

    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
    return null;
  }

  bool SciObject.CanCut()
  {
    return false;
  }

  void SciObject.Delete()
  {
    if (!this.AsSciObject.CanDelete()) { return; }

    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.DoNothing);
  }

  bool SciObject.CanDelete()
  {
    return false;
  }

  SciObject SciObject.Replace(SciObject newObj)
  {
    if (!this.AsSciObject.CanReplace(newObj)) { return null; }

    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.ReturnNull);
    return null;
  }

  bool SciObject.CanReplace(SciObject newObj)
  {
    return false;
  }

  #endregion

  /// <summary>
  /// Explicit interface members cannot be called on this directly. Reading them through this
  /// interface-typed view reaches the explicit implementations.
  /// </summary>
  SciObject AsSciObject
  {
    get{ return this; }
  }

}

/// <summary>
/// Subclasses supply the qualified name, kind and name. Both SciQualified.QualifiedName and
/// SciElement.QualifiedName route to GetQualifiedName.
/// </summary>
[Serializable]
abstract class ClsElementLib : ClsObjectLib, SciElement, SciQualified
{
  #region ClsObjectLib Members
  #region ClsQn Members
  public abstract string GetQualifiedName();
  public abstract SciElementKind Kind
  {
    get;
  }
  public abstract string Name
  {
    get;
    set;
  }
  #endregion
  #endregion

  #region ClsElementLib methods
  internal ClsElementLib(ClsObjectLibSite site)
    : base(site)
  {
  }
  #endregion

  #region ClsQn Members

  string SciQualified.QualifiedName
  {
    get
    {
      return GetQualifiedName();
    }
  }

  /// <summary>
  /// Left empty because these elements are never deleted; SciElement.Deleted stays false.
  /// </summary>
  void SciQualified.MarkDeleted()
  {
  }

  #endregion
  #region SciElement Members

  public IEnumerable Objects
  {
    get
    {
      // Reports NotImplemented and hands back a fresh empty list rather than null. ClsClassLib
      // answers SciContainer.Objects with its real members instead.
      ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnEmptyStubEnumerable);
      return StubEmptyEnumerable.Instance;
    }
  }

  public SciObject Paste(SciObject obj, SciObject anchor, bool before)
  {
    // CanPaste is constantly false, so this returns null at the guard.
    if (!CanPaste(obj,anchor,before)) { return null; }

    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
    return null;
  }

  public bool CanPaste(SciObject obj, SciObject anchor, bool before)
  {
    return false;
  }
  #endregion
  #region SciElement Members

  string SciElement.QualifiedName
  {
    get
    {
      return GetQualifiedName();
    }
  }

  SciTagList SciElement.TagList
  {
    get
    {
      // A new ClsTagListLib is built on every read; nothing is cached.
      return new ClsTagListLib(); 
    }
  }

  SciProperties SciElement.SciProperties
  {
    get
    {
      ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
      return null;
    }
  }

  String SciElement.DeclarationText
  {
    get
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported,ImplAction.ReturnNull);
      return null;
    }
  }

  bool SciElement.Deleted
  {
    get
    {
      return false;
    }
  }

  long SciElement.TimeStamp
  {
    get
    {
      // The reported action says ReturnNull, but a long cannot be null, so 0 is what callers
      // receive.
      ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.ReturnNull);
      return 0;
    }
  }


  void SciElement.VisitReferences(SciReferenceVisitor visitor)
  {
    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
  {
    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
  {
    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.DoNothing);
  }

  bool SciElement.CanSetName(String name)
  {
    return false;
  }

  bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
  {
    return false;
  }

  SciElement SciElement.MoveTo (SciContainer targetContainer, SciObject anchor, bool before )
  {
    return null;
  }

  /// <summary>
  /// Library elements report themselves persistent, while StructImplicitConstructor reports false.
  /// </summary>
  bool SciElement.IsPersistent { get { return true; } }
  #endregion

  SciElement AsSciElement
  {
    get{ return this; }
  }

}

/// <summary>
/// Wraps one type as a class, interface, enum, struct, delegate or module. Nested types become
/// child ClsClassLib objects whose outer class is this instance.
/// </summary>
[Serializable]
class ClsClassLib : ClsElementLib, SciClass, SciContainer, SciTemplateEx
{
  /// <summary>
  /// Full type name that the VB compiler puts on modules. Attribute ToString gives the type's full
  /// name by default, and that result is compared against this string.
  /// </summary>
  internal const string STANDARD_MODULE = "Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute";

  /// <summary>
  /// Null until the objects property first builds the member list. After that it is reused and
  /// walked by RestoreSite.
  /// </summary>
  private ArrayList _members=null;
  private ClsInheritanceListLib _implementsList=null;
  private ClsInheritanceListLib _extendsList=null;
  private readonly string name;
  private readonly string namespaceName;
  private SciElementKind kind;
  private SciProperties prop;
  private ClsClassLib _outerClass;
  /// <summary>
  /// Key from which the Type property re-resolves the reflected type through the site on every
  /// access.
  /// </summary>
  readonly private ClrQn clrQn;
  /// <summary>
  /// Filled once by TemplateParameters and then reused.
  /// </summary>
  private ArrayList templataParams;

  #region create-Stuff

  internal ClsClassLib(ClsObjectLibSite site, Type t, ClsClassLib outerClass) : base(site)
  {
    clrQn = Site.QuailifiedNameOf(t);
    
    // With no outer class passed in, a nested type looks up its declaring type's wrapper through
    // the site. Top-level types, and types whose declaring type gets no qualified name, keep a
    // null outer class.
    if (outerClass == null)
    {
      Type containingType = t.DeclaringType;
      if (null != containingType)
      {
        ClrQn outerQn = Site.QuailifiedNameOf(containingType);
        if (outerQn != null)
          _outerClass = (ClsClassLib) Site.FindLibClass(outerQn);
      }
    }
    else
    {
      _outerClass=outerClass;
    }
    namespaceName = CreateNamespaceName (t);
    kind = CreateKind(t);
    String n = t.Name;
    // Strips the generic arity suffix: "Dictionary`2" becomes "Dictionary". A name whose backtick
    // sits at index 0 is kept whole.
    int ix = n.IndexOf( '`' );
    if (ix >0)
    {
      name = n.Substring(0, ix);
    }
    else
    {
      name = n;
    }


  }

  /// <summary>
  /// Must run after the constructor. Until it does, ExtendsList, ImplementsList and SciProperties
  /// are null. The two lists differ only in the boolean flag.
  /// </summary>
  protected internal virtual void Initialize(Type t)
  {
    _extendsList = new ClsInheritanceListLib(this, false, t);
    _implementsList = new ClsInheritanceListLib(this, true, t);
    prop = new ClsClassPropertiesLib(this, t);
  }

  #endregion

  #region Methods for the Initial Project Stub

  internal SciMethod GetImplicitConstructor()
  {
    // Returns a new wrapper on every call.
    return new StructImplicitConstructor(this);
  }

  internal override void RestoreSite (ClsObjectLibSite site)
  {
    // Only members already built are updated. Members created later receive the current Site from
    // createMember.
    if (_members != null)
      foreach (ClsObjectLib obj in _members)
        obj.RestoreSite (site);

    base.RestoreSite (site);
  }

  private string CreateNamespaceName(Type myType)
  {
    if (myType.Namespace != null)
    {
      return myType.Namespace;
    }
    // Types in the global namespace get "" rather than null.
    return "";
  }

  /// <summary>
  /// Gathers methods, constructors, properties, events and fields in that order. Each category sits
  /// in its own try, so a failing reflection call drops only that category. Every gathered member
  /// is then filtered and wrapped, and nested types are appended last.
  /// </summary>
  private ArrayList createMembers()
  {
    ArrayList members = new ArrayList();
    ArrayList memberInfos = new ArrayList();
    Type myType = Type;

    // DeclaredOnly leaves out inherited methods, properties, events and fields.
    BindingFlags bf = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                      BindingFlags.NonPublic;
    try
    {
      MemberInfo[] methods = myType.GetMethods(bf);
      for (int i = 0; i < methods.Length; i++)
        memberInfos.Add(methods[i]);
    }
    catch (Exception)
    {
    }

    // Constructors are queried without DeclaredOnly. The DeclaringType check in the loop below
    // still filters the results.
    BindingFlags bfc = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                       BindingFlags.NonPublic;
    // Declared only does not work for constructors - why?
    try
    {
      ConstructorInfo[] constructors = myType.GetConstructors(bfc);
      for (int i = 0; i < constructors.Length; i++)
        memberInfos.Add(constructors[i]);
    }
    catch
    {
    }


    try
    {
      MemberInfo[] pinfos = myType.GetProperties(bf);
      for (int i = 0; i < pinfos.Length; i++)
        memberInfos.Add(pinfos[i]);
    }
    catch
    {
    }

    try
    {
      MemberInfo[] einfos = myType.GetEvents(bf);
      for (int i = 0; i < einfos.Length; i++)
        memberInfos.Add(einfos[i]);
    }
    catch
    {
    }

    try
    {
      MemberInfo[] finfos = myType.GetFields(bf);
      for (int i = 0; i < finfos.Length; i++)
        memberInfos.Add(finfos[i]);
    }
    catch
    {
    }

    foreach (MemberInfo mi in memberInfos)
    {
      // Skips any member whose declaring type is not this exact type.
      if (mi.DeclaringType != myType) continue;
      // The visibility filter applies only while the library is set to hide members not visible
      // outside their assembly.
      if (ClsProjectLibrary.IsNotVisibleOutsideAssemblyHidden &&
          ! ClsProjectLibrary.IsVisibleOutsideAssembly(mi))
        continue;
      SciElement member = createMember(mi);
      // createMember returns null for special-name methods, unhandled member kinds and wrapping
      // failures, so those entries are dropped.
      if (member != null)
        members.Add(member);
    }

    // now the nested types (similar to members).
    // but we don't need to check DeclaringType because nested types get automatically initialized.
    try
    {
      Type[] nestedTypes = myType.GetNestedTypes(bf);
      for (int i = 0; i < nestedTypes.Length; i++)
      {
        if (ClsProjectLibrary.IsNotVisibleOutsideAssemblyHidden &&
            !ClsProjectLibrary.IsVisibleOutsideAssembly(nestedTypes[i]))
          continue;
        // Each nested wrapper is added before its Initialize runs. If Initialize throws, that
        // wrapper stays in the list, and the remaining nested types are skipped because the catch
        // sits outside the loop.
        ClsClassLib member = ClsProjectLibrary.CreateSciElement( Site, nestedTypes[i], this );
        members.Add(member);
        member.Initialize(nestedTypes[i]);
      }
    }
    catch
    {
    }
    return members;
  }

  private SciElement createMember(MemberInfo mi)
  {
    SciElement result = null;

    try
    {
      switch (mi.MemberType)
      {
        case MemberTypes.Method:
          MethodInfo methodinfo = (MethodInfo)mi;
          // IsSpecialName is set on property accessors, event add/remove methods and operator
          // methods. Those are left out here, since properties and events are wrapped whole below.
          if (!methodinfo.IsSpecialName)
          {
            result = new ClsMethodLib(Site, this, methodinfo);
          }
          break;

        case MemberTypes.Constructor:
          ConstructorInfo ctorinfo = (ConstructorInfo)mi;
          result = new ClsMethodLib(Site, this, ctorinfo);
          break;

        case MemberTypes.Field:
          FieldInfo finfo = (FieldInfo)mi;
          result = new ClsFieldLib(Site, this, finfo);
          break;

        case MemberTypes.Property:
          PropertyInfo pinfo = (PropertyInfo)mi;
          result = new ClsCompoundMemberIndexerLib(Site, this, pinfo);
          break;

        case MemberTypes.Event:
          EventInfo einfo = (EventInfo)mi;
          result = new ClsCompoundMemberEventLib(Site, this, einfo);
          break;

        // Any other member kind yields null and is dropped by the caller.
        default:
// ReSharper disable once RedundantAssignment
          result = null;
          break;

      }
    }
    catch (Exception)
    {
    }

    return result;
  }

  /// <summary>
  /// Searches Members in order with exact, case-sensitive string equality on the qualified name. It
  /// returns the first match or null, and it triggers member creation if that has not happened yet.
  /// </summary>
  internal SciMember FindMember(String memberQn)
  {
    foreach (SciMember m in AsSciClass.Members)
      if (m.QualifiedName.Equals(memberQn ))
        return m;
    return null;
  }
  #endregion

  #region AssMethods
  public Type Type { 
    get { 
      // Resolved through the site on each read instead of being stored, so the wrapper holds only
      // the ClrQn.
      return Site.FindType(clrQn); 
    }
  }


  #endregion

  #region Type classification on kinds

  private SciClass AsSciClass
  {
    get { return this; }
  }

  private SciElementKind CreateKind(Type myType)
  {
    // here we can chect if myType has to be enum, module, etc ... 
    TypeKind tk = Site.ClassifyType(myType);
    SciElementKind ek = TypeKindToSciKind(tk);
    // Promotes a class that carries the module attribute. A VB module is compiled as a class with
    // StandardModuleAttribute and so becomes SC_ELEMKIND_MODULE.
    if(ek == SciElementKind.SC_ELEMKIND_CLASS && HasModuleNetAttribute(myType))
    {
      ek = SciElementKind.SC_ELEMKIND_MODULE;
    }

    return ek;
  }

  private bool HasModuleNetAttribute(Type myType)
  {
    // Passing true includes attributes inherited from base classes. The first string match returns
    // true.
    object[] attributes = myType.GetCustomAttributes(true);
    foreach(Object att in attributes) 
    {
      if (att.ToString().CompareTo(STANDARD_MODULE) == 0 )
      {
        return true;
      }
    }
    return false;
  }

  protected static SciElementKind TypeKindToSciKind(TypeKind tk)
  {
    // Any TypeKind not listed falls back to class.
    SciElementKind result = SciElementKind.SC_ELEMKIND_CLASS;

    switch (tk)
    {
      case TypeKind.Interface:
        result = SciElementKind.SC_ELEMKIND_INTERFACE;
        break;
      case TypeKind.Enum:
        result = SciElementKind.SC_ELEMKIND_ENUM;
        break;
      case TypeKind.Struct:
        result = SciElementKind.SC_ELEMKIND_STRUCT;
        break;
      case TypeKind.Class:
        result = SciElementKind.SC_ELEMKIND_CLASS;
        break;
      case TypeKind.Delegate:
        result = SciElementKind.SC_ELEMKIND_DELEGATE;
        break;
    }

    return result;
  }

  #endregion

  #region Construction of Instantiation and TemplateParameters
  SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner , IEnumerable<SciType> parameters)
  {
    return new ClassInstantiation(owner, this, parameters);
  }

  /// <summary>
  /// Wraps each element as a TypeOnRE and builds the instantiation from that list. Each wrapper's
  /// owner can only be set after the instantiation exists, which is why this second pass is needed.
  /// </summary>
  SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner , IEnumerable<SciElement> elements)
  {
    ArrayList arr = new ArrayList();
    foreach(SciElement el in elements)
    {
      TypeOnRE tore = new TypeOnRE(el);
      arr.Add(tore);
    }

    ClassInstantiation cinst = new ClassInstantiation(owner, this, arr);
    foreach(TypeOnRE tore in arr)
    {
      tore.SetOwner(cinst);
    }
    return cinst;
  }

  #endregion

  #region Container of template parameters
  
  /// <summary>
  /// Holds no copy of its own. Count and the parameters are read from the class on each access, so
  /// they reflect its lazily built cache.
  /// </summary>
  class TemplateParemeterList : AbstractTemplateParameterList
  {
    private ClsClassLib clsClassLib;
    
    internal TemplateParemeterList(ClsClassLib clsClassLib_)
    {
      clsClassLib = clsClassLib_;
    }

    public override int Count
    {
      get { return clsClassLib.TemplateParametersCount; }
    }

    protected override IEnumerable GetParameters()
    {
      return clsClassLib.TemplateParameters;
    }
  }

  private IEnumerable TemplateParameters
  {
    get
    {
      // On first access, a generic type definition gets one TemplataParameter per generic
      // argument; List`1 yields one. Non-generic and closed generic types get an empty list. The
      // result is cached afterwards.
      if (templataParams == null)
      {
        templataParams = new ArrayList();
        Type myType = Type;
        if (myType.IsGenericTypeDefinition)
        {
          Type[] genTypes = myType.GetGenericArguments();
          foreach(Type t in genTypes)
          {
            var templateParameter = new TemplataParameter( Site, t, this );
            templataParams.Add(templateParameter);
          }
        }
      }
      return templataParams;
    }
  }

  internal int TemplateParametersCount
  {
    get
    {
      // Read only to make sure templataParams has been built before Count is taken.
      var _ = TemplateParameters;
      return templataParams.Count;
    }
  }
  #endregion

  #region ClsQn Members
  public override string GetQualifiedName()
  {
    return clrQn.SciQn;
  }
  public override string Name
  {
    get
    {
      return name;
    }
    set
    {
      // Renaming is not supported. The call reports it and leaves the name unchanged.
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
    }
  }
  #endregion

  #region ClsElementLib Members

  public override SciElementKind Kind 
  {
    get 
    {
      return kind;
    }
  }

  #endregion
  #region SciElement Members

  SciProperties SciElement.SciProperties
  {
    get
    {
      // Set by Initialize, and null before that.
      return prop;
    }
  }

  bool SciElement.CanMoveTo (SciContainer targetContainer , SciObject anchor , bool before )
  {
    return false;
  }

  SciElement SciElement.MoveTo (SciContainer targetContainer , SciObject anchor , bool before )
  {
    return null;
  }


  #endregion
  #region SciClass Members

  SciNamespace SciClass.ContainingNamespace
  {
    get 
    {
      return Site.FindLibNamespace( AsSciClass.Namespace );
    }
  }

  SciClass SciClass.ContainingClass
  {
    get 
    {
      try 
      {
        // Holds the outer class found or passed at construction; it is null for top-level types.
        return _outerClass;
      }
      catch (Exception) 
      {
        return null;
      }
    }
  }
  /// <summary>
  /// Shared lazy cache behind SciContainer.Objects, Members, Classes and DeclaredElements. The
  /// first read triggers createMembers.
  /// </summary>
  private IEnumerable objects
  {
    get
    {
      if (_members == null)
      {
        _members = createMembers();
      }
      return _members;
    }
  }
  #region SciContainer Members

  IEnumerable SciContainer.Objects
  {
    get
    {
      return objects;
    }
  }
  #endregion
  #region SciClass Members

  IEnumerable SciClass.Members
  {
    get
    {
      // A new filtered list is built on each read. Fields and Methods filter this result further,
      // so each of those reads rebuilds it.
      ArrayList retVal = new ArrayList();
      foreach (SciElement e in objects)
      {
        if (e is SciMember)
        {
          retVal.Add(e);
        }
      }
      return retVal;
    }
  }

  IEnumerable SciClass.Fields
  {
    get
    {
      ArrayList retVal = new ArrayList();
      foreach (SciMember m in AsSciClass.Members)
      {
        if (m is SciField)
        {
          retVal.Add(m);
        }
      }
      return retVal;
    }
  }

  IEnumerable SciClass.Methods
  {
    get
    {
      ArrayList retVal = new ArrayList();
      foreach (SciMember m in AsSciClass.Members)
      {
        if (m is SciMethod)
        {
          retVal.Add(m);
        }
      }
      return retVal;
    }
  }

  /// <summary>
  /// Yields the nested-type wrappers that createMembers added to the shared list.
  /// </summary>
  IEnumerable SciClass.Classes
  {
    get
    {
      ArrayList retVal = new ArrayList();
      foreach (SciObject o in objects)
      {
        if (o is SciClass)
        {
          retVal.Add(o);
        }
      }
      return retVal;
    }
  }

  IEnumerable SciClass.Inheritances
  {
    get
    {
      // Extends entries come first, then implements entries. Both lists come from Initialize.
      ArrayList retVal = new ArrayList();

      foreach (SciInheritance i in AsSciClass.ExtendsList.Inheritences)
      {
        retVal.Add(i);
      }
      foreach (SciInheritance i in AsSciClass.ImplementsList.Inheritences)
      {
        retVal.Add(i);
      }
      return retVal;
    }
  }

  SciInheritanceList SciClass.ImplementsList
  {
    get
    {
      return _implementsList;
    }
  }

  SciInheritanceList SciClass.ExtendsList
  {
    get
    {
      return _extendsList;
    }
  }

  String SciClass.Namespace
  {
    get
    {
      return namespaceName;
    }
  }

  bool SciClass.IsSingleParted
  {
    get
    {
      return true;
    }
  }

  List<SciClassPart> SciClass.Parts
  {
    get
    {
      // Classes read from metadata have a single part, and IsSingleParted reports that, so asking
      // for parts throws.
      throw new Exception("Class is single parted");
    }
  }
  #endregion

  #region SciScope Members

  IEnumerable SciScope.DeclaredElements
  {
    get
    {
      ArrayList retVal = new ArrayList();
      foreach (SciObject o in objects)
      {
        if (o is SciElement)
        {
          retVal.Add(o);
        }
      }
      return retVal;
    }
  }

  bool SciScope.IsDeleted
  {
    get
    {
      return false;
    }
  }

  void SciScope.VisitReferences(SciReferenceVisitor visitor)
  {
    ClsLibImplState.IndicateState(ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement)
  {
    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciScope.VisitExpressions(SciExpressionVisitor visitor)
  {
    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
  {
    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciScope.VisitStatements(SciStatementVisitor visitor)
  {
    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.DoNothing);
  }

  void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
  {
    ClsLibImplState.IndicateState (ImplState.NotImplemented,ImplAction.DoNothing);
  }
  #endregion

  #region SciTemplate Members

  SciTemplateKind SciTemplate.TemplateKind
  {
    get
    {
      // Reports SC_TPLKIND_NOT_TEMPLATE. Generic parameters are still reachable through
      // TemplateParameterList.
      return SciTemplateKind.SC_TPLKIND_NOT_TEMPLATE;
    }
  }

  SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList
  {
    get
    {
      // A new view is made per read, but it always reads the same cached parameters.
      return new TemplateParemeterList(this);
    }
  }

  SciTemplateParameterConstraintsList SciTemplate.Constraints
  {
    get
    {
      return new ConstraintList();
    }
  }
  #endregion

  #endregion
  private SciScope AsSciScope
  {
    get
    {
      return this;
    }
  }

  private SciContainer AsSciContainer
  {
    get
    {
      return this;
    }
  }

  private SciTemplate AsSciTemplate
  {
    get
    {
      return this;
    }
  }
  private SciTemplateEx AsSciTemplateEx
  {
    get
    {
      return this;
    }
  }
}

/// <summary>
/// Subclasses supply Count and GetParameters. Parameters and SciContainer.Objects both return that
/// one sequence, the text is null, setting it is ignored, and pasting is refused.
/// </summary>
abstract class AbstractTemplateParameterList : SciTemplateNonSpecializedParameterList, SciContainer
{
		#region ListableContainer Members

		protected abstract IEnumerable GetParameters ();

    public abstract int Count { get; }

		IEnumerable SciTemplateNonSpecializedParameterList.Parameters
		{
			get
			{
				return GetParameters();
			}
		}

		String SciTemplateNonSpecializedParameterList.Text
		{
			get
			{
        return null;
			}
			set
			{
			}
		}

    bool SciTemplateNonSpecializedParameterList.CanSetText(String text)
    {
      return false;
    }
		#endregion

		#region SciContainer Members

		IEnumerable SciContainer.Objects
		{
			get
			{
				return GetParameters();
			}
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
      return null;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
		#endregion
		#region Empty Properties

		private SciTemplateNonSpecializedParameterList AsSciTemplateNonSpecializedParameterList
		{
			get
			{
				return this;
			}
		}

		private SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
		#endregion
}

/// <summary>
/// Synthetic parameterless constructor for a class. Most object and element properties forward to
/// the owner, the name is the owner's name, and the signature appends "()" to the owner's qualified
/// name, so owner "N.S" gives "N.S()".
/// </summary>
class StructImplicitConstructor : SciMethod
{
  private SciClass owner;

  internal StructImplicitConstructor(SciClass owner)
  {
    this.owner = owner;
  }

  #region SciObject Members

  public String Language
  {
    get
    {
      return owner.Language;
    }
  }

  public SciProject Project
  {
    get
    {
      return owner.Project;
    }
  }

  public SciFile ContainingFile
  {
    get
    {
      return owner.ContainingFile;
    }
  }

  public SciScope ContainingScope
  {
    get
    {
      return owner.ContainingScope;
    }
  }

  public SciTextPositions Positions
  {
    get
    {
      return owner.Positions;
    }
  }

  public String GetText()
  {
    return owner.GetText();
  }

  public bool ReadOnly
  {
    get
    {
      return owner.ReadOnly;
    }
  }

  public SciUserData UserData
  {
    get
    {
      return owner.UserData;
    }
  }

  public SciObject Copy()
  {
    return null;
  }

  public SciObject Cut()
  {
    return null;
  }

  public bool CanCut()
  {
    return false;
  }

  public void Delete()
  {
  }

  public bool CanDelete()
  {
    return false;
  }

  public SciObject Replace(SciObject newObj)
  {
    return null;
  }

  public bool CanReplace(SciObject newObj)
  {
    return false;
  }

  #endregion

  #region SciElement Members

  public string QualifiedName
  {
    get
    {
      return owner.QualifiedName;
    }
  }

  public SciElementKind Kind
  {
    get 
    {
      // Always marks itself as a default constructor, whatever the owner's kind is.
      return SciElementKind.SC_ELEMKIND_DEFAULT_CONSTRUCTOR;
    }
  }

  public String Name
  {
    get
    {
      return owner.Name;
    }
    set
    {
    }
  }

  public SciTagList TagList
  {
    get
    {
      return owner.TagList;
    }
  }

  public SciProperties SciProperties
  {
    get
    {
      return owner.SciProperties;
    }
  }

  public String DeclarationText
  {
    get
    {
      return owner.DeclarationText;
    }
  }

  public bool Deleted
  {
    get
    {
      return false;
    }
  }

  public long TimeStamp
  {
    get
    {
      return owner.TimeStamp;
    }
  }

  public void VisitReferences(SciReferenceVisitor visitor)
  {
  }

  public void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
  {
  }

  public void VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
  {
  }

  public bool CanSetName(String name)
  {
    return false;
  }

  public bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
  {
    return false;
  }

  public SciElement MoveTo (SciContainer targetContainer , SciObject anchor , bool before )
  {
    return null;
  }

  bool SciElement.IsPersistent
  {
	// Unlike the library elements, this wrapper reports itself non-persistent.
	get 
	{
		return false;
	}
  }

  public SciClass ContainingClass
  {
    get
    {
      return owner;
    }
  }
  #endregion

  #region SciMethod Members

  public String Signature
  {
    get
    {
      return owner.QualifiedName + "()";
    }
  }

  public SciMemberDefinition Definition
  {
    get
    {
      return null;
    }
  }

  public SciType ReturnType
  {
    get
    {
      return null;
    }
    set
    {
    }
  }

  public SciParameterList ParameterList
  {
    get
    {
      // Returns a new, empty parameter list on each read.
      return new EmptyParameterList();
    }
  }

  public bool StateCorrect
  {
    get
    {
      return true;
    }
  }

  public bool CanSetReturnType(SciType value)
  {
    return true;
  }

  SciThrowList SciFunction.ThrowList
  {
    get
    {
      return null;
    }
  }

  public SciCodeBlock Body
  {
    get
    {
      return null;
    }
    set
    {
    }
  }

  public bool CanSetBody(SciCodeBlock block)
  {
    return false;
  }

  #endregion
                           
  /// <summary>
  /// Parameter list with nothing in it. Each read of Parameters or Objects returns a new empty
  /// ArrayList, the text is empty, and edits are refused.
  /// </summary>
  class EmptyParameterList : SciParameterList
  {
    #region SciParameterList Members

    public IEnumerable Parameters
    {
      get
      {
        return new ArrayList();
      }
    }


    public String Text
    {
      get
      {
        return string.Empty;
      }
      set
      {
      }
    }

    public bool CanSetText(String text)
    {
      return false;
    }

    #endregion

    #region SciContainer Members

    public IEnumerable Objects
    {
      get
      {
        return new ArrayList();
      }
    }

    public SciObject Paste(SciObject obj, SciObject anchor, bool before)
    {
      return null;
    }

    public bool CanPaste(SciObject obj, SciObject anchor, bool before)
    {
      return false;
    }
    #endregion
  }
}
// ReSharper restore RedundantExplicitArrayCreation
}
