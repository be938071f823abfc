/*
 * Adapts the base diagram layout to communication diagrams. Message elements are listed as
 * ignored. A message shape's parent is the communication shape that InteractionModelHelper finds
 * for the message's source and destination; every other element uses the base parent rules.
 */
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Layout
{
    public class CommunicationLayoutManager : DiagramLayoutManager
    {
        public CommunicationLayoutManager(IDiagramDrawing diagram) : base(diagram)
        {
        }

        protected override IList getIgnoredElementsFrom()
        {
            IList ignored = new ArrayList();
            ignored.Add("SD20_Message");
            return ignored;
        }

        private IDiagramElement FindCommunication(IDiagramElement messageLinkShape, ref bool forward)
        {
            // A deleted message is not resolved and yields no parent.
            Reference message = messageLinkShape.ElementReference;
            if(message.isDeleted())
            {
                return null;
            }

            Reference source = message.Source as Reference;
            Reference destination = message.Destination as Reference;
            // The helper receives forward by reference; getImmediateParents starts it at true and
            // does not read it afterwards.
            Reference diag = InteractionModelHelper.GetCommunication(source, destination, ref forward);

            // The as cast gives null when the found diagram element is not a CommunicationShape,
            // which the caller treats as having no parent.
            CommunicationShape diagramShape
                = myDiagram.getDiagramElement(diag.getUniqueName().getID()) as CommunicationShape;
            return diagramShape;
        }

        protected override IList getImmediateParents(IDiagramElement diagel)
        {
            // A message gets a list with at most one parent, and an empty list when none is found.
            if("SD20_Message".Equals(diagel.getMetaclass()))
            {
                IList parents = new ArrayList();
                bool forward = true;
                IDiagramElement parent = this.FindCommunication(diagel, ref forward);
                if(parent != null)
                {
                    parents.Add(parent);
                }
                return parents;
            }
            return base.getImmediateParents(diagel);
        }
    }
}
