/*
 * Stands for one precompiled unit as a read-only SCI file. It holds the unit symbol, its name, the
 * owning DcuProject and a single namespace declaration. It answers the file, scope, container and
 * object interfaces mostly with fixed empty, false or null results. Browsing goes from the file to
 * that one declaration. The project sets isDeleted when it drops the unit, and IsDeleted reports
 * it.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Delphi.ParserImpl;
using VFS;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
  [SourceDerivedData(src="{parent}", lang="")]
  class DcuFile : SciFile
  {
    internal string name;
    internal IDelphiSymType unit;
    internal DcuProject project;
    /// <summary>
    /// Created in the constructor with this file as owner. It is the only entry DeclaredElements
    /// hands out, and DcuProject reads its Namespace when the unit is removed.
    /// </summary>
    internal DcuNamespaceDeclaration declaration;

    private INodeHelper helper;

    private ArrayList ns_decl;

    /// <summary>
    /// Set to true by DcuProject.RemoveUnit just before the unit's namespace is detached. Nothing
    /// here clears it again.
    /// </summary>
    internal bool isDeleted;

    internal DcuFile( IDelphiSymType unit, string name, DcuProject project, INodeHelper helper )
    {
      this.unit=unit;
      this.name=name;
      this.project=project;
      this.declaration=new DcuNamespaceDeclaration(this, null);

      this.helper=helper;
    }

    internal INodeHelper Helper {
      get { return helper; }
    }

    #region SciObject Members

    bool SciFile.ContainsString(string sample)
    {
      return false;
    }

    SciObject SciFile.ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
      return null;
    }

    SciObject SciFile.ObjectAtPosition(int offset)
    {
      return null;
    }

    long SciFile.TimeStamp
    {
      get
      {
        return 0;
      }
    }

    string SciFile.Name
    {
      get
      {
        return name;
      }
      // The assigned value is discarded, which matches CanSetName always answering false.
      set
      {
        //Unused
      }
    }

    IEnumerable SciFile.Classes
    {
      get
      {
        return StubEmptyEnumerable.Instance;
      }
    }

    string SciFile.QualifiedName
    {
      get
      {
        // Appends the extension to the unit name, so a unit "System.Classes" yields
        // "System.Classes.dcu". DcuProject keys its file-to-unit map by this value.
        return name + ".dcu";
      }
    }

    bool SciFile.CanSetName(string value)
    {
      return false;
    }

    #endregion

    #region SciScope Members

    public IEnumerable DeclaredElements
    {
      get
      {
        // Built lazily on first access and then reused. Every later call, including through
        // Objects, gets the same one-element list holding the declaration.
        if(ns_decl == null)
        {
          ns_decl=new ArrayList();
          ns_decl.Add(declaration);
        }
        return ns_decl;
      }
    }

    bool SciScope.IsDeleted
    {
      get
      {
        return this.isDeleted;
      }
    }

    public void VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
    {
    }

    public void VisitExpressions(SciExpressionVisitor visitor)
    {
    }

    public void VisitStatements(SciStatementVisitor visitor, int statementKind)
    {
    }

    public void VisitStatements(SciStatementVisitor visitor)
    {
    }

    public void VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement)
    {
    }

    public void VisitReferences(SciReferenceVisitor visitor)
    {
    }

    #endregion

    #region SciContainer Members

    public bool CanPaste(SciObject obj, SciObject anchor, bool before)
    {
      return false;
    }

    public SciObject Paste(SciObject obj, SciObject anchor, bool before)
    {
      return null;
    }

    public IEnumerable Objects
    {
      get { return DeclaredElements; }
    }

    #endregion

    #region SciObject Members

    bool SciObject.ReadOnly
    {
      get { return true; }
    }

    SciTextPositions SciObject.Positions
    {
      // A new empty positions object is returned on each call, since a precompiled unit has no
      // text to point into.
      get { return new SciTextPositions(); }
    }

    SciObject SciObject.Copy()
    {
      return null;
    }

    SciScope SciObject.ContainingScope
    {
      // The file is treated as top level, so it has no containing scope but is its own containing
      // file.
      get { return null; }
    }

    SciFile SciObject.ContainingFile
    {
      get { return this; }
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

    void SciObject.Delete()
    {
    }

    bool SciObject.CanCut()
    {
      return false;
    }

    SciUserData SciObject.UserData
    {
      get { return null; }
    }

    SciProject SciObject.Project
    {
      // Always the DcuProject given at construction. DcuProject.LoadUnits compares a file's
      // Project against itself to tell DCU files from source files.
      get { return project; }
    }

    string SciObject.GetText()
    {
      return null;
    }

    string SciObject.Language
    {
      get { return "delphi"; }
    }

    #endregion
  }
}
