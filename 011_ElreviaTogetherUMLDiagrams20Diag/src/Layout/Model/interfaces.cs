/*
 * Declares small layout-model hooks: marking an element as just reshaped, a factory for alien
 * nodes and links, and disposal of alien elements.
 */
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  interface LmReshapable
  {
    void setJustReshaped(JustReshapedState justReshapedState);
  }

  interface LmAlienElement_Factory
  {
    LmAlienElement createAlienNode(IDiagramNode diagramNode);
    LmAlienElement createAlienLink(IDiagramLink diagramLink);
  }

  interface LmAlienElement
  {
    void dispose();
  }
}
