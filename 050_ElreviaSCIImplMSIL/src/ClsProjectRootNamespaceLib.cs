/*
 * Serves the root namespace of a library project and builds its class and sub-namespace lists on
 * first access. It keeps those lists for as long as the object lives. Class names come from the
 * site's GetClassesNames and are resolved through FindLibClass; namespace names come from
 * GetSubNamespacesNames and are resolved through FindLibNamespace. Objects joins the two lists,
 * classes first. Among the SciElement and SciObject members, only QualifiedName, Deleted, Project
 * and UserData return values; every other one throws.
 */
using System;
using System.Collections;
using Elrevia.SCI;


namespace Elrevia.SCI.Impl.MSIL
{
  /// <summary>
  /// Root namespace of a library project, with an empty qualified name. It is stored in the
  /// namespaces table under "" by Initialize. GetClassesNames recognizes it by type in order to
  /// list types that have no namespace. Its classes are those types; its namespaces are the
  /// assembly's top-level namespaces. The explicit interface members below that the References listing does
  /// not read throw, so callers must not rely on them through these interfaces.
  /// </summary>
  [Serializable()]
  class ClsProjectRootNamespaceLib : ClsNamespaceLib, SciNamespace, SciElement, SciObject, SciContainer
  {
    /// <summary>
    /// Matches the key Initialize uses in the namespaces table and the QualifiedName returned
    /// below.
    /// </summary>
    public const string QUALIFIED_NAME = "";

    public ClsProjectRootNamespaceLib(ClsObjectLibSite site) : base(site, "")
    {
    }

    /// <summary>
    /// Null until Classes is first read; after that it is never rebuilt, so types loaded later do
    /// not appear.
    /// </summary>
    private ArrayList myClasses;
    /// <summary>
    /// Null until Namespaces is first read; after that it is never rebuilt.
    /// </summary>
    private ArrayList myNamespaces;
    /// <summary>
    /// Not serialized, so after deserialization it is null and the UserData getter creates a new
    /// holder.
    /// </summary>
    [NonSerialized] private UserDataImpl myUserData;

    #region SciNamespace Members

    SciNamespace SciNamespace.ParentNamespace()
    {
      // The root has no parent namespace.
      return null;
    }

    IEnumerable SciNamespace.Classes
    {
      get
      {
        if (null == myClasses)
        {
          myClasses = new ArrayList();
          // For the root, GetClassesNames lists only types with no namespace. A name that
          // FindLibClass cannot resolve fails the assertion and is left out of the list.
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
          // Asks for direct children of "", which are the dotless top-level names: an assembly
          // with System and System.IO yields only System.
          foreach (string name in Site.GetSubNamespacesNames(QUALIFIED_NAME, WalkKind.Children))
          {
            // FindLibNamespace turns the table's null placeholder into a namespace object on first
            // request.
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
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion

    #region SciElement Members

    string SciElement.QualifiedName
    {
      get { return QUALIFIED_NAME; }
    }

    SciElementKind SciElement.Kind
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    string SciElement.Name
    {
      get
      {
        throw new Exception("The method or operation is not implemented.");
      }
      set
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    SciTagList SciElement.TagList
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    SciProperties SciElement.SciProperties
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    string SciElement.DeclarationText
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    bool SciElement.Deleted
    {
      // A library root is never marked deleted.
      get { return false; }
    }

    long SciElement.TimeStamp
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciElement.CanSetName(string name)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciElement.IsPersistent
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion

    #region SciObject Members

    string SciObject.Language
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    SciProject SciObject.Project
    {
      // Returns the project that owns the site, the library the root was made for.
      get { return Site.SciProject; }
    }

    SciFile SciObject.ContainingFile
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    SciScope SciObject.ContainingScope
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    SciTextPositions SciObject.Positions
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    string SciObject.GetText()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciObject.ReadOnly
    {
      get { throw new Exception("The method or operation is not implemented."); }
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
      throw new Exception("The method or operation is not implemented.");
    }

    SciObject SciObject.Cut()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciObject.CanCut()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void SciObject.Delete()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciObject.CanDelete()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    SciObject SciObject.Replace(SciObject newObj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciObject.CanReplace(SciObject newObj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion

    #region SciContainer Members

    IEnumerable SciContainer.Objects
    {
      get
      {
        // Reads through the SciNamespace view so the cached lists above are built once and reused;
        // the combined list is new on each call.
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
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion

  }
}
