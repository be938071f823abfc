/*
 * Models a mounting region that is split into a vertical stack of tile regions, and feeds that
 * stack to the vertical layout. A first top holder sits on the floor's top edge and the first
 * tile's top, a last bottom holder sits on the floor's bottom edge and the last tile's bottom, and
 * one middle element between each pair of neighbouring tiles acts as the upper tile's bottom and
 * the lower tile's top at the same time. The tile list keeps these links current on add, remove
 * and reorder, and the layout iterator walks the holders, tile elements and middle elements from
 * top to bottom. Writing a holder's position moves both the floor edge and any tile edges that
 * share it.
 */
using System;using System.Collections;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  internal class LmTileFloorMountingRegion : LMMountingRegion {
    private LmBracketsList myBracketsList;
    private readonly FirstTopHolder myFirstTopHolder;
    private readonly LastBottomHolder myLastBottomHolder;
    /// <summary>
    /// Invariant: with n tiles this holds n-1 middle elements, and entry i-1 joins tile i-1 to tile
    /// i.
    /// </summary>
    private readonly IList myMiddleLifeLineElements = new ArrayList();

    internal LmTileFloorMountingRegion(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner) {
      myFirstTopHolder = new FirstTopHolder(this);
      myLastBottomHolder = new LastBottomHolder(this);
      // The holders are built before the bracket list, because the list's Add and Remove write
      // into them.
      myBracketsList = new TileFloorMountingRegionBracketsList(this);
    }
    public override LmBracketsList getChildBracketsList() {
      return myBracketsList;
    }
    public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements() {
      return new TileFloorMountingRegionVerticallayoutElements(this);
    }
    private class TileFloorMountingRegionVerticallayoutElements: SDVerticalLayoutInputImpl.NullFreeIterator{
      internal TileFloorMountingRegionVerticallayoutElements(LmTileFloorMountingRegion tileFloorMountingRegion) {
          myTileFloorMountingRegion = tileFloorMountingRegion;
      }
      /// <summary>
      /// Example with three tiles: first top holder, tile 0's elements, middle 0, tile 1's
      /// elements, middle 1, tile 2's elements, last bottom holder, then null. With no tiles it
      /// yields only the two edge holders, then null.
      /// </summary>
      public object next() {
        switch (myState) {
          case 0:
            // An empty floor skips straight to the last bottom holder.
            if (myTileFloorMountingRegion.myBracketsList.isEmpty()) {
              myState = 2;
            } else {
              myState = 1;
              myTileElementsReturned = false;
              myTilePos = 0;
            }
            return myTileFloorMountingRegion.myFirstTopHolder;
          case 1:
            // The flag alternates: after a tile's elements the middle element below it is returned
            // and the tile index advances.
            if (myTileElementsReturned) {
              myTileElementsReturned = false;
              MiddleLifeLineElement res = (MiddleLifeLineElement) myTileFloorMountingRegion.myMiddleLifeLineElements[myTilePos];
              myTilePos++;
              return res;
            } else {
              // On the last tile (index size-1) the state moves to 2, so no middle element follows
              // it and the last bottom holder comes next.
              if (myTilePos >= myTileFloorMountingRegion.myBracketsList.size() - 1) {
                myState = 2;
              } else {
                myTileElementsReturned = true;
              }
              LmTileMountingRegion tileMountingRegion = (LmTileMountingRegion) myTileFloorMountingRegion.myBracketsList.getListView()[myTilePos];
              // A tile is returned as its own nested element iterator, not flattened here.
              return tileMountingRegion.verticalLayoutElements();
            }
          case 2:
            myState = 3;
            return myTileFloorMountingRegion.myLastBottomHolder;
          case 3:
            // State 3 is terminal, so further calls keep returning null.
            return null;
          default:
            throw new Exception("state = " + myState);
        }
      }
      private readonly LmTileFloorMountingRegion myTileFloorMountingRegion;
      private int myState = 0;
      private bool myTileElementsReturned;
      private int myTilePos;
    }

    internal override void setMountLink(LMMountingLink mountingLink) {
      base.setMountLink(mountingLink);
      if (mountingLink == null) {
        myFirstTopHolder.setHorizontalConstraint(null);
        myLastBottomHolder.setHorizontalConstraint(null);
        return;
      }
      LMFrame frame = mountingLink.getFrame();
      myFirstTopHolder.setHorizontalConstraint(frame.getTopConstraint());
      myLastBottomHolder.setHorizontalConstraint(frame.getBottomConstraint());
    }
    internal override LifeLineElement getTopLifeLineElementForConstraint() {
      return myFirstTopHolder;
    }
    internal override LifeLineElement getBottomLifeLineElementForConstraint() {
      return myLastBottomHolder;
    }
    internal override void setYAndHeightFromFrame(int y, int height, JustReshapedState justReshapedState) {
      setJustReshaped(justReshapedState);
      // Passing true for doNotReshapeFrame keeps these frame-driven writes from reshaping the
      // frame; the bottom edge lands at y + height, for example 40 + 100 = 140.
      myFirstTopHolder.setPositionValue(y, true);
      myLastBottomHolder.setPositionValue(y + height, true);
    }
    private class TileFloorMountingRegionBracketsList : LmBracketsList {
      internal TileFloorMountingRegionBracketsList(LmTileFloorMountingRegion tileFloorMountingRegion) {
        myTileFloorMountingRegion = tileFloorMountingRegion;
        // ArrayList.ReadOnly wraps the live list, so the view always shows the current tiles while
        // callers cannot change them.
        myUnmodifableList = ArrayList.ReadOnly(myTilesList);
      }
      public IList getListView() {
        return myUnmodifableList;
      }
      public IEnumerator GetEnumerator() {
        return myUnmodifableList.GetEnumerator();
      }
      public int size() {
        return myTilesList.Count;
      }
      /// <summary>
      /// Each entry of oldIndexList is the old index of the tile for that new position; for
      /// example, tiles [A, B, C] with [2, 0, 1] become [C, A, B].
      /// </summary>
      public void reorderList(IList oldIndexList) {
        // A count mismatch throws before anything is changed.
        if (myTilesList.Count != oldIndexList.Count) {
          throw new Exception("Wrong number of elements to replace");
        }
        IList oldElements = new ArrayList(myTilesList.Count);
        foreach (int oldIndex in oldIndexList) {
          oldElements.Add(myTilesList[oldIndex]);
        }
        // Every tile is detached from its holders before the middle elements are discarded and
        // rebuilt in the new order.
        foreach (LmTileMountingRegion tileMountingRegion in myTilesList) {
          tileMountingRegion.setTopHolder(null);
          tileMountingRegion.setBottomHolder(null);
        }
        myTilesList.Clear();
        myTileFloorMountingRegion.myMiddleLifeLineElements.Clear();
        myTilesList.AddRange(oldElements);
        {
          int size = myTilesList.Count;
          // An empty list leaves the holders pointing to whatever tiles they were last given.
          if (size == 0) {
            return;
          }
          LmTileMountingRegion firstTile = (LmTileMountingRegion) myTilesList[0];
          // The links are then rebuilt the same way Add builds them: first top holder, one new
          // middle element per pair, last bottom holder.
          myTileFloorMountingRegion.myFirstTopHolder.setTileMountingRegion(firstTile);
          firstTile.setTopHolder(myTileFloorMountingRegion.myFirstTopHolder);
          for (int i = 1; i < size; i++) {
            LmTileMountingRegion topTile = (LmTileMountingRegion) myTilesList[i - 1];
            LmTileMountingRegion bottomTile = (LmTileMountingRegion) myTilesList[i];
            MiddleLifeLineElement middleLifeLineElement = new MiddleLifeLineElement(myTileFloorMountingRegion, topTile, bottomTile);
            myTileFloorMountingRegion.myMiddleLifeLineElements.Add(middleLifeLineElement);
            topTile.setBottomHolder(middleLifeLineElement.getBottomHolder());
            bottomTile.setTopHolder(middleLifeLineElement.getTopHolder());
          }
          LmTileMountingRegion lastTile = (LmTileMountingRegion) myTilesList[size - 1];
          lastTile.setBottomHolder(myTileFloorMountingRegion.myLastBottomHolder);
          myTileFloorMountingRegion.myLastBottomHolder.setTileMountingRegion(lastTile);
        }
      }
      public void Add(LMLifeLineBracket lifeLineBracket) {
        // The cast throws InvalidCastException for any bracket that is not a tile region.
        LmTileMountingRegion tileMountingRegion = (LmTileMountingRegion) lifeLineBracket;
        int size = myTilesList.Count;
        // The first tile takes the floor's first top holder as its top.
        if (size == 0) {
          myTileFloorMountingRegion.myFirstTopHolder.setTileMountingRegion(tileMountingRegion);
          tileMountingRegion.setTopHolder(myTileFloorMountingRegion.myFirstTopHolder);
        } else {
          {
            // The previous last tile gives up the last bottom holder and gets a new middle element
            // shared with the new tile.
            LmTileMountingRegion topTile = (LmTileMountingRegion) myTilesList[size - 1];
            topTile.setBottomHolder(null);
            MiddleLifeLineElement middleLifeLineElement = new MiddleLifeLineElement(myTileFloorMountingRegion, topTile, tileMountingRegion);
            myTileFloorMountingRegion.myMiddleLifeLineElements.Add(middleLifeLineElement);
            topTile.setBottomHolder(middleLifeLineElement.getBottomHolder());
            tileMountingRegion.setTopHolder(middleLifeLineElement.getTopHolder());
          }
        }
        // The new tile always becomes the last one, so it gets the last bottom holder, which is
        // pointed back at it.
        tileMountingRegion.setBottomHolder(myTileFloorMountingRegion.myLastBottomHolder);
        myTileFloorMountingRegion.myLastBottomHolder.setTileMountingRegion(tileMountingRegion);
        myTilesList.Add(tileMountingRegion);
      }
      public void Remove(LMLifeLineBracket lifeLineBracket) {
        // Throws if the tile is not in the list; the removed tile is detached from its holders in
        // every case.
        LmTileMountingRegion tileMountingRegion = (LmTileMountingRegion) lifeLineBracket;
        int index = myTilesList.IndexOf(tileMountingRegion);
        if (index == -1) {
          throw new Exception("Cannot find tile item in list");
        }
        tileMountingRegion.setTopHolder(null);
        tileMountingRegion.setBottomHolder(null);
        int size = myTilesList.Count;
        // With one tile there are no middle elements, so only the two edge holders are released.
        if (size == 1) {
          myTilesList.Clear();
          myTileFloorMountingRegion.myFirstTopHolder.setTileMountingRegion(null);
          myTileFloorMountingRegion.myLastBottomHolder.setTileMountingRegion(null);
          return;
        } else if (index == 0) {
          myTileFloorMountingRegion.myMiddleLifeLineElements.RemoveAt(0);
          LmTileMountingRegion newTile = (LmTileMountingRegion) myTilesList[1];
          myTileFloorMountingRegion.myFirstTopHolder.setTileMountingRegion(newTile);
          newTile.setTopHolder(null);
          newTile.setTopHolder(myTileFloorMountingRegion.myFirstTopHolder);
        } else if (index == size - 1) {
          myTileFloorMountingRegion.myMiddleLifeLineElements.RemoveAt(size - 2);
          LmTileMountingRegion newTile = (LmTileMountingRegion) myTilesList[size - 2];
          myTileFloorMountingRegion.myLastBottomHolder.setTileMountingRegion(newTile);
          newTile.setBottomHolder(null);
          newTile.setBottomHolder(myTileFloorMountingRegion.myLastBottomHolder);
        } else {
          myTileFloorMountingRegion.myMiddleLifeLineElements.RemoveAt(index);
          LmTileMountingRegion prevTile = (LmTileMountingRegion) myTilesList[index - 1];
          LmTileMountingRegion nextTile = (LmTileMountingRegion) myTilesList[index + 1];
          prevTile.setBottomHolder(null);
          nextTile.setTopHolder(null);
          MiddleLifeLineElement middleLifeLineElement = new MiddleLifeLineElement(myTileFloorMountingRegion, prevTile, nextTile);
          myTileFloorMountingRegion.myMiddleLifeLineElements[index - 1] = middleLifeLineElement;
          prevTile.setBottomHolder(middleLifeLineElement.getBottomHolder());
          nextTile.setTopHolder(middleLifeLineElement.getTopHolder());
        }
        myTilesList.RemoveAt(index);
      }

      public bool isEmpty() {
        return myTilesList.Count == 0;
      }
      public void RemoveAll() {
        // Tiles and middle elements are cleared together, so the n-1 count relation still holds
        // for an empty list.
        myTilesList.Clear();
        myTileFloorMountingRegion.myMiddleLifeLineElements.Clear();
      }

      /// <summary>
      /// Checks the invariant described on myMiddleLifeLineElements, plus the links between each
      /// tile and its holders in both directions, and throws on the first mismatch.
      /// </summary>
      private void assertCorrectState() {
        if (myTilesList.Count == 0) {
          if (myTileFloorMountingRegion.myMiddleLifeLineElements.Count != 0) {
            throw new Exception("bad state");
          }
          return;
        }
        int size = myTilesList.Count;
        LmTileMountingRegion firstTile = (LmTileMountingRegion) myTilesList[0];
        if (myTileFloorMountingRegion.myFirstTopHolder.getTileMountingRegion() != firstTile) {
          throw new Exception("bad state");
        }
        if (firstTile.getTopHolder() != myTileFloorMountingRegion.myFirstTopHolder) {
          throw new Exception("bad state");
        }
        for (int i = 1; i < size; i++) {
          LmTileMountingRegion topTile = (LmTileMountingRegion) myTilesList[i - 1];
          LmTileMountingRegion bottomTile = (LmTileMountingRegion) myTilesList[i];
          MiddleLifeLineElement middleLifeLineElement = (MiddleLifeLineElement) myTileFloorMountingRegion.myMiddleLifeLineElements[i - 1];
          if (middleLifeLineElement.getTopTile() != topTile) {
            throw new Exception("bad state");
          }
          if (middleLifeLineElement.getBottomTile() != bottomTile) {
            throw new Exception("bad state");
          }
          if (topTile.getBottomHolder() != middleLifeLineElement.getBottomHolder()) {
            throw new Exception("bad state");
          }
          if (bottomTile.getTopHolder() != middleLifeLineElement.getTopHolder()) {
            throw new Exception("bad state");
          }
        }
        LmTileMountingRegion lastTile = (LmTileMountingRegion) myTilesList[size - 1];
        if (myTileFloorMountingRegion.myLastBottomHolder.getTileMountingRegion() != lastTile) {
          throw new Exception("bad state");
        }
        if (lastTile.getBottomHolder() != myTileFloorMountingRegion.myLastBottomHolder) {
          throw new Exception("bad state");
        }
      }
      private readonly LmTileFloorMountingRegion myTileFloorMountingRegion;
      private readonly ArrayList myTilesList = new ArrayList();
      private readonly IList myUnmodifableList;
    }
    /// <summary>
    /// Base for the two floor edge holders; each is both a layout element and its own position, and
    /// it can be tied to the tile at that edge.
    /// </summary>
    private abstract class EdgeTopOrBottomHolder : SDVerticalLayoutInputImpl.LifeLineElementGen, LifeLineElement_Position {
      protected EdgeTopOrBottomHolder(LmTileFloorMountingRegion tileFloorMountingRegion, int topOffset, int bottomOffset, MountingRegionPosition floorBracketPosition)
        : base(topOffset, topOffset + bottomOffset) {
        myTileFloorMountingRegion = tileFloorMountingRegion;
        myFloorBracketPosition = floorBracketPosition;
      }

      public override LifeLine getLifeLine() {
        return myTileFloorMountingRegion.getLifeLine().getVerticalLayoutLifeLine();
      }
      public override LifeLineElement_Position getPosition() {
        return this;
      }
      public int getPositionValue() {
        // Reading comes only from the floor edge position, not from the tile.
        return myFloorBracketPosition.getPositionValue();
      }
      public void setPositionValue(int pos) {
        // The public setter used by layout passes false, so the floor and tile edges may reshape
        // the frame.
        setPositionValue(pos, false);
      }
      internal void setPositionValue(int pos, bool doNotReshapeFrame) {
        myFloorBracketPosition.setPositionValue(pos, doNotReshapeFrame);
        // The tile edge is written only while a tile is attached; with no tiles, only the floor
        // edge moves.
        if (myTileMountingRegion != null) {
          getTilePosition(myTileMountingRegion).setPositionValue(pos, doNotReshapeFrame);
        }
      }
      public abstract bool isVirtual();
      public bool isFirstPrioritedPosition() {
        // Priority is taken from the floor edge position, not from any tile.
        return myFloorBracketPosition.isFirstPrioritedPosition();
      }
      public bool isLastPrioritedPosition() {
        return myFloorBracketPosition.isLastPrioritedPosition();
      }
      internal void setTileMountingRegion(LmTileMountingRegion tileMountingRegion) {
        myTileMountingRegion = tileMountingRegion;
      }
      internal LmTileMountingRegion getTileMountingRegion() {
        return myTileMountingRegion;
      }
      public void setVerticalPositionFromFrame(int y, JustReshapedState justReshapedState) {
        // A frame-driven write also moves the attached tile edge, with frame reshaping suppressed
        // and the reshape state not used here.
        setPositionValue(y, true);
      }
      protected abstract LmTileMountingRegion.TileEdgePosition getTilePosition(LmTileMountingRegion tileMountingRegion);
      private readonly LmTileFloorMountingRegion myTileFloorMountingRegion;
      private LmTileMountingRegion myTileMountingRegion;
      private readonly MountingRegionPosition myFloorBracketPosition;
    }
    private class FirstTopHolder : EdgeTopOrBottomHolder, LifeLineElement_Position, LmTileMountingRegion.TopHolder {
      internal FirstTopHolder(LmTileFloorMountingRegion tileFloorMountingRegion)
        : base(tileFloorMountingRegion, 6, 20, new MountingRegionTopPosition(tileFloorMountingRegion)) {
      }
      protected override LmTileMountingRegion.TileEdgePosition getTilePosition(LmTileMountingRegion tileMountingRegion) {
        // Ties the floor's top edge to the top edge of the first tile.
        return tileMountingRegion.getTopPosition();
      }
      public LifeLineElement getConstraintedElement() {
        return null;
      }
      /// <summary>
      /// The first top holder takes no horizontal constraints through this path and throws; the
      /// floor's top constraint is set through setMountLink instead.
      /// </summary>
      public void setHorizontalConstrinat(HorizontalConstraint horizontalConstraint) {
        throw  new Exception("no constraints here");
      }
      public override bool isVirtual() {
        return false;
      }
    }
    private class LastBottomHolder : EdgeTopOrBottomHolder, LifeLineElement_Position, LmTileMountingRegion.BottomHolder {
      internal LastBottomHolder(LmTileFloorMountingRegion tileFloorMountingRegion)
        : base(tileFloorMountingRegion, 10, 6, new MountingRegionBottomPosition(tileFloorMountingRegion)) {
      }
      protected override LmTileMountingRegion.TileEdgePosition getTilePosition(LmTileMountingRegion tileMountingRegion) {
        // Ties the floor's bottom edge to the bottom edge of the last tile.
        return tileMountingRegion.getBottomPosition();
      }
      public override bool isVirtual() {
        return false;
      }
    }
    /// <summary>
    /// One shared boundary between two neighbouring tiles; it serves as the top holder of the lower
    /// tile and the bottom holder of the upper one.
    /// </summary>
    private class MiddleLifeLineElement : SDVerticalLayoutInputImpl.LifeLineElementGen, LifeLineElement_Position, LmTileMountingRegion.TopHolder, LmTileMountingRegion.BottomHolder {
      internal MiddleLifeLineElement(LmTileFloorMountingRegion tileFloorMountingRegion, LmTileMountingRegion topTile, LmTileMountingRegion bottomTile)
        : base(10, 20) {
        myTileFloorMountingRegion = tileFloorMountingRegion;
        myTopTile = topTile;
        myBottomTile = bottomTile;
      }

      internal LmTileMountingRegion getBottomTile() {
        return myBottomTile;
      }
      internal LmTileMountingRegion getTopTile() {
        return myTopTile;
      }
      public LmTileMountingRegion.TopHolder getTopHolder() {
        return this;
      }
      public LmTileMountingRegion.BottomHolder getBottomHolder() {
        return this;
      }
      public int getPositionValue() {
        // The position is read from the upper tile's bottom edge, which setPositionValue keeps
        // equal to the lower tile's top edge.
        return myTopTile.getBottomPosition().getPositionValue();
      }
      public void setPositionValue(int pos) {
        setPositionValue(pos, false);
      }
      private void setPositionValue(int pos, bool doNotReshapeFrame) {
        // Both tile edges take the same value, so the two tiles always meet with no gap or
        // overlap.
        myTopTile.getBottomPosition().setPositionValue(pos, doNotReshapeFrame);
        myBottomTile.getTopPosition().setPositionValue(pos, doNotReshapeFrame);
      }
      public bool isVirtual() {
        return false;
      }
      public bool isFirstPrioritedPosition() {
        // Middle boundaries are never prioritized at either end.
        return false;
      }
      public bool isLastPrioritedPosition() {
        return false;
      }
      public override LifeLine getLifeLine() {
        return myTileFloorMountingRegion.getLifeLine().getVerticalLayoutLifeLine();
      }
      public override LifeLineElement_Position getPosition() {
        return this;
      }
      public LifeLineElement getConstraintedElement() {
        // Unlike the first top holder, this element accepts horizontal constraints and points them
        // at itself.
        return this;
      }
      public void setHorizontalConstrinat(HorizontalConstraint horizontalConstraint) {
        setHorizontalConstraint(horizontalConstraint);
      }
      public void setVerticalPositionFromFrame(int y, JustReshapedState justReshapedState) {
        // Frame-driven moves suppress frame reshaping, and the reshape state is not used here.
        setPositionValue(y, true);
      }
      private readonly LmTileFloorMountingRegion myTileFloorMountingRegion;
      private readonly LmTileMountingRegion myTopTile;
      private readonly LmTileMountingRegion myBottomTile;
    }
  }
}
