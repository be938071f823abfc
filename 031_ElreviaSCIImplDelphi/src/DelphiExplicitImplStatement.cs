/*
 * Represents a method-mapping statement inside a class declaration and exposes it as a reference
 * to the method it names. Each reference query opens an updater on the source file, takes the
 * parsed method node for this statement and reads its mapped method name, but only when that name
 * is still unresolved. The referenced method is found by searching the owner class's sections by
 * name. Editing, deleting, moving and cloning are refused or not supported.
 */
using System;
using System.Text;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
  class DelphiExplicitImplStatement : SourceMember, SciExplicitImplStatement
  {
    /// <summary>
    /// Kept as separate fields so the updater and the owner's class node can be reached; both are
    /// cleared on Dispose.
    /// </summary>
    SourceObject owner;
    SourceFile file;

    public DelphiExplicitImplStatement(SourceFile file, SourceObject owner)
      : base(SciElementKind.DELEGATE_METHOD_MAPPING, file, owner)
    {
      this.owner = owner;
      this.file = file;
    }

    public override void Dispose()
    {
      // The references are dropped before the base class disposes, so later use of this object
      // cannot reach the file or the owner.
      this.owner = null;
      this.file = null;
      base.Dispose();
    }

    protected override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
    {
      // The base members are visited first, then the statement reports itself, because it is
      // itself a reference.
      base.Visit(visitor, inDeclarationsOnly);
      visitor(this);
    }

    protected override bool CanDelete()
    {
      return false;
    }

    protected override bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
    {
      return false;
    }

    /// <summary>
    /// Gives the class's own code access to the explicitly implemented SciReference members, which
    /// ObjectAtPosition needs.
    /// </summary>
    private SciReference AsSciReference
    {
      get { return this; }
    }

    SciElement SciReference.ReferencedElement
    {
      get
      {
        SciElement ret = null;

        // The updater is disposed before returning, so the parsed nodes are read only inside this
        // block.
        using (var u = file.GetUpdater())
        {
          var metnode = (Elrevia.Delphi.MethodNode)NewParserHelper.Convert(u.Get(this));
          if(metnode.mappedMethodName!=null && metnode.mappedMethodName is Elrevia.Delphi.Unresolved) 
          {
            Elrevia.Delphi.Unresolved m = (Elrevia.Delphi.Unresolved)metnode.mappedMethodName;
            var clss = (Elrevia.Delphi.ClassNode)NewParserHelper.Convert(u.Get(Owner));
            // Each class section is searched in order, and the first node whose name matches stops
            // the search, so a match in an earlier section wins.
            foreach (Elrevia.Delphi.ClassSectionNode item in clss.members)
            {
              var found = AlgUtil.Find(item, delegate(object n)
                {
                  // The match ignores case, so a mapped name of "doRun" finds a member declared
                  // "DoRun".
                  return Elrevia.Delphi.Node.NameOf((Elrevia.Delphi.Node)n).Equals(m.name, StringComparison.InvariantCultureIgnoreCase);
                });
              if (found != null)
              {
                // The resolved element may not be a method. The cast on return then yields null.
                ret = NewResolver.Resolve(Project, (Elrevia.Delphi.Node)found, this);
                break;
              }
            }
          }
        }
        return ret as SciMethod;
      }
      set { throw new Exception("The method or operation is not implemented."); }
    }

    bool SciReference.CanSetReferencedElement(SciElement element)
    {
      return false;
    }

    string SciReference.ReferenceText
    {
      get
      {
        using (var u = file.GetUpdater())
        {
          var metnode = (Elrevia.Delphi.MethodNode)NewParserHelper.Convert(u.Get(this));
          if (metnode.mappedMethodName != null && metnode.mappedMethodName is Elrevia.Delphi.Unresolved)
          {
            Elrevia.Delphi.Unresolved m = (Elrevia.Delphi.Unresolved)metnode.mappedMethodName;
            // The text is cut from the file between the name's start and end offsets: with
            // startLoc 10 and endLoc 16, six characters from offset 10 are returned.
            return u.FileText.Substring(m.startLoc, m.endLoc - m.startLoc);
          }
        }
        // An empty string is returned when there is no unresolved mapped name.
        return string.Empty;
      }
      set {    throw new Exception("The method or operation is not implemented.");}
    }

    bool SciReference.CanSetReferenceText(string text)
    {
      return false;
    }

    SciObject SciReference.Owner
    {
      get { return Owner; }
    }


    protected override string GetSignature()
    {
      return ((SciElement)this).Name;
    }

    public override void resolveColision(SciScope container)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override string GuessNameAfterPaste(SciContainer container)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    protected override void doDelete()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    protected override void doSetProperty(SciProperty p)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override void doClearProperty(SciProperty p)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    protected override bool doCanSetProperty(SciProperty p)
    {
      return false;
    }

    protected override bool doCanClearProperty(SciProperty p)
    {
      return false;
    }

    public override SourceObject CloneTo(SourceFile file, SourceObject owner)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {

      using (IFileUpdater u = file.GetUpdater())
      {
        var metnode = (Elrevia.Delphi.MethodNode)NewParserHelper.Convert(u.Get(this));
        if (metnode.mappedMethodName != null && metnode.mappedMethodName is Elrevia.Delphi.Unresolved)
        {
          Elrevia.Delphi.Unresolved m = (Elrevia.Delphi.Unresolved)metnode.mappedMethodName;
          // Both ends are inclusive, so an offset equal to endLoc, just after the last character,
          // still hits the name.
          if (m.startLoc <= offset && offset <= m.endLoc)
          {
            return AsSciReference.ReferencedElement;
          }
        }
      }
      return null;
    }
  }
}
