/*
 * Base for parsed source nodes. Each node holds its file and its owning node, and implements the
 * SCI object interface on top of a few hooks. Subclasses supply the positions, the copying and the
 * read-only state, while text, scope, project and language are derived from the file and the chain
 * of owners. Cut and CanCut combine Copy with CanDelete and Delete, and Dispose drops the
 * references the node holds.
 */
using System;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.NonSource;

namespace Elrevia.SCI.Impl.Common.Source
{
  [Serializable]
  public abstract class SourceObjectBase : SciObject, IDisposable
  {
    [NonSerialized]
    UserData userData;

    public SourceFile file;
    private SourceObjectBase owner;

    protected SourceObjectBase(SourceFile file, SourceObjectBase owner)
    {
      this.file = file;
      this.owner = owner;
    }

    public virtual void Dispose()
    {
      userData = null;
      file = null;
      owner = null;
    }

    public SourceObjectBase Owner
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return owner; }
      protected set { owner = value; }
    }

    public virtual SciScope ContainingScope
    {
      get
      {
        // Walks up the owners and returns the nearest one that is a scope. A node with no scope
        // among its ancestors falls back to its file.
        for (SourceObjectBase obj = Owner; obj != null; obj = obj.Owner)
          if (obj is SciScope)
            return (SciScope)obj;
        return file;
      }
    }

    public virtual SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
      return this;
    }

    public virtual string GetText()
    {
      SciTextPositions pos = GetPositions();
      // The text is the slice between the offsets from GetPositions, measured in the owning file's
      // text.
      return file.Text.Substring(pos.StartOffset, pos.EndOffset - pos.StartOffset);
    }

    public virtual string GetTextToPaste(SciElementKind destContainerkind)
    {
      return GetText();
    }

    protected internal virtual void Delete()
    {
    }

    protected virtual bool CanDelete()
    {
      return true;
    }

    public abstract SciTextPositions GetPositions();
    protected internal abstract SourceObjectBase Copy();

    internal SciObject Cut()
    {
      SciObject result = Copy();
      // A null copy means the node cannot be cut, so it is left in place instead of being deleted.
      if (result == null)
        return null;
      Delete();
      return result;
    }

    internal bool CanCut()
    {
      // Copy is called only as a test here, so any work a subclass does in Copy also runs when no
      // cut follows.
      if (Copy() == null)
        return false;
      return CanDelete();
    }

    #region SciObject members
    SciScope SciObject.ContainingScope { get { return ContainingScope; } }
    bool SciObject.ReadOnly { get { return ReadOnly; } }
    SciTextPositions SciObject.Positions { get { return GetPositions(); } }
    SciObject SciObject.Copy()
    {
      // A factory parse error during copying yields null instead of an exception, so callers treat
      // the node as not copyable.
      try
      {
        return Copy();
      }
      catch (SciGenericFactoryException) //exception on copy is ignored
      {
        return null;
      }
    }
    SciFile SciObject.ContainingFile { get { return file; } }

    bool SciObject.CanReplace(SciObject newObj)
    {
      return false;
    }

    bool SciObject.CanDelete()
    {
      return CanDelete();
    }

    SciObject SciObject.Replace(SciObject newObj)
    {
      return null;
    }

    SciObject SciObject.Cut()
    {
      return Cut();
    }

    void SciObject.Delete()
    {
      // Only this interface path checks CanDelete first; the internal Delete and Cut do not check
      // it.
      if (!CanDelete())
        return;
      Delete();
    }


    bool SciObject.CanCut()
    {
      return CanCut();
    }

    SciUserData SciObject.UserData
    {
      get
      {
        if (userData == null)
          userData = new UserData();
        return userData;
      }
    }

    public SciProject Project
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return file.project; }
    }

    string SciObject.GetText()
    {
      return GetText();
    }

    public abstract bool ReadOnly { get; }

    string SciObject.Language
    {
      get { return file.Language; }
    }

    private SciObject AsSciObject { get { return this; } }
    #endregion SciObject members
  }
}
