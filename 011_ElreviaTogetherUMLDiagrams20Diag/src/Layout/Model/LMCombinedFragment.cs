/*
 * Models a combined-fragment frame in the interaction layout, whose children are expected to be
 * interaction operands that span the same lifelines as the fragment. Horizontal position and width
 * set on the fragment are pushed down to every operand child, so the operands stay aligned with
 * their parent. The consistency check verifies the child frames and the lifeline mounting regions.
 * On the first violation it paints the node red and fixes a "violate" style state. A later check
 * that passes cancels that state again.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  class LMCombinedFragment:LMVisibleFrameWithPentagon {
    /// <summary>
    /// Holds the foreground colour the node had when it was marked violated. Color.Empty means the
    /// node is not currently marked, so this field also works as the flag that keeps the marking
    /// from being applied twice.
    /// </summary>
    Color myHasColorBeforeViolated = Color.Empty;

    internal LMCombinedFragment(IDiagramNode diagramNode)
      : base(diagramNode) {
    }

    public override void checkConsistancy() {
      base.checkConsistancy();
      // Runs after the base check, so the operand structure is validated on a frame the base has
      // already checked.
      checkInteractionOperands();
    }

    public override int getInnerHorizontalPadding() {
      return 0;
    }

    public override int getOuterHorizontalPadding() {
      return 3;
    }

    internal override void setX(int x) {
      base.setX(x);
      // Only operand children follow the fragment's x; any other child frame is left where it is.
      foreach (LMFrame frame in getChildList()) {
        if (frame is LMInteractionOperand) {
          frame.setX(x);
        }
      }
    }

    internal override void setWidth(int width) {
      base.setWidth(width);
      // The clamp applies only to what the operands receive; the base call above has already been
      // given the unclamped value.
      if (width < 0) {
        width = 0;
      }
      foreach (LMFrame frame in getChildList()) {
        if (frame is LMInteractionOperand) {
          frame.setWidth(width);
        }
      }
    }
    /// <summary>
    /// Thrown only inside checkInteractionOperands to stop at the first broken rule, and always
    /// caught there, so it never leaves this class.
    /// </summary>
    class IncorrectInteractionOperand:Exception {
      internal IncorrectInteractionOperand() {
      }
      internal IncorrectInteractionOperand(string message)
        : base(message) {
      }
    }

    /// <summary>
    /// Makes two passes. The first requires every child to be an operand that mounts on as many
    /// lifelines as the fragment, and collects the operands. The second requires each mounting
    /// region under the fragment's links to hold only sub-regions whose links lead to those
    /// operands, with one sub-region per operand.
    /// </summary>
    void checkInteractionOperands() {
     
      try {
        Elrevia.Together.InternalAPI.Util.Hashset operands = new Hashset();
        foreach (LMFrame childFrame in getChildList()) {
          if (!(childFrame is LMInteractionOperand)) {
            throw new IncorrectInteractionOperand("'CombinedFragment' contains frame other tham 'InteractionOperand'");
          }
          LMInteractionOperand lmIO = (LMInteractionOperand)childFrame;
          // Example: a fragment over 3 lifelines rejects an operand that is mounted on only 2 of
          // them.
          if (lmIO.getMountingLinksList().Count != this.getMountingLinksList().Count) {
            throw new IncorrectInteractionOperand("'InteractionOperand' tied to wrong number of lifelines");
          }
          operands.Add(childFrame);
        }
        System.Collections.IEnumerator links = this.mountingLinks();
        while (links.MoveNext()) {
          LMMountingLink lmMountingLink = (LMMountingLink)links.Current;
          LMMountingRegion lmMountingRegion = lmMountingLink.getMountingRegion();
          // A mounting link without a region is skipped and is not checked.
          if (lmMountingRegion != null) {
            int idx = 0;
            // Example: with 2 operands, a region whose two sub-regions each link to one of them
            // passes; a region with a single sub-region fails the count check below.
            foreach (LMLifeLineBracket childBracket in lmMountingRegion.getChildBracketsList()) {
              if (!(childBracket is LMMountingRegion)) {
                throw new IncorrectInteractionOperand("'MountingRegion' on lifeline contains bracket other than 'MountingRegion'");
              }
              LMMountingRegion childRegion = (LMMountingRegion)childBracket;
              LMMountingLink regionLink = childRegion.getMountingLink();
              if (regionLink == null) {
                throw new IncorrectInteractionOperand("'MountingRegion' on lifeline contains sub-'MountingRegion' with no 'MountingLink'");
              }
              LMFrame linkFrame = regionLink.getFrame();
              if (linkFrame == null) {
                throw new IncorrectInteractionOperand("'MountingRegion' on lifeline contains sub-'MountingRegion' with broken 'MountingLink'");
              }
              if (!(linkFrame is LMInteractionOperand)) {
                throw new IncorrectInteractionOperand("'MountingRegion' on lifeline contains sub-'MountingRegion' tied to some frame other than 'InteractionOperand'");
              }
              LMInteractionOperand linkedIO = (LMInteractionOperand)linkFrame;
              idx++;
              if (!operands.Contains(linkedIO)) {
                throw new IncorrectInteractionOperand("'MountingRegion' on lifeline contains sub-'MountingRegion' tied to some alien 'InteractionOperand'");
              }
            }
            // idx counts the sub-regions that were checked in this region, and that count must
            // equal the number of operands collected in the first pass.
            if (idx != operands.Count) {
              throw new IncorrectInteractionOperand("'MountingRegion' on lifeline tied to wrong number of 'InteractionOperands'");
            }
          }
        }
        // Passing null clears any marking left by an earlier failed check.
        invalidateCombinedFragment(null);
      }
      catch (IncorrectInteractionOperand e) {
        invalidateCombinedFragment(e);
      }
    }

    /// <summary>
    /// Acts only on a change of state. A null explanation clears an existing mark, a non-null one
    /// marks an unmarked node, and repeating the current state does nothing.
    /// </summary>
    void invalidateCombinedFragment(Exception explanation) {

      if ((explanation == null) && (!myHasColorBeforeViolated.IsEmpty)) {
        getDiagramNode().Style.cancelState("violate");
        myHasColorBeforeViolated = Color.Empty;
        return;
      }

      if ((explanation != null) && (myHasColorBeforeViolated.IsEmpty)) {
        // The colour is saved before it is overwritten with red, and the field becoming non-empty
        // is what lets the next passing check cancel the state.
        myHasColorBeforeViolated = getDiagramNode().Style.ForegroundColor;
        getDiagramNode().Style.ForegroundColor = Color.Red;
        getDiagramNode().Style.fixState("violate");
      }
    }

    protected override int getPentagonOffset() {
      return 1;
    }
  }
}
