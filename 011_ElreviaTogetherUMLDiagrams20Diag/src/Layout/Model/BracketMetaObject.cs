/*
 * Describes a bracket kind: the kind to use for a child entity, how to build a child bracket for a
 * node and owner, and its inner and outer top and bottom spacing.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  interface BracketMetaObject
  {
    BracketMetaObject getChildBracketMetaObject(Entity entity);
    LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner);
    bool needsOffsetRight();
    int getTopOutSpace();
    int getTopInSpace();
    int getBottomOutSpace();
    int getBottomInSpace();
  }
}
