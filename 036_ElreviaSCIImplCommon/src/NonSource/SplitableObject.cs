/*
 * Presents an object whose definition is spread over several part objects as one SciObject.
 * Language and project come from the owner, while file, positions and text come from the part only
 * when there is exactly one part. Parts are appended with AddPart and read back as a copy. The
 * virtual Copy, CanDelete and Delete hooks carry every clipboard and delete operation, so a
 * subclass decides what Cut, CanCut and Delete do.
 */
using System;
using System.Collections.Generic;

using Elrevia.SCI;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Common.NonSource
{
  public class SplitableObject<PartType, OwnerType> : SciObject where PartType : SciObject
  where OwnerType : SciObject
  {
    /// <summary>
    /// Created on the first read of UserData and reused after that, so every caller gets the same
    /// instance.
    /// </summary>
    UserData userData;

    protected readonly OwnerType owner;
    /// <summary>
    /// Kept in insertion order. Index 0 is the part used for ContainingScope, and a count of
    /// exactly one selects the single-part answers below.
    /// </summary>
    internal readonly List<PartType> parts = new List<PartType>();

    protected SplitableObject(OwnerType owner_)
    {
      owner = owner_;
    }

    #region Data
    public void AddPart(PartType part)
    {
      parts.Add(part);
    }

    /// <summary>
    /// Returns a fresh list on each read, so callers can change the result without touching the
    /// internal parts. Parts added later do not appear in a list that was already returned.
    /// </summary>
    public List<PartType> Parts
    {
      get
      {
        List<PartType> ret = new List<PartType>();
        ret.AddRange(this.parts);
        return ret;
      }
    }
    #endregion Data

    #region SciObject
    /// <summary>
    /// Returns null by default, which makes CanCut report false until a subclass overrides this
    /// method.
    /// </summary>
    protected virtual SciObject Copy()
    {
      return null;
    }

    protected virtual bool CanDelete()
    {
      return false;
    }

    protected virtual void Delete()
    {
    }

    string SciObject.Language { get { OwnerType i = owner; return i.Language; } }

    SciProject SciObject.Project { get { OwnerType i = owner; return i.Project; } }

    SciFile SciObject.ContainingFile
    {
      get
      {
        // With zero parts, or with two or more, there is no single file, so the getter throws
        // instead of choosing one.
        if (parts.Count == 1)
          return parts[0].ContainingFile;
        else
          throw new Exception("Class is not single parted.");
      }
    }

    /// <summary>
    /// Uses the first part even when there are several. With no parts, the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    SciScope SciObject.ContainingScope { get { return parts[0].ContainingScope; } }
    SciTextPositions SciObject.Positions
    {
      get
      {
        // Several parts yield empty positions instead of throwing, unlike ContainingFile.
        if (parts.Count == 1)
          return parts[0].Positions;
        else
          return new SciTextPositions();
      }
    }
    string SciObject.GetText()
    {
      // Returns null for zero or several parts, because the text then has no single range.
      if (parts.Count == 1)
        return parts[0].GetText();
      else
        return null;
    }

    bool SciObject.ReadOnly { get { throw new Exception("The method or operation is not implemented."); } }
    SciUserData SciObject.UserData { get { if (userData == null) userData = new UserData(); return userData; } }

    SciObject SciObject.Copy()
    {
      return Copy();
    }
    #endregion SciObject

    #region SciObject members
    /// <summary>
    /// The copy is taken before Delete runs, while the object still exists. With the default hooks,
    /// Cut returns null and deletes nothing.
    /// </summary>
    SciObject SciObject.Cut()
    {
      SciObject res = Copy();
      Delete();
      return res;
    }

    bool SciObject.CanCut()
    {
      // Both conditions are needed: a cut must hand back a copy and must be allowed to remove the
      // original.
      return Copy() != null && CanDelete();
    }

    void SciObject.Delete()
    {
      Delete();
    }

    bool SciObject.CanDelete()
    {
      return CanDelete();
    }

    SciObject SciObject.Replace(SciObject newObj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool SciObject.CanReplace(SciObject newObj)
    {
      return false;
    }
    #endregion SciObject members

    private SciObject AsSciObject { get { return this; } }
  }
}
