/*
 * Presents a simple mounting region to the vertical layout as a top edge element, its child
 * brackets, and a bottom edge element. Both edge elements are built once from the bracket's in-
 * and out-spaces, and they wrap position objects tied to this region. When the region is mounted
 * on a frame, the edges take the frame's top and bottom horizontal constraints, and unmounting
 * clears them. The frame can also set the region's Y and height directly on the diagram node.
 */
using System;using System.Collections;using Elrevia.Together.DrawingSurface;using Elrevia.Together.Diagram.Basics.Diagram;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  internal class LmSimpleMountingRegion : LMMountingRegion {
    private readonly SDVerticalLayoutInputImpl.LifeLineElementGenAdapter myTopLifeLineElement;
    private readonly SDVerticalLayoutInputImpl.LifeLineElementGenAdapter myBottomLifeLineElement;

    private readonly LmBracketsList myChildBracketsList = new LmBracketsListSimple();

    internal LmSimpleMountingRegion(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner) {
      // The two numbers passed to the top adapter are the top out-space and the sum of the top
      // out- and in-spaces; for example, out 4 and in 6 give 4 and 10.
      myTopLifeLineElement =
        new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(
        bracketMetaObject.getTopOutSpace(),
        bracketMetaObject.getTopOutSpace() + bracketMetaObject.getTopInSpace(),
        new MountingRegionTopPosition(this),
        this);
      // The bottom edge mirrors the top: the bottom in-space, then the bottom in-space plus the
      // bottom out-space.
      myBottomLifeLineElement =
        new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(
        bracketMetaObject.getBottomInSpace(),
        bracketMetaObject.getBottomInSpace() + bracketMetaObject.getBottomOutSpace(),
        new MountingRegionBottomPosition(this),
        this);
    }
    public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements() {
      return new SimpleMountingRegionVerticalLayoutElements(this);
    }
    public override LmBracketsList getChildBracketsList() {
      return myChildBracketsList;
    }
    private class SimpleMountingRegionVerticalLayoutElements: SDVerticalLayoutInputImpl.NullFreeIteratorForArray{
      /// <summary>
      /// There are five fixed slots, and any index outside 0 to 4 throws IndexOutOfRangeException.
      /// </summary>
      internal SimpleMountingRegionVerticalLayoutElements(LmSimpleMountingRegion simpleMountingRegion)
        : base(5){
          mySimpleMountingRegion = simpleMountingRegion;
      }
      protected override object this[int pos]{
        get{
          // The order is top edge, clue value, a nested iterator over the child brackets, clue
          // value again, then bottom edge, so the children sit between the two edges, each flanked
          // by the clue value.
          switch (pos) {
            case 0:
              return mySimpleMountingRegion.myTopLifeLineElement;
            case 1:
              return mySimpleMountingRegion.getClueValue();
            case 2:
              return new ChildBracketsNFIterator(mySimpleMountingRegion);
            case 3:
              return mySimpleMountingRegion.getClueValue();
            case 4:
              return mySimpleMountingRegion.myBottomLifeLineElement;
            default:
              throw new IndexOutOfRangeException();
          }
        }
      }
      private readonly LmSimpleMountingRegion mySimpleMountingRegion;
    }

    internal override void setYAndHeightFromFrame(int y, int height, JustReshapedState justReshapedState) {
      // The reshape state is recorded before the node is changed; Y and height are then written as
      // given, with no minimum applied.
      setJustReshaped(justReshapedState);
      IDiagramNode diagramBracketNode = getDiagramNode();
      diagramBracketNode.Y = y;
      diagramBracketNode.Height = height;
    }
    internal override void setMountLink(LMMountingLink mountingLink) {
      // The base link is stored first; afterwards both edges are set together, so they always both
      // carry constraints or both carry none.
      base.setMountLink(mountingLink);
      // A null link unmounts the region, so both edge constraints are cleared.
      if (mountingLink == null) {
        myTopLifeLineElement.setHorizontalConstraint(null);
        myBottomLifeLineElement.setHorizontalConstraint(null);
        return;
      }
      LMFrame frame = mountingLink.getFrame();
      myTopLifeLineElement.setHorizontalConstraint(frame.getTopConstraint());
      myBottomLifeLineElement.setHorizontalConstraint(frame.getBottomConstraint());
    }
    /// <summary>
    /// These return the same edge objects used in layout, so constraints attached through them
    /// apply to the elements the layout engine places.
    /// </summary>
    internal override LifeLineElement getTopLifeLineElementForConstraint() {
      return myTopLifeLineElement;
    }
    internal override LifeLineElement getBottomLifeLineElementForConstraint() {
      return myBottomLifeLineElement;
    }

  }
}
