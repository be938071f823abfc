/*
 * Works out where a member's text should be pasted next to an anchor node inside a class
 * declaration, and which extra keywords it needs. The constructor records the member, anchor,
 * direction and class, then runs Init to collect the member's visibility, the anchor's section and
 * the anchor's neighbours. EvaluatePasteConditions then picks one of three strategies: same
 * visibility, new section before, or new section after. If a neighbour already has the member's
 * visibility, the anchor and direction move to that neighbour and Init runs again, so the shared
 * fields match the new anchor. Callers then use GetPosToPasteTo for the offset and
 * ChangeTextIfNecessary to wrap the text.
 */
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
    internal class GuessPasteMemberConditions
    {
      private SCI.SciMember memberToPaste;
      private Node anchorNode;
      /// <summary>
      /// True when pasting before the anchor. EvaluatePasteConditions may flip it when the anchor
      /// moves to a neighbour.
      /// </summary>
      private bool before;
      private AggregateNode classNode;
      private SCI.SciProperty memberToPasteVisibility;
      private ClassSectionNode anchorClassSection;
      /// <summary>
      /// Neighbours of the anchor among all class members, across sections. Either one is null at
      /// the corresponding end of the class.
      /// </summary>
      private Node pred;
      private Node succ;
      private ClassSectionNode predClassSection;
      private ClassSectionNode succClassSection;
      /// <summary>
      /// True when no member precedes the anchor inside its own section.
      /// </summary>
      private bool anchorFirstInItsSection;

      /// <summary>
      /// Strategy contract: a paste offset plus four text edits, any of which may leave the text
      /// unchanged.
      /// </summary>
      private interface IPasteConditions 
      {
          int GetPosToPaste();
          void AddVisibilitySectionBeforeIfNecessary(ref string text);
          void AddVisibilitySectionAfterIfNecessary(ref string text);
          void AddVarKeywordBeforeIfNecessary(ref string text);
          void AddVarKeywordAfterIfNecessary(ref string text);
      }

      /// <summary>
      /// Gives each strategy access to the fields computed by the owning instance.
      /// </summary>
      private class BasePasteConditions
      {
          protected GuessPasteMemberConditions gpc;

          protected BasePasteConditions(GuessPasteMemberConditions gpc)
          {
              this.gpc = gpc;
          }
      }

      /// <summary>
      /// Used when the member joins a section of its own visibility. No visibility keyword is
      /// added; only var keywords around field blocks may be needed.
      /// </summary>
      private class SameVisibilityPasteConditions : BasePasteConditions, IPasteConditions
      {
          public SameVisibilityPasteConditions(GuessPasteMemberConditions gpc) : base(gpc)
          {
          }

          int IPasteConditions.GetPosToPaste()
          {
              Node anchor;
              // A FakeFieldNode stands in for its field, so the offsets are taken from the wrapped
              // field.
              if (gpc.anchorNode is FakeFieldNode)
                  anchor = ((FakeFieldNode)gpc.anchorNode).field;
              else
                  anchor = gpc.anchorNode;
              // Pasting after the anchor uses its end offset; pasting before it uses its start
              // offset.
              if (!gpc.before)
                  return anchor.endLoc;
              else
                  return anchor.startLoc;
          }

          void IPasteConditions.AddVisibilitySectionBeforeIfNecessary(ref string text)
          {
          }

          void IPasteConditions.AddVisibilitySectionAfterIfNecessary(ref string text)
          {
          }

          void IPasteConditions.AddVarKeywordBeforeIfNecessary(ref string text)
          {
              // Only fields need a var keyword ahead of them. The node right above the paste point
              // is pred when pasting before, and the anchor itself when pasting after.
              if (gpc.memberToPaste.Kind != SCI.SciElementKind.Variable)
                  return;
              Node nodeAbove = gpc.before ? gpc.pred : gpc.anchorNode;
              // If that node is not a field element, the pasted field would follow a non-field
              // member with no var block, so one is opened. When there is no node above, nothing
              // is added.
              if (nodeAbove != null && nodeAbove.kind != Node.Kind.FieldSectionElement)
                  text = "\nvar " + text;
          }

          /// <summary>
          /// A field owns a var keyword when one of the section's keywords ends exactly at the
          /// field's mark offset.
          /// </summary>
          Node GetFieldVarKeyword(Node fn, ClassSectionNode csn)
          {
              foreach (Node n in csn.keywords)
                  if (n.endLoc == fn.markLoc)
                      return n;
              return null;
          }

          void IPasteConditions.AddVarKeywordAfterIfNecessary(ref string text)
          {
              // Only non-fields need this edit. If the node below the paste point is a field in
              // the anchor's section with no var keyword of its own, it relied on a var block that
              // the pasted member now interrupts, so var is reopened after the text.
              if (gpc.memberToPaste.Kind == SCI.SciElementKind.Variable)
                  return;
              Node a = gpc.before ? gpc.anchorNode : gpc.succ;
              if (a == null)
                  return;
              if (a != null && a.kind == Node.Kind.FieldSectionElement && gpc.succClassSection == gpc.anchorClassSection && GetFieldVarKeyword(a, gpc.succClassSection) == null)
                  text += "\nvar ";
          }
      }

      /// <summary>
      /// Used when the member's visibility differs from that of its neighbours and it is pasted
      /// before the anchor.
      /// </summary>
      private class NewSectionBeforePasteConditions : BasePasteConditions, IPasteConditions
      {
          public NewSectionBeforePasteConditions(GuessPasteMemberConditions gpc) : base(gpc)
          {
          }

          int IPasteConditions.GetPosToPaste()
          {
              // When the anchor is first in its section, the paste goes ahead of the section's
              // visibility keyword if one is recorded (nonzero visibilityStart), or else at the
              // section start. This keeps the new section from landing between that keyword and
              // the anchor.
              if (gpc.anchorFirstInItsSection)
              {
                  if (gpc.anchorClassSection.visibilityStart != 0)
                      return gpc.anchorClassSection.visibilityStart;
                  else
                      return gpc.anchorClassSection.startLoc;
              }
              else
                  return gpc.anchorNode.startLoc;
          }

          void IPasteConditions.AddVisibilitySectionBeforeIfNecessary(ref string text)
          {
              // Opens a new section with the member's own visibility keyword. The third argument
              // says whether the member is a field.
              text = DelphiStrings.GetPropertyText(gpc.memberToPasteVisibility, true, gpc.memberToPaste is SCI.Impl.Common.Source.SourceField) + " " + text;
          }

          void IPasteConditions.AddVisibilitySectionAfterIfNecessary(ref string text)
          {
              // Pasting in the middle of a section splits it, so the anchor's visibility is
              // restated after the text. When the anchor was first in its section, the section's
              // own keyword already follows the paste point.
              if (gpc.anchorFirstInItsSection)
                  return;
              SCI.SciProperty prop = NewNodeHelper.Visibility2Property(gpc.anchorClassSection.visibility);
              text = text + "\n" + DelphiStrings.GetPropertyText(prop, true, gpc.anchorNode.kind == Node.Kind.FieldSectionElement) + " ";
          }

          void IPasteConditions.AddVarKeywordBeforeIfNecessary(ref string text)
          {
          }

          void IPasteConditions.AddVarKeywordAfterIfNecessary(ref string text)
          {
          }
      }

      /// <summary>
      /// Used when pasting after the anchor into a new section with the member's visibility.
      /// </summary>
      private class NewSectionAfterPasteConditions : BasePasteConditions, IPasteConditions
      {
          public NewSectionAfterPasteConditions(GuessPasteMemberConditions gpc) : base(gpc)
          {
          }

          int IPasteConditions.GetPosToPaste()
          {
              return gpc.anchorNode.endLoc;
          }

          void IPasteConditions.AddVisibilitySectionBeforeIfNecessary(ref string text)
          {
              text = DelphiStrings.GetPropertyText(gpc.memberToPasteVisibility, true, gpc.memberToPaste is SCI.Impl.Common.Source.SourceField) + " " + text;
          }

          void IPasteConditions.AddVisibilitySectionAfterIfNecessary(ref string text)
          {
              // With no successor, nothing follows the text. Otherwise the successor's section
              // visibility is restated so the members after the paste keep it, using the field
              // form when the successor is a field.
              if (gpc.succ == null)
                  return;
              SCI.SciProperty prop = NewNodeHelper.Visibility2Property(gpc.succClassSection.visibility);
              text = text + "\n" + DelphiStrings.GetPropertyText(prop, true, gpc.succ.kind == Node.Kind.FieldSectionElement) + " ";
          }

          void IPasteConditions.AddVarKeywordBeforeIfNecessary(ref string text)
          {
          }

          void IPasteConditions.AddVarKeywordAfterIfNecessary(ref string text)
          {
          }
      }

      /// <summary>
      /// Strategy chosen once in the constructor; every paste query delegates to it.
      /// </summary>
      private IPasteConditions pasteConditions;

      public GuessPasteMemberConditions(SCI.SciMember memberToPaste, Node anchorNode, bool before, AggregateNode classNode)
      {
          this.memberToPaste = memberToPaste;
          this.anchorNode = anchorNode;
          this.before = before;
          this.classNode = classNode;
          Init();
          pasteConditions = EvaluatePasteConditions();
      }

      /// <summary>
      /// Tries the anchor's own section first, then the predecessor when pasting before, then the
      /// successor when pasting after. For example, pasting a protected member before an anchor in
      /// a public section, where the predecessor sits in a protected section, moves the anchor to
      /// that predecessor and pastes after it.
      /// </summary>
      private IPasteConditions EvaluatePasteConditions()
      {
          if (memberToPasteVisibility == NewNodeHelper.Visibility2Property(anchorClassSection.visibility))
              return new SameVisibilityPasteConditions(this);
          else if (before && pred != null && predClassSection != null && memberToPasteVisibility == NewNodeHelper.Visibility2Property(predClassSection.visibility))
          {
              anchorNode = pred;
              before = false;
              // Init must run again because the sections, the neighbours and the first-in-section
              // flag all depend on the anchor.
              Init();
              return new SameVisibilityPasteConditions(this);
          }
          else if (!before && succ != null && memberToPasteVisibility == NewNodeHelper.Visibility2Property(succClassSection.visibility))
          {
              anchorNode = succ;
              before = true;
              Init();
              return new SameVisibilityPasteConditions(this);
          }
          else if (before)
              return new NewSectionBeforePasteConditions(this);
          else
              return new NewSectionAfterPasteConditions(this);
      }

      private void Init()
      {
          // AlgUtil.Find picks the member's visibility from these candidates using the member's
          // SciProperties flags.
          SCI.SciProperty[] candidates = { default(SCI.SciProperty), SCI.SciProperty.Private, SCI.SciProperty.Protected, SCI.SciProperty.Public, SCI.SciProperty.Published, SCI.SciProperty.Internal, SCI.SciProperty.Strict };

          memberToPasteVisibility = AlgUtil.Find(candidates, (p) => { return memberToPaste.SciProperties[p]; } );
          anchorClassSection = AggregateNode_Helper.GetClassSection(anchorNode, classNode);
          // The class members come from the file helper's child performer and are unwrapped back
          // to parser nodes, so the anchor's neighbours are found across the whole class.
          System.Collections.IEnumerable classNodeMembers = ((SCI.Impl.Common.Source.SourceObjectBase)memberToPaste).@file.Helper.ChildPerformer.Class(NewParserHelper.Convert(classNode));
          AlgUtil.FindSibling(NewParserHelper.ConvertBack(classNodeMembers), anchorNode, out pred, out succ);
          if (pred != null)
              predClassSection = AggregateNode_Helper.GetClassSection(pred, classNode);
          if (succ != null)
              succClassSection = AggregateNode_Helper.GetClassSection(succ, classNode);

          Node prev, next;
          // A second sibling search inside the anchor's own section only determines whether
          // anything precedes the anchor there.
          AlgUtil.FindSibling(anchorClassSection, anchorNode, out prev, out next);
          anchorFirstInItsSection = prev == null;
      }

      public int GetPosToPasteTo()
      {
          return pasteConditions.GetPosToPaste();
      }

      private void AddVisibilitySectionBeforeIfNecessary(ref string text)
      {
          pasteConditions.AddVisibilitySectionBeforeIfNecessary(ref text);
      }

      private void AddVisibilitySectionAfterIfNecessary(ref string text)
      {
          pasteConditions.AddVisibilitySectionAfterIfNecessary(ref text);
      }

      private void AddVarKeywordBeforeIfNecessary(ref string text)
      {
          pasteConditions.AddVarKeywordBeforeIfNecessary(ref text);
      }

      private void AddVarKeywordAfterIfNecessary(ref string text)
      {
          pasteConditions.AddVarKeywordAfterIfNecessary(ref text);
      }

      /// <summary>
      /// Applies the four edits in a fixed order. In each strategy shown, only one kind of edit
      /// does anything: var keywords for same visibility, visibility keywords for new sections. For
      /// example, pasting the field "x: Integer;" after a method in the same section turns the text
      /// into "\nvar x: Integer;".
      /// </summary>
      public void ChangeTextIfNecessary(ref string text)
      {
          AddVarKeywordBeforeIfNecessary(ref text);
          AddVisibilitySectionBeforeIfNecessary(ref text);
          AddVisibilitySectionAfterIfNecessary(ref text);
          AddVarKeywordAfterIfNecessary(ref text);
      }

      /// <summary>
      /// Reports the direction after evaluation, which differs from the constructor argument when
      /// the anchor moved to a neighbour.
      /// </summary>
      public bool Before
      {
          get
          {
              return before;
          }
      }
  }
}
