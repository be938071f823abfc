/*
 * Common base for brackets nested on a lifeline. It holds the meta object that decides which child
 * brackets may be created, the containing bracket or lifeline, and a clue value derived from that
 * container. Subclasses supply the vertical layout elements, the horizontal limit and positioning.
 * Lifeline lookup goes up through the containers, so setContainer must run before getLifeLine.
 */
using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  public abstract class LMLifeLineBracket:LMBracketContainer {

    LMBracketContainer myContainer = null;
    readonly BracketMetaObject myBracketMetaObject = null;
    readonly Entity myEntity = null;
    /// <summary>
    /// int.MinValue marks a bracket with no container; setContainer(null) resets the value to it.
    /// </summary>
    int myClueValue = int.MinValue;

    internal LMLifeLineBracket(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, lmOwner) {
      myBracketMetaObject = bracketMetaObject;
      myEntity = diagramBracketNode.ElementEntity;
    }

    public abstract bool isLimitedHorizontally();
    public abstract SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements();
    public abstract void setHorizontalPosition(int newPos);

    internal override LMLifeLineBracket createChildBracketInstance(IDiagramNode diagramNode, Entity entity) {
      // Returns null when the meta object has no child meta object for the entity; otherwise the
      // child is built with this bracket's owner.
      BracketMetaObject bracketMetaObject = myBracketMetaObject.getChildBracketMetaObject(entity);
      if (bracketMetaObject == null)
        return null;

      return bracketMetaObject.createChildBracket(diagramNode, getLmOwner());
    }

    internal LMBracketContainer getContainer() {
      return myContainer;
    }

    internal BracketMetaObject getBracketMetaObject() {
      return myBracketMetaObject;
    }

    internal override LMLifeLine getLifeLine() {
      // A detached bracket cannot resolve its lifeline.
      if (myContainer == null)
        throw new Exception("Has no container");

      return myContainer.getLifeLine();
    }

    internal void setContainer(LMBracketContainer container) {
      myContainer = container;
      if (container == null) {
        myClueValue = int.MinValue;
      } else {
        int containerClue = container.getClueValue();
        // we need decrement here because brackets may be nested
        int thisClue;
        // For example, a container clue of 10 gives 9. A container already at or below
        // BRACKET_MIN_CLUE passes its value through unchanged, so nesting never lowers the clue
        // past that floor.
        if (containerClue > VerticalClue.BRACKET_MIN_CLUE) {
          thisClue = containerClue - 1;
        } else {
          thisClue = containerClue;
        }

        myClueValue = thisClue;
      }
    }



    internal override int getClueValue() {
      return myClueValue;
    }

    private Entity getEntity() {
      return myEntity;
    }
  }
}
