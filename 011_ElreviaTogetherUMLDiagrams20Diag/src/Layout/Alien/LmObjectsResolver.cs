/*
 * Declares a lookup from a diagram element to an untyped Lm object.
 */
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Alien
{
  interface LmObjectsResolver
  {
    object getLmObject(IDiagramElement diagramElement);
  }
}
