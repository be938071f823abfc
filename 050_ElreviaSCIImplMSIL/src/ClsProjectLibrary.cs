/*
 * Exposes a compiled assembly as a read-only project in the SCI model, built from reflection.
 * Subclasses supply Name and ReferencedAssembly, and their constructors call Initialize, which
 * seeds the namespaces table with the root under the empty key. buildNamespaces fills the same
 * table lazily with null placeholders, and FindLibNamespace replaces each one with a namespace
 * object on first request. Class elements are created on demand by FindLibClass and cached in
 * elements. Qualified-name lookups try namespace, then class, then member; file, factory and
 * blueprint queries report the operation as not supported and return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using VFS;
using Elrevia.SCI;
using System.IO;

namespace Elrevia.SCI.Impl.MSIL
{
  internal abstract class ClsProjectLibrary : ClsElementSite, ClsObjectLibSite, SciProjectExt, SciProject
  {
    /// <summary>
    /// Set once buildNamespaces has scanned the assembly or LoadFromCache has restored the table;
    /// later calls skip the scan.
    /// </summary>
    private bool _namespacesConstructed;
    private readonly PlatformProject platformProject;

    internal static bool IsNotVisibleOutsideAssemblyHidden = true;

    /// <summary>
    /// Holds the class elements made by NewSciElement; FindLibClass checks it by SciQn before
    /// touching the assembly.
    /// </summary>
    protected QualifiedObjectCache elements = new QualifiedObjectCache();
    /// <summary>
    /// Maps a namespace qualified name to its SciNamespace, or to null until FindLibNamespace
    /// builds the object; the root sits under "".
    /// </summary>
    protected Hashtable namespaces = new Hashtable();
    abstract public String Name { get; }

    protected abstract Assembly ReferencedAssembly { get; }

    internal ClsProjectLibrary(PlatformProject pp) 
    {
      this.platformProject = pp;
    }

    #region SciIDEProjectExt Members

    /// <summary>
    /// The project-extension hooks below are no-ops or fixed answers: no change object, parsing
    /// always enabled, and an empty list of language-specific references.
    /// </summary>
    SciProjectChange SciProjectExt.RealeseProjectChange()
    {
      return null; 
    }

    void SciProjectExt.OnDelete()
    {
    }

    void SciProjectExt.PrepareForReload()
    {
    }

    bool SciProjectExt.ParsingEnabled
    {
      get
      {
        return true;
      }
      set
      {
      }
    }
    PlatformProject SciProjectExt.PlatformProject
    {
      get
      {
        return this.platformProject;
      }
    }

    void SciProjectExt.SynchronizeSource()
    {
    }

    IEnumerable<SciProject> SciProjectExt.GetLanguageSpecificReferences()
    {
      return new List<SciProject>();
    }
    #endregion

    /// <summary>
    /// Cuts off a run-time disambiguation that starts at the first '[' or '(', then the last dot
    /// segment. Example: "A.B.M(int)" gives static part "A.B.M", classQn "A.B", hasNameSeparator
    /// true; "Foo(A.B)" gives "Foo" and false, because dots inside the brackets are removed first.
    /// </summary>
    private void ParseMemberQnForClassQn(string memberQn, out string classQn, out bool hasNameSeparator)
    {
      classQn = "";
      char[] specialCharacters = new char[] { '[', '(' };

      // parse out run-time disambiguation of the form mqn[...(...)]
      int runTimeDisambiguationIndex = memberQn.IndexOfAny(specialCharacters);
      String staticMqn = (-1 == runTimeDisambiguationIndex) ? memberQn : memberQn.Substring(0, runTimeDisambiguationIndex);

      int indexOfLastSeparator = staticMqn.LastIndexOf("."); // .Net name separator
      hasNameSeparator = (-1 != indexOfLastSeparator);
      classQn = hasNameSeparator ? staticMqn.Substring(0, indexOfLastSeparator) : staticMqn;
    }

    // Notice, we cannot use Elrevia.SCI.SciClass and Elrevia.SCI.SciMember 
    // because the same instances return values based on assembly, where they are asked from,
    // so their values vary in differnet contexts
    internal static SciProperty GetVisibility(MemberInfo mi)
    {
      // Tests the member kind in turn. Methods and fields map their own access bits. Properties
      // use the accessor chosen by getAccessorToReadProps, and events use their add method,
      // including a non-public one; both recurse into the method branch.
      MethodInfo methodInfo = mi as MethodInfo;

      if (methodInfo != null)  // mi can be PropertyInfo as well
      {
        MethodInfo m = methodInfo;
        if (m.IsPublic) 
        {
          return SciProperty.AccessPublic;
        }
        // FamilyAndAssembly (C# private protected) is grouped with internal, as other assemblies
        // cannot reach it; FamilyOrAssembly is internal protected.
        if (m.IsAssembly ||      m.IsFamilyAndAssembly)
        {
          return SciProperty.AccessInternal;
        }
            
        if (m.IsFamilyOrAssembly)
        {
          return SciProperty.AccessInternalProtected;
        }
            
        if (m.IsFamily)
        {
          return SciProperty.AccessProtected;
        }
            
        if (m.IsPrivate)
        {
          return SciProperty.AccessPrivate;
        }
      
        return SciProperty.AccessPublic;  // should not reach here
      }

      FieldInfo fieldInfo = mi as FieldInfo;
      if (fieldInfo != null)
      {
        FieldInfo f = fieldInfo;
        if (f.IsPublic) 
        {
          return SciProperty.AccessPublic;
        }
            
        // Same mapping as for methods, taken from the field's own access bits.
        if (f.IsAssembly ||f.IsFamilyAndAssembly)
        {
          return SciProperty.AccessInternal;
        }
            
        if (f.IsFamilyOrAssembly)
        {
          return SciProperty.AccessInternalProtected;
        }
            
        if (f.IsFamily)
        {
          return SciProperty.AccessProtected;
        }
            
        if (f.IsPrivate)
        {
          return SciProperty.AccessPrivate;
        }
           

        return SciProperty.AccessPublic; // should not reach here
      }

      PropertyInfo propertyInfo = mi as PropertyInfo;

      if (propertyInfo != null)
      {
        MethodInfo m = ClsCompoundMemberPropertyLib.getAccessorToReadProps(propertyInfo);
        if (null == m) 
        {
          return SciProperty.AccessPublic;  // should not reach here
        }
        return GetVisibility(m);
      }

      if (mi is EventInfo)
      {
        EventInfo ei = mi as EventInfo;
        // Passing true also returns a non-public add accessor, so such events map to its real
        // access instead of the fallback.
        MethodInfo m = ei.GetAddMethod(true);
        if (null == m)
        {
          return SciProperty.AccessPublic;  // should not reach here
        }
        return GetVisibility(m);
      }

      return SciProperty.AccessPublic;  // should not reach here
    }

    internal static SciProperty GetVisibility(System.Type t)
    {
      // Order matters: IsNestedPublic puts public nested types with top-level public ones, and
      // IsNotPublic catches top-level non-public types before the nested checks.
      if (t.IsPublic || t.IsNestedPublic)
      {
        return SciProperty.AccessPublic;
      }

      if (t.IsNestedFamily)
      {
        return SciProperty.AccessProtected;
      }

      if (t.IsNotPublic)
      {
        return SciProperty.AccessInternal;
      }

      if (t.IsNestedPrivate)
      {
        return SciProperty.AccessPrivate;
      }

      if (t.IsNestedFamORAssem)
      {
        return SciProperty.AccessInternalProtected;
      }

      return SciProperty.AccessPublic;  // should not reach here

    }

    // is used to filter out members of shared types
    // like types in mscorlib and so on, so they still be in namespaces but not 
    // presented as elements for help as they are not helpful
    internal static bool IsVisibleOutsideAssembly(MemberInfo mi)
    {
      // A member counts as visible only if every enclosing type is visible and its own access is
      // neither private nor internal; protected and internal protected members pass, since derived
      // classes in other assemblies can reach them.
      System.Type type = mi.DeclaringType;

      // first check the declaration scope of the member
      if (!ClsProjectLibrary.IsVisibleOutsideAssembly(type))
      {
        return false;
      }

      SciProperty visibility = GetVisibility(mi);

      if (SciProperty.AccessPrivate == visibility || SciProperty.AccessInternal == visibility)
      {
        return false;
      }

      return true;

    }

    internal static bool IsVisibleOutsideAssembly(System.Type t)
    {
      // Recurses outward through DeclaringType: for a public class nested in an internal class the
      // check fails at the outer level and returns false.
      SciProperty visibility = GetVisibility(t);

      if (SciProperty.AccessInternal == visibility || SciProperty.AccessPrivate == visibility)
      {
        return false;
      }
      // now check nesting
      System.Type outerType = t.DeclaringType;
      if (null == outerType)
      {
        return true;
      }

      return ClsProjectLibrary.IsVisibleOutsideAssembly(outerType);
    }
    #region Elrevia.SCI.SciProject Members

    bool SciProject.ReadOnly
    {
      get { return true; }
    }

    void SciProject.SetSciPolicy(SciPolicy policy)
    {
    }

    SciClass SciProject.FindClass(string qualifiedName, bool findInDependencies)
    {
      // FindKnownClass ends at the single-argument FindClass in this class, so both branches
      // search only this assembly.
      if (findInDependencies)
      {
        return ((SciProject)this).FindKnownClass(qualifiedName);
      }
      return AsSciProject.FindClass(qualifiedName);
    }

    SciClass SciProject.FindClass(string qualifiedName)
    {
      // An empty name returns null before a ClrQn is built.
      if (qualifiedName.Length == 0)
      {
        return null;
      }
      return (SciClass)AsClsObjectLibSite.FindLibClass(new ClrQn(qualifiedName, null));
    }

    SciClass SciProject.FindKnownClass(string qualifiedName)
    {
      return ((SciProject)this).FindClass(qualifiedName);
    }

    SciMember SciProject.FindMember(string qualifiedName)
    {
      // get class and then look through it.

      string unresolvedMemberQn = qualifiedName;
      bool hasNameSeparator = true;
      SciClass c = null;

      // Drops one right-hand segment per pass until a prefix resolves to a class. For "N.C.M":
      // FindClass("N.C.M") fails and the parse yields "N.C"; the next pass finds "N.C" and stops.
      // A name with no dot left ends the loop with null.
      while (hasNameSeparator && null == c)
      {
        c = AsSciProject.FindClass(unresolvedMemberQn);
        ParseMemberQnForClassQn(unresolvedMemberQn, out unresolvedMemberQn, out hasNameSeparator);
      }

      if (null == c)
      {
        return null;
      }
      ClsClassLib cl = (ClsClassLib)c;
      // The full original name is passed on, not the prefix that resolved.
      return cl.FindMember(qualifiedName);
    }

    SciNamespace SciProject.FindNamespace(string qualifiedName)
    {
      return this.AsClsObjectLibSite.FindLibNamespace(qualifiedName);
    }

    SciElement SciProject.FindElement(string qualifiedName)
    {
      //try to find a namespace
      SciElement element = AsSciProject.FindNamespace(qualifiedName);
      if (element != null)
      {
        return element;
      }
      element = AsSciProject.FindClass(qualifiedName);
      if (element != null)
      {
        return element;
      }
      else
      {
        return AsSciProject.FindMember(qualifiedName);
      }
    }

    SciElement SciProject.FindKnownElement(string qualifiedName)
    {
      return AsSciProject.FindElement(qualifiedName);
    }
   
    SciFile SciProject.FindFile(string qualifiedName)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    SciFile SciProject.GetFile(string qualifiedName)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    string SciProject.Language
    {
      get { return "msil"; }
    }

    SciProjectKind SciProject.Kind
    {
      get { return SciProjectKind.Library; }
    }

    SciNamespace SciProject.RootNamespace
    {
      // FindLibNamespace skips buildNamespaces for the empty name, so the root entry from
      // Initialize is returned without scanning the assembly.
      get { return ((SciProject)this).FindNamespace("");}
    }

    SciBlueprint SciProject.MatchBlueprints(SciMember member)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    SciFactory SciProject.GetFactory()
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    SciGenericFactory SciProject.GetGenericFactory()
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    SciLanguageHelper SciProject.GetLanguageHelper()
    {
      return SciModelAccess.Model.GetLanguageHelper(AsSciProject.Language);
    }

    #endregion

    #region ClsObjectLibSite Members

    ClrQn ClsObjectLibSite.QuailifiedNameOf(System.Type t)
    {
      return new ClrQn(null, t); 
    }

    SciProject ClsObjectLibSite.SciProject
    {
      get { return this; }
    }

    System.Collections.IEnumerable ClsObjectLibSite.GetSubNamespacesNames(string namespaceQualifiedName, 
      WalkKind walkKind)
    {
      // Makes sure the table holds every namespace name in the assembly before filtering.
      buildNamespaces();

      ArrayList result = new ArrayList();
      foreach (DictionaryEntry namespaceEntry in namespaces)
      {
        string key = (String)namespaceEntry.Key;
        // With a non-empty prefix, keys starting with it are returned; for Children only keys
        // whose last dot comes right after the prefix are kept. With prefix "A.B", "A.B.C" (last
        // dot at 3, the prefix length) is kept, while "A.B.C.D" and "A.B" itself are skipped.
        if (namespaceQualifiedName.Length > 0)  
        {
          if (key.StartsWith(namespaceQualifiedName))
          {
            if (walkKind == WalkKind.Children)
            {
              // find the next to last dot in key; it should be followed by the last dot in the qualifiedName
              int loc = key.LastIndexOf(".");
              if (loc != namespaceQualifiedName.Length) continue;
            }
            result.Add(key);
          }        
        }

        else
        {
          // At the root, Children keeps only non-empty keys with no dot, which are the top-level
          // namespaces; any other walk kind returns every key, including "".
          if (walkKind != WalkKind.Children || key.LastIndexOf(".") == -1 && key != "")
          {
            result.Add(key);
          }
        }
      }
      return result; 
    }

    SciNamespace ClsObjectLibSite.FindLibNamespace(string qualifiedName)
    {
      // The root is present from Initialize, so its lookup does not trigger a scan.
      if (string.Empty != qualifiedName)
      {
        buildNamespaces();
      }
      // Only names recorded by buildNamespaces, or the root, resolve; an unknown name returns null
      // instead of creating a namespace.
      if (!namespaces.Contains(qualifiedName))
      {
        return null;
      }

      SciNamespace nsp = (SciNamespace)namespaces[qualifiedName];
      // Entries start as null placeholders and are replaced on first request; later requests
      // return the stored object.
      if (nsp == null)
      {
        nsp = new ClsNamespaceLib(this, qualifiedName);
        namespaces[qualifiedName] = nsp;
      }
      return nsp;
    }

    TypeKind ClsObjectLibSite.ClassifyType(System.Type t)
    {
      // Checks run in order: interface, enum, any other value type as Struct, then a class whose
      // direct base is MulticastDelegate as Delegate; everything else is Class.
      if (t.IsInterface) 
        return TypeKind.Interface;
      if (t.IsEnum)
        return TypeKind.Enum;
      if (t.IsValueType)
        return TypeKind.Struct;
      if(t.IsClass)
      {
        // is Delegate
        if (null != t.BaseType && t.BaseType.FullName == (typeof(System.MulticastDelegate).FullName))
          return TypeKind.Delegate;
          return TypeKind.Class;
      }
      
      return TypeKind.Class;
    }

    /// <summary>
    /// Type list fetched on the first call and reused by both GetClassesNames and buildNamespaces,
    /// whatever assembly is passed later.
    /// </summary>
    private Type[] myTypes;

    Type[] GetExportedTypes(Assembly asm)
    {
      // If GetExportedTypes throws, the code falls back to GetTypes, which also lists non-public
      // types. A ReflectionTypeLoadException keeps its partial array, which holds nulls for types
      // that failed to load. Any other failure leaves myTypes null, so the next call tries again.
      if (myTypes == null)
      {
        try
        {
          myTypes = asm.GetExportedTypes();
        }
        catch (Exception)
        {
          try
          {
            myTypes = asm.GetTypes();
          }
          catch (ReflectionTypeLoadException rte)
          {
            myTypes = rte.Types;
          }
          catch (Exception)
          {
          }
        }
      }
      return myTypes;
    }

    private Type[] GetTypes(Assembly asm)
    {
      return GetExportedTypes(asm);
    }

    IEnumerable ClsObjectLibSite.GetClassesNames(SciNamespace sciNamespace)
    {
      ArrayList result = new ArrayList();
      if (null == ReferencedAssembly)
      {
        return result;
      }

      try
      {
        Type[] exportedTypes = GetExportedTypes(ReferencedAssembly);
        if (exportedTypes == null)
        {
          return result;
        }

        foreach (Type t in exportedTypes)  
        {
          if (t == null) continue; // left by a partial type load, as in buildNamespaces
          TypeKind kind = AsClsObjectLibSite.ClassifyType(t);
          if (kind != TypeKind.Unknown)
          {
            // Types with no namespace belong only to the root namespace, which is recognized by
            // its class.
            if (t.Namespace == null)
            {
              if (sciNamespace is ClsProjectRootNamespaceLib)
              {
                result.Add(AsClsObjectLibSite.QuailifiedNameOf(t));
              }
            }
            else if (t.Namespace == sciNamespace.QualifiedName) // match simple namespace and not nested one
            {
              // Nested types share their outer type's Namespace, but their FullName also carries
              // the outer name. For "N.Outer+Inner", 13 - (1 + 5) = 7 is filtered out; for
              // "N.Outer", 7 - (1 + 5) = 1 is kept.
              if ((t.FullName.Length - (t.Namespace.Length + t.Name.Length)) <= 1) // filter out nested 
              {
                result.Add(AsClsObjectLibSite.QuailifiedNameOf(t));
              }
            }
          }
        }
      }
      catch // if something goes wrong, ignore the namespace
      {
      }
      return result; 
    }

    Type ClsObjectLibSite.FindType(ClrQn qn)
    {
      return ReferencedAssembly.GetType(qn.NativeOrSciQn);
    }

    SciElement ClsObjectLibSite.FindLibClass(ClrQn qn)
    {
      buildNamespaces();
      // A cache hit returns the stored element; on a miss the Type is loaded by NativeOrSciQn and
      // wrapped through NewSciElement, which adds it to elements.
      if (elements.Contains(qn.SciQn))
      {
        return (SciElement)elements.Get(qn.SciQn);
      }

      if (null == ReferencedAssembly)
      {
        return null;
      }
        
      Type t = ReferencedAssembly.GetType(qn.NativeOrSciQn);

      if (null == t)
      {
        return null;
      }
      return this.NewSciElement(t);
    }
   
    private ClsObjectLibSite AsClsObjectLibSite
    {
      get
      {
        return this;
      }
    }
   
    #endregion
    
    protected void buildNamespaces()
    {
      if (_namespacesConstructed)
      {
        return;
      }
      Type[] types = null;
      try
      {
        Assembly assembly = this.ReferencedAssembly;
        if (null != assembly)
        {
          types = GetTypes(assembly);

          // Each namespace and all its parents become keys with null values. "A.B.C" adds "A.B",
          // then "A", then "A.B.C"; the Contains checks keep Hashtable.Add from throwing on
          // duplicates.
          for (int i = 0; i < types.Length; i++)
          {
            Type t = null;
            try
            {
              t = types[i];
            }
            catch (Exception)
            {
              continue;
            }

            if (t == null)
            {
              continue;
            }
                
            if (t.Namespace != null)
            {
              string curNS = t.Namespace;
              int curDot = -1;
              while ((curDot = curNS.LastIndexOf(".")) != -1)  // fillup parents
              {
                curNS = curNS.Remove(curDot, curNS.Length - curDot);
                if (!namespaces.Contains(curNS))
                {
                  namespaces.Add(curNS, null);
                }
              }
              // add deepest itself
              if (!namespaces.Contains(t.Namespace))
              {
                namespaces.Add(t.Namespace, null);
              }
            }
          }
        }
      }
      catch (Exception)
      {
      }
      // This is set even when the scan above failed and the exception was swallowed, so a failing
      // assembly is not rescanned on every call.
      _namespacesConstructed = true;
    }

    protected void Initialize()
    {
      // Each subclass constructor must call this once. The root lookups depend on this entry, and
      // a second call would throw because Hashtable.Add rejects a duplicate key.
      namespaces.Add("", new ClsProjectRootNamespaceLib(this));
    }

    internal static ClsClassLib CreateSciElement(ClsObjectLibSite site, Type t, ClsClassLib outerClass)
    {
      // Delegates become ClsDelegateLib and every other kind becomes ClsClassLib; an Unknown kind
      // fails the assertion and returns null.
      TypeKind kind = site.ClassifyType(t);

      if (!ClsLibImplState.Assert(TypeKind.Unknown != kind))
      {
        return null;
      }

      ClsClassLib el = null;
      if (TypeKind.Delegate == kind)
      {
        el = new ClsDelegateLib(site, t, outerClass);
      }
      else 
      {
        el = new ClsClassLib(site, t, outerClass);
      }

      return el;
    }

    protected SciElement NewSciElement(Type t)
    {
      // Creates a top-level element with no outer class, and adds it to the cache before its
      // Initialize(t) runs.
      ClsClassLib el = CreateSciElement(this, t, null);
      if (null != el)
      {
        this.elements.Add(el);
      }

      el.Initialize(t);
      return el;
    }

    protected void DumpNamespacesCache()
    {
      // Forces the scan, then traces every namespace key of this library.
      this.buildNamespaces();
      ClsLibImplState.Trace("---------------------------------------------");
      ClsLibImplState.TraceWithContext("( library : " + ((SciProject)this).Name + " )");
      ClsLibImplState.Trace("---------------------------------------------");
      foreach (String ns in this.namespaces.Keys)
      {
        ClsLibImplState.Trace(ns);
      }
    }
    #region Caching
    private void SaveToCache()
    {
      // Writes the first platform file's timestamp, then the serialized elements and namespaces,
      // in the order LoadFromCache reads them. A null stream skips the save, and exceptions are
      // swallowed.
      try
      {
        using (Stream s = platformProject.GetWriteStream())
        {
          if (s == null)
          {
            return;
          }
          OfflineCache oc = new OfflineCache();
          PlatformFile pfile = null; 
          foreach (PlatformFile file in platformProject.Files)
          {
            pfile = file;
            break;
          }
          oc.Long_Write(s, pfile.TimeStamp);
          oc.Serialize(s, elements, namespaces);
        }
      }
      catch (Exception)
      {
      }
    }
 

    private bool LoadFromCache()
    {
      try
      {
        using (Stream  s =  platformProject.GetReadStream()) 
        {
          if (s == null)
          {
            return false;
          }
          OfflineCache oc = new OfflineCache();
          
          long timeInCache = oc.Long_Read(s);
          PlatformFile pfile = null;
          foreach (PlatformFile file in platformProject.Files)
          {
            pfile = file;
            break;
          }
          // The cache is used only when its stored timestamp equals the first platform file's
          // current one; otherwise false is returned and the live tables are kept.
          if (pfile.TimeStamp != timeInCache)
          {
            return false;
          }
          
          oc.DeSerialize(s, out elements, out namespaces);

          // Each deserialized namespace object and element gets this project back as its site
          // through RestoreSite; null namespace placeholders are skipped.
          foreach (ClsObjectLib elm in namespaces.Values)
          {
            if (elm != null)
            {
              elm.RestoreSite(this);
            }
          }

          foreach (ClsObjectLib elm in elements.Collection)
          {
            elm.RestoreSite(this);
          }
          
          // Marks the restored table complete so that buildNamespaces does not scan again.
          this._namespacesConstructed = true;
          return true;
        }
      }
      catch (Exception)
      {
        elements = null;
        namespaces = null;
        return false;
      }

    }
    #endregion

    private SciProject AsSciProject
    {
      get
      {
        return this;
      }
    }

    void SciProject.StartLoading(System.Action<SciProject> loaded)
    {
      // Loading is synchronous: the callback runs at once with this project.
      loaded(this);
    }
  }
}
