/*
 * Wires the sequence diagram module into the diagram framework. For each element metaclass it
 * registers a viewmap that builds the shapes. It also registers a layout factory for the diagram
 * and the tool factories that create, move and route nodes and links. Nearly every registration is
 * scoped to the SequenceDiagram20 diagram type. SD20_Interaction and the two diagram types
 * themselves are registered without one. The metaclass strings are the identifiers
 * ResourceProvider also uses.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tools;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group)
            : base(group)
        {
            // SequenceDiagram20 and CommunicationDiagram20 each get their own DiagramViewmap
            // instance.
            addViewmap("SequenceDiagram20", new DiagramViewmap());
            addViewmap("CommunicationDiagram20", new DiagramViewmap());

            //SD20_Lifeline
            addViewmap ( "SD20_Lifeline", "SequenceDiagram20", new LifelineViewmap () );

            //SD20_ExecutionSpecification
            addViewmap ( "SD20_ExecutionSpecification", "SequenceDiagram20", new ExecutionOccurenceViewmap () );

            //SD20_CombinedFragment
            addViewmap ( "SD20_CombinedFragment", "SequenceDiagram20", new CombinedFragmentViewmap () );

            //SD20_StateInvariant
            addViewmap ( "SD20_StateInvariant", "SequenceDiagram20", new StateInvariantViewmap () );

            //SD20_ActionExecutionSpecification
            addViewmap ( "SD20_ActionExecutionSpecification", "SequenceDiagram20", new ActionExecutionSpecificationViewmap () );

            //SD20_Message
            addViewmap ( "SD20_Message", "SequenceDiagram20", new MessageViewmap () );

            //SD20_return
            addViewmap ( "SD20_return", "SequenceDiagram20", new ReturnViewmap () );

            //SD20_Interaction
            addViewmap ( "SD20_Interaction", new InteractionViewmap () );

            //SD20_InteractionOperand
            addViewmap ( "SD20_InteractionOperand", "SequenceDiagram20", new InteractionOperandViewmap () );

            //SD20_Int_MountingRegion
            addViewmap ( "SD20_Int_MountingRegion", "SequenceDiagram20", new MountingRegionViewmap ( ) );

            //SD20_Int_MountingLink
            addViewmap ( "SD20_Int_MountingLink", "SequenceDiagram20", new MountingLinkViewmap () );

            //SD20_Int_InvocationSpecification
            addViewmap ( "SD20_Int_InvocationSpecification", "SequenceDiagram20", new InvocationViewmap () );

            //SD20_InteractionUse
            addViewmap ( "SD20_InteractionUse", "SequenceDiagram20", new InteractionOccurenceViewmap () );

            //SD20_InteractionConstraint
            addViewmap ( "SD20_InteractionConstraint", "SequenceDiagram20", new InteractionConstraintViewmap () );

            // Adds the satellite viewmaps that MessageViewmap supplies for SD20_Message, alongside
            // its main viewmap registered above.
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "SD20_Message", MessageViewmap.getSatelliteViewmaps());

            // Layout 
            addLayoutFactory("SequenceDiagram20", new SequenceLayoutFactory());

            // This one instance serves the Move_Node tool of six metaclasses: execution
            // specifications, invocation specifications, combined fragments, interaction uses,
            // state invariants and action execution specifications.
            var dragToolFactory = new OrderDependentDragToolFactory();

            // ExecutionSpecification
            addToolFactory ( "Create_Node", "SD20_ExecutionSpecification", "SequenceDiagram20", new ExecutionCreateToolFactory () );
            addToolFactory ( "Move_Node", "SD20_ExecutionSpecification", "SequenceDiagram20", dragToolFactory);
            // Invocation specifications get a Move_Node tool but no Create_Node tool here.
            addToolFactory ( "Move_Node", "SD20_Int_InvocationSpecification", "SequenceDiagram20", dragToolFactory );

            // CombinedFragment
            addToolFactory("Create_Node", "SD20_CombinedFragment", "SequenceDiagram20", new CombinedFragmentCreateToolFactory());
            addToolFactory("Move_Node", "SD20_CombinedFragment", "SequenceDiagram20", dragToolFactory);
            
            // InteractionUse
            addToolFactory("Create_Node", "SD20_InteractionUse", "SequenceDiagram20", new InteractionOccurenceCreateToolFactory());
            addToolFactory("Move_Node", "SD20_InteractionUse", "SequenceDiagram20", dragToolFactory);

            // StateInvariant
            addToolFactory ( "Create_Node", "SD20_StateInvariant", "SequenceDiagram20", new StateInvariantCreateToolFactory () );
            addToolFactory ( "Move_Node", "SD20_StateInvariant", "SequenceDiagram20", dragToolFactory );

            // ActionExecutionSpecification
            addToolFactory("Create_Node", "SD20_ActionExecutionSpecification", "SequenceDiagram20", new StateInvariantCreateToolFactory());
            // The Create_Node registration just above reuses StateInvariantCreateToolFactory, the
            // same factory class as state invariants, with its own instance.
            addToolFactory("Move_Node", "SD20_ActionExecutionSpecification", "SequenceDiagram20", dragToolFactory);
            
            // Message
            addToolFactory ( "Create_Link", "SD20_Message", "SequenceDiagram20", new MessageCreateToolFactory () );
            // Messages are the only metaclass here with all four link tools: create, move, and
            // routing of either end.
            addToolFactory ( "Move_Link", "SD20_Message", "SequenceDiagram20", new MessageDragToolFactory () );
            // Source and destination routing each get a separate MessageRouteToolFactory instance
            // rather than a shared one.
            addToolFactory ( "Route_Link_Source", "SD20_Message", "SequenceDiagram20", new MessageRouteToolFactory () );
            addToolFactory ( "Route_Link_Dest", "SD20_Message", "SequenceDiagram20", new MessageRouteToolFactory () );

            // Mounting links are created with TieFrameToolFactory, the same factory class used
            // below for links started from an interaction use.
            addToolFactory ( "Create_Link", "SD20_Int_MountingLink", "SequenceDiagram20", new TieFrameToolFactory () );

            // CreateLinks
            addToolFactory ( "Create_Link", "SD20_Lifeline", "SequenceDiagram20", new MessageCreateToolFactory () );
            // Lifelines and execution specifications also use MessageCreateToolFactory for
            // Create_Link, the same factory class as SD20_Message.
            addToolFactory ( "Create_Link", "SD20_ExecutionSpecification", "SequenceDiagram20", new MessageCreateToolFactory () );
            addToolFactory ( "Create_Link", "SD20_InteractionUse", "SequenceDiagram20", new TieFrameToolFactory () );
        }
    }
}
