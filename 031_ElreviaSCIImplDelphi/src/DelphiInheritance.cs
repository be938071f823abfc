/*
 * Delphi-specific inheritance entry of a class part, that is one ancestor in its type list.
 * Changing the referenced ancestor may add an import and a declaration placement via
 * ForwardHelper. Deleting it edits the source text through a file updater, choosing the text span
 * from the entry's neighbours in the list.
 */
using System;

using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Instantiations;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi {

  [Serializable]
  public class DelphiInheritance : SourceInheritance {
    public DelphiInheritance(SourceFile file, SourceObject owner) : base(file, owner) {
    }
    /// <summary>
    /// Builds a fresh instance for the target file and owner, then copies this entry's data into it
    /// with AdjustData.
    /// </summary>
    public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner) {
      DelphiInheritance c = new DelphiInheritance(file, owner);
      c.AdjustData(this);
      return c;
    }

    /// <summary>
    /// Replaces the whole source span of this reference with the new text.
    /// </summary>
    override protected void doSetReferenceText(string newText) {
      using (IFileUpdater u = file.GetUpdater()) {
        SciTextPositions positions = GetPositions();
        u.Replace(positions.StartOffset, positions.EndOffset, newText);
      }
    }
    override protected void SetReferenceElement(SciElement value) {

      // Ensure that we can import new type.
      SciElement newRef = InstantiationUtil.GetRealTemplate(value);

      // An import is only needed when the resolved template lives in a different file than this
      // one.
      if (file != null && newRef != null && newRef.ContainingFile != file) {
        ForwardHelper.EnsureImport(file, newRef);
      }

      base.SetReferenceElement(value);

      // ensure instantiation data visisbility  if needed

      SourceClassPart owner = (SourceClassPart) Owner;

      // Applies only to targets in the owner's project that are either a typedef in the owner's
      // file or a multi-part class whose first part is in that file.
      if (owner != null &&
        value.Project == owner.file.project &&
        (
          ((value is SciTypeDef) && value.ContainingFile == owner.file) ||
          ((value is SciClass) && !((SciClass)value).IsSingleParted && ((SciClass)value).Parts[0].ContainingFile == owner.file)
        )
      ) {
        ForwardHelper.EnsureDeclarationBeneath(value, owner, owner);
      }
    }

    override protected void doDelete() {
      using (IFileUpdater u = file.GetUpdater()) {
        Elrevia.SCI.Impl.Common.INode deletedNode = u.Get(this);
        
        Elrevia.SCI.Impl.Common.INode aggregateNodePart = u.Get(Owner);
        
        AggregateNode an = NewParserHelper.Convert(aggregateNodePart) as AggregateNode;

        Elrevia.SCI.Impl.Common.INode prevNode;
        Elrevia.SCI.Impl.Common.INode nextNode;
        AlgUtil.FindSibling(file.project.Helper.ChildPerformer.Inheritances(aggregateNodePart), deletedNode, out prevNode, out nextNode);
        Node prevCandidate = NewParserHelper.Convert(prevNode);
        Node nextCandidate = NewParserHelper.Convert(nextNode);

        Node delNode = NewParserHelper.Convert(deletedNode);
        Unresolved unres = GetUnresolved(delNode);

        // With a previous sibling, the text from that sibling's end through the deleted entry's
        // end is removed, taking the separator along.
        if (prevCandidate != null) {
          u.Replace(prevCandidate.endLoc, unres.endLoc, "");
        } else if (nextCandidate != null) {
          string rootName = DelphiStrings.GetRootObjectName((DelphiProject) file.project);
          // When the first ancestor is deleted but others remain, the root object name is put
          // first, unless the deleted name already was the root.
          string suffix = unres.name == rootName ? "" : rootName + ", ";
          u.Replace(an.typeList.startLoc + 1, nextCandidate.startLoc, suffix);
        } else {
          // The deleted entry was the only one, so the whole type list is removed.
          u.Replace(an.typeList.startLoc, an.typeList.endLoc, "");
        }
      }
    }

    /// <summary>
    /// A MINUS node is unwrapped to its right operand; any other kind but UNRESOLVED yields null.
    /// </summary>
    Unresolved GetUnresolved(Node n) {
      switch (n.kind) {
        case Node.Kind.UNRESOLVED:
          return (Unresolved) n;
        case Node.Kind.MINUS:
          return GetUnresolved(((BinaryOp) n).right);
        default:
          return null;
      }
    }
  }
}
