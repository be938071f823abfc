/*
 * Wraps a Delphi procedural type declaration (a `type` entry whose node is a method heading) as a
 * SourceDelegate, so the generic code model can read and edit it. Most edits follow the same
 * pattern: open the file's updater, unwrap the FakeNode returned by NewParserHelper.Convert to
 * reach the MethodNode or NamedNode, replace text spans, and queue the object with
 * AddToAdjustList. AdjustNode then re-reads the parsed node and refreshes isOfObject. Generic
 * parameter text, the parameter list, the procedure/function kind and visibility are all edited by
 * rewriting the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
  [Serializable]
  public class DelphiDelegate : SourceDelegate, IProcFuncTransformable
  {
    #region Constructor
    /// <summary>
    /// Mirrors MethodNode.isOfObject from the last parsed node; it is refreshed in AdjustNode and
    /// copied by CloneTo(SourceObject).
    /// </summary>
    internal bool isOfObject;

    public DelphiDelegate(SourceFile file, SourceObject owner)
        : base(file, owner)
    {
    }
    #endregion

    #region Cloning
    /// <summary>
    /// Builds the copy in three steps: construct it, copy fields through CloneTo(SourceObject) so
    /// isOfObject travels with it, then copy the child objects into the target file.
    /// </summary>
    public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner)
    {
      SourceObject obj = new DelphiDelegate(file, owner);
      this.CloneTo(obj);
      base.CloneChildsTo((SourceDelegate) obj, file);

      return obj;
    }
    #endregion Cloning

    #region Generic
    protected override IEnumerable<SciTemplateParameterConstraint> GetConstraints()
    {
      // Returns an empty list, so this delegate never reports constraints on its generic
      // parameters.
      return new List<SciTemplateParameterConstraint>();
    }

    protected override string TemplateParametersText
    {
      get
      {
        // Joins the parameter names with commas and no spaces, e.g. parameters T and U give "T,U";
        // with no parameters the result is an empty string.
        StringBuilder sb = new StringBuilder();
        foreach (SciTemplateNonSpecializedParameter parameter in ((SciTemplate)this).TemplateParameterList.Parameters) {
          if (sb.Length > 0)
            sb.Append(",");
          sb.Append(parameter.Name);
        }
        return sb.ToString();
      }
      set
      {
        using (IFileUpdater uper = file.GetUpdater()) {
          Node n = NewParserHelper.Convert(uper.Get(this));
          FakeNode fakeNode = (FakeNode) n;
          NamedNode node = (NamedNode) fakeNode.innerNode;
          TypeParamsNodeList prms = node.name.GenericParms;
          // With no existing generic list, a non-empty value is inserted as "<value>" right after
          // the name, and an empty value leaves the source untouched; an existing list is either
          // replaced or removed.
          if (prms == null) {
            if (value.Length != 0)
              uper.Replace(node.name.endLoc, node.name.endLoc, "<" + value + ">");
          } else {
            if (value.Length != 0)
              uper.Replace(prms.startLoc, prms.endLoc, "<" + value + ">");
            else
              uper.Replace(prms.startLoc, prms.endLoc, "");
          }
          // Queues the delegate so AdjustNode runs on the reparsed node and the model matches the
          // new text.
          uper.AddToAdjustList(this);
        }
      }
    }

    protected override IEnumerable ParseTemplateParametersText(string value)
    {
      return NewParserHelper.ParseGenericParameterListText(value);
    }
    #endregion

    public override void AdjustNode(INode n)
    {
      Node node = NewParserHelper.Convert(n);
      // The updater hands back a FakeNode wrapper; the MethodNode inside carries the "of object"
      // flag, which is read before the base class adjusts the rest.
      node = ((FakeNode) node).innerNode;
      this.isOfObject = ((MethodNode) node).isOfObject;
      base.AdjustNode(n);
    }

    public override void CloneTo(SourceObject obj)
    {
      DelphiDelegate dd = (DelphiDelegate) obj;
      dd.isOfObject = this.isOfObject;
      base.CloneTo(obj);
    }

    protected override void doDelete()
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        Node n = NewParserHelper.Convert(uper.Get(this));
        Node whatToKill = ((FakeNode)n).innerNode;
        MethodNode method = ((MethodNode)whatToKill);
        SectionNode section = method.typeSection;
        // When the enclosing type section holds at most one declaration, the whole section is
        // removed so no bare `type` keyword is left; otherwise only this declaration's span is
        // removed.
        if (section != null && section.nodes != null && section.nodes.Count <= 1)
          uper.Replace(section.startLoc, section.endLoc, String.Empty);
        else
          uper.Replace(whatToKill.startLoc, whatToKill.endLoc, String.Empty);
      }
    }

    protected override bool CanSetName(string newName)
    {
      if (!NewParserHelper.IsValidId(newName))
        return false;

      // A rename that changes only letter case is accepted before the scope clash check, because
      // the project's name comparer would count the new name as a clash with this delegate itself;
      // e.g. "TNotify" to "TNOTIFY" returns true here.
      if (String.Compare(newName, GetName(), true) == 0 && !newName.Equals(GetName()))
        return true;

      if (!SourceUtil.IsSafeName(newName, ContainingScope, DelphiProject.GetNameComparer()))
        return false;

      return base.CanSetName(newName);
    }

    protected override void TryRenameFile(string newName)
    {
    }

    /// <summary>
    /// Inside an interface, a Protected modifier is passed to doClearProperty and a Published one
    /// is mapped to Internal.
    /// </summary>
    public override void resolveColision(SciScope container)
    {
      base.resolveColision(container);
      if (container is SciElement && ((SciElement)container).Kind == SciElementKind.Interface) {
        if (HaveProperty(modifiers, SciProperty.Protected))
          doClearProperty(SciProperty.Protected);
        else if (HaveProperty(modifiers, SciProperty.Published))
          doSetProperty(SciProperty.Internal);
      }
    }

    #region Properties
    protected override SciPropertiesAsFlags GetReadible()
    {
      return SciPropertiesAsFlags.Structural | SciPropertiesAsFlags.Visibility;
    }


    protected override SciPropertiesAsFlags GetWritable()
    {
      return SciPropertiesAsFlags.Structural | SciPropertiesAsFlags.Visibility;
    }

    protected override bool doCanSetProperty(SciProperty p)
    {
      return true;
    }

    protected override bool doCanClearProperty(SciProperty p)
    {
      return true;
    }

    protected override void doSetProperty(SciProperty p)
    {
      switch (p)
      {
        case SciProperty.Private:
        case SciProperty.Public:
        case SciProperty.Protected:
        case SciProperty.Internal:
        case SciProperty.Published:
        case SciProperty.DelphiStrictProtected:
          // All six visibility values go to NewNodeHelper.SetInnerClassVisibility; any other
          // property is ignored.
          NewNodeHelper.SetInnerClassVisibility(this, p);
          break;
        default:
          return;
      }
    }

    public override void doClearProperty(SciProperty p)
    {
    }
    #endregion

    #region IProcFuncTransformable Members
    void IProcFuncTransformable.TransformToFunction(string new_type)
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        MethodNode method = MethodNodeOf(uper);
        // Rewrites the heading keyword and return type in place; the procedure case below passes
        // null so no return type is written.
        NewNodeHelper.TransformHeading(method, "function", new_type, uper);

        uper.AddToAdjustList(this);
        // FixChanged runs while the updater is still open, after the delegate has been queued for
        // adjustment.
        base.FixChanged();
      }
    }

    void IProcFuncTransformable.TransformToProcedure()
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        MethodNode method = MethodNodeOf(uper);
        NewNodeHelper.TransformHeading(method, "procedure", null, uper);

        uper.AddToAdjustList(this);
        base.FixChanged();
      }
    }
    #endregion

    #region private supporting function
    private MethodNode MethodNodeOf(IFileUpdater fu)
    {
      return (MethodNode)((FakeNode)NewParserHelper.Convert(fu.Get(this))).innerNode;
    }

    private void SetParameterList(string text, IFileUpdater fu)
    {
      MethodNode meth = MethodNodeOf(fu);
      // Text is written only when a parameter node exists and is not of kind cParamSignature; in
      // any other case nothing is inserted.
      if (meth.parms != null && meth.parms.kind != Node.Kind.cParamSignature)
      {
        fu.Replace(meth.parms.startLoc, meth.parms.endLoc, text);
      }
    }
    #endregion

    #region Parameters
    protected override SourceDelegate.SourceParameterList ParameterList
    {
      get
      {
        return new DelphiSourceParameterList(this);
      }
    }
    protected class DelphiSourceParameterList : SourceDelegate.SourceParameterList
    {
      internal DelphiSourceParameterList(DelphiDelegate del)
        : base(del)
      {
      }

      protected override void SetText(string newText)
      {
        // Forward declarations for types named in the new text are inserted before the updater is
        // opened for the parameter rewrite.
        TypeBuilder.InsertForwardsForParameters((DelphiDelegate)this.Owner, newText);
        using (IFileUpdater uper = this.Owner.file.GetUpdater())
        {
          ((DelphiDelegate)this.Owner).SetParameterList(newText == null || newText.Length == 0 ? String.Empty : "(" + newText + ")", uper);

          uper.AddToAdjustList(this.Owner);
          this.Owner.FixChanged();
        }
      }
    }
    #endregion
  }
}
