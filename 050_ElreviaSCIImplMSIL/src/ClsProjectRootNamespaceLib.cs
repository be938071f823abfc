using System;
using System.Collections;
using Elrevia.SCI;


namespace Elrevia.SCI.Impl.MSIL
{
  /// <summary>
  /// Root namespace of a library project, with an empty qualified name. It is stored in the
  /// namespaces table under "" by Initialize. GetClassesNames recognizes it by type in order to
  /// list types that have no namespace. Its classes are those types; its namespaces are the
  /// assembly's top-level namespaces.
  /// </summary>
  [Serializable()]
  class ClsProjectRootNamespaceLib : ClsNamespaceLib, SciNamespace, SciElement, SciObject, SciContainer
  {
    /// <summary>
    /// Must stay equal to the key used for the root in the namespaces table and in FindNamespace.
    /// </summary>
    public const string QUALIFIED_NAME = "";

    public ClsProjectRootNamespaceLib(ClsObjectLibSite site) : base(site, "")
    {
    }

    private ArrayList myClasses;
    private ArrayList myNamespaces;
    [NonSerialized] private UserDataImpl myUserData;

    #region SciNamespace Members

    /// <summary>
    /// The root has no parent, so walking up the namespace tree stops here.
    /// </summary>
    SciNamespace SciNamespace.ParentNamespace()
    {
      return null;
    }

    IEnumerable SciNamespace.Classes
    {
      get
      {
        if (null == myClasses)
        {
          myClasses = new ArrayList();
          foreach (ClrQn className in Site.GetClassesNames(this))
          {
            SciElement e = Site.FindLibClass(className);
            if (ClsLibImplState.Assert(null != e))
            {
              myClasses.Add(e);
            }
          }
        }
        return myClasses;
      }
    }

    IEnumerable SciNamespace.Namespaces
    {
      get
      {
        if (null == myNamespaces)
        {
          myNamespaces = new ArrayList();
          foreach (string name in Site.GetSubNamespacesNames(QUALIFIED_NAME, WalkKind.Children))
          {
            SciNamespace subNamespace = Site.FindLibNamespace(name);
            if (ClsLibImplState.Assert(null != subNamespace))
            {
              myNamespaces.Add(subNamespace);
            }
          }
        }
        return myNamespaces;
      }
    }

    IEnumerable SciNamespace.NamespaceDeclarations
    {
      get
      {
        ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnEmptyStubEnumerable);
        return StubEmptyEnumerable.Instance;
      }
    }

    #endregion

    #region SciElement Members

    string SciElement.QualifiedName
    {
      get { return QUALIFIED_NAME; }
    }

    SciElementKind SciElement.Kind
    {
      get { return SciElementKind.seNamespace; }
    }

    string SciElement.Name
    {
      get
      {
        return QUALIFIED_NAME;
      }
      set
      {
        // The root of an assembly is not renamed; the value is discarded.
        ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
      }
    }

    SciTagList SciElement.TagList
    {
      get { return new ClsTagListLib(); }
    }

    SciProperties SciElement.SciProperties
    {
      get
      {
        ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
        return null;
      }
    }

    string SciElement.DeclarationText
    {
      get
      {
        ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
        return null;
      }
    }

    bool SciElement.Deleted
    {
      get { return false; }
    }

    long SciElement.TimeStamp
    {
      get { return 0; }
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
    }

    bool SciElement.CanSetName(string name)
    {
      return false;
    }

    bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      return false;
    }

    SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      return null;
    }

    bool SciElement.IsPersistent
    {
      get { return true; }
    }

    #endregion

    #region SciObject Members

    string SciObject.Language
    {
      get { return "msil"; }
    }

    SciProject SciObject.Project
    {
      get { return Site.SciProject; }
    }

    SciFile SciObject.ContainingFile
    {
      get
      {
        ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
        return null;
      }
    }

    SciScope SciObject.ContainingScope
    {
      // The root is the outermost scope.
      get { return null; }
    }

    SciTextPositions SciObject.Positions
    {
      get { return new SciTextPositions { StartOffset = 0, EndOffset = 0 }; }
    }

    string SciObject.GetText()
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    bool SciObject.ReadOnly
    {
      get { return true; }
    }

    SciUserData SciObject.UserData
    {
      get
      {
        if (myUserData == null)
        {
          myUserData = new UserDataImpl();
        }
        return myUserData;
      }
    }

    SciObject SciObject.Copy()
    {
      ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.ReturnNull);
      return null;
    }

    SciObject SciObject.Cut()
    {
      return null;
    }

    bool SciObject.CanCut()
    {
      return false;
    }

    void SciObject.Delete()
    {
    }

    bool SciObject.CanDelete()
    {
      return false;
    }

    SciObject SciObject.Replace(SciObject newObj)
    {
      return null;
    }

    bool SciObject.CanReplace(SciObject newObj)
    {
      return false;
    }

    #endregion

    #region SciContainer Members

    IEnumerable SciContainer.Objects
    {
      get
      {
        SciNamespace root = this;
        ArrayList results = new ArrayList();
        foreach (SciObject theClass in root.Classes)
        {
          results.Add(theClass);
        }
        foreach (SciObject theNamespace in root.Namespaces)
        {
          results.Add(theNamespace);
        }
        return results;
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

  }
}
