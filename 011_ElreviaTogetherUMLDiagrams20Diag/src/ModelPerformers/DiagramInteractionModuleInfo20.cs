/*
 * Declares the metadata for the sequence-diagram element kinds. Each class passes a registration
 * name to its base, then lists with addChild the kinds it may contain and with addOutgoing each
 * link kind it may start, together with the kinds that link may end on. Projects and design
 * packages host interactions and notes, an interaction hosts lifelines, fragments, invocation
 * specifications, uses and constraints, and lifelines host execution and invocation
 * specifications, mounting regions and state invariants. The link classes only register link
 * names; which sources and targets a link joins is set by the node classes' addOutgoing calls.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	public class ProjectData : MetaData
	{
		public ProjectData() : base(
			"Category_Project",
			"mf:Project",
			"mt:Project",
			"Project",
			"Project")
		{
			addChild("SD20_Interaction");
			addChild("Note");

			// Lets a project link to interactions; design packages and the sequence diagram itself
			// register the same SequenceDiagram20_LinkToInteraction link.
			addOutgoing("SequenceDiagram20_LinkToInteraction", new String[] { "SD20_Interaction" });
		}
	}

	public class DesignPackageData : NodeMetaData
	{
		public DesignPackageData()
			: base(
			"mf:design:Namespace",
			"mt:design:Namespace",
			"Package",
			"rc:design:Namespace20")
		{
			addChild("SD20_Interaction");
			addChild("Note");

			addOutgoing("SequenceDiagram20_LinkToInteraction", new String[] { "SD20_Interaction" });
		}
	}

	class DiagramInteraction20Data : DiagramMetaData
	{
		public DiagramInteraction20Data() : base("SequenceDiagram20")
		{
			addOutgoing("SequenceDiagram20_LinkToInteraction", new String[] { "SD20_Interaction" });
		}
	}

	class InteractionData : NodeMetaData
		{
		public InteractionData() : base("SD20_Interaction")
		{
			addChild("SD20_Lifeline");
			addChild("SD20_CombinedFragment");
			addChild("SD20_Int_InvocationSpecification");
			addChild("SD20_InteractionUse");
			addChild("Constraint");

			// An interaction may point to a context class and to an operation as its
			// specification.
			addOutgoing( "SD20_Interaction_LinkToContext",
				new String[] { "rc:design:Class20" } );
			addOutgoing( "SD20_Interaction_LinkToSpecification",
				new String[] { "rc:design:Operation20" } );
		}
	}

	class LifelineData : NodeMetaData
	{
		public LifelineData() : base("SD20_Lifeline")
		{
			addChild("SD20_Int_MountingRegion");
			addChild("SD20_ExecutionSpecification");
			addChild("SD20_StateInvariant");
			addChild("SD20_ActionExecutionSpecification");
			addChild("SD20_Int_InvocationSpecification");

			
			// Messages and communication links from a lifeline can end only on another lifeline.
			// Messages from execution and invocation specifications are declared in their own
			// classes with wider target lists.
			addOutgoing( "SD20_Message", 
				new String[] { "SD20_Lifeline" } );
			addOutgoing( "SD20_Int_CommunicationLink", 
				new String[] { "SD20_Lifeline" } );
			addOutgoing( "Note Link", new String[] { "Note" } );
			addOutgoing( "Image Link", new String[] { "Image Point", 
													"Image Node" } );
			addOutgoing( "SD20_Lifeline_LinkToDecomposition", 
				new String[] { "SD20_Interaction" } );
			// The connectable-element link may end on a part, a class, an association class or an
			// interface.
			addOutgoing( "SD20_Lifeline_LinkToConnectableElement", 
				new String[] { "Part20", 
							   "rc:design:Class20", 
							   "rc:design:AssociationClass20", 
							   "rc:design:Interface20" } );

			addSelfLink( "SD20_Int_CommunicationLink" );
		}
	}

	
	/// <summary>
	/// Registered as SD20_ExecutionSpecification, the kind that lifelines, mounting regions and
	/// invocation specifications list as a child.
	/// </summary>
	class ExecutionOccurenceData : NodeMetaData
	{
		public ExecutionOccurenceData() : base("SD20_ExecutionSpecification")
		{
			addChild("SD20_StateInvariant");
			addChild("SD20_ActionExecutionSpecification");
			addChild("SD20_Int_InvocationSpecification");
			addChild("SD20_Int_MountingRegion");
			
			addOutgoing("SD20_Message", 
				new String[] { 
							   "SD20_Lifeline",
							   "SD20_ExecutionSpecification",
							   "SD20_Int_InvocationSpecification" } );
			addOutgoing( "Note Link", new String[] { "Note" } );
			addOutgoing( "Image Link", new String[] { "Image Point", 
													"Image Node" } );
		}
	}

	class CombinedFragmentData : NodeMetaData
	{
		public CombinedFragmentData() : base("SD20_CombinedFragment")
		{
			addChild("SD20_InteractionOperand");
			addChild("SD20_Int_OperatorHolder");

			// Combined fragments attach to lifelines through SD20_Int_MountingLink; interaction
			// uses declare the same link.
			addOutgoing( "SD20_Int_MountingLink", 
				new String[] { "SD20_Lifeline" } );
			addOutgoing( "Note Link", new String[] { "Note" } );
			addOutgoing( "Image Link", new String[] { "Image Point", 
													"Image Node" } );
		}
	}

    class StateInvariantData : NodeMetaData
	{
		public StateInvariantData() : base("SD20_StateInvariant")
		{
			addChild("Constraint");

			addOutgoing( "Note Link", new String []{"Note"});
			addOutgoing( "Image Link", new string[] { "Image Point",
													 "Image Node" } );
			// A state invariant may link to either a state or a region.
			addOutgoing( "SD20_StateInvariant_LinkToStateOrRegion", 
				new string[] { "State20", "Region20" } );
		}
	}

	class ActionExecutionSpecificationData: NodeMetaData
	{
		public ActionExecutionSpecificationData()
			: base("SD20_ActionExecutionSpecification")
		{
			addChild("Constraint");

			addOutgoing("Note Link", new String[] { "Note" });
			addOutgoing("Image Link", new string[] { "Image Point",
													"Image Node" });
		}
	}

	class LinkToStateOrRegionData : LinkMetaData
	{
		public LinkToStateOrRegionData()
			: base("SD20_StateInvariant_LinkToStateOrRegion", true)
		{	
		}
	}

	class OperatorHolderData : NodeMetaData
	{
		public OperatorHolderData(): base(
			"SD20_Int_OperatorHolder")
		{
		}
	}

	class MessageData: LinkMetaData
	{
		public MessageData(): base("SD20_Message")
		{
		}
	}

	/// <summary>
	/// SD20_return is registered as a link kind. The only outgoing return declared in this file
	/// starts at an invocation specification.
	/// </summary>
	class ReturnData : LinkMetaData
	{
		public ReturnData()
			: base("SD20_return")
		{	
		}
	}

	class CommunicationData: LinkMetaData
	{
		public CommunicationData(): base("SD20_Int_CommunicationLink", true)
		{
		}
	}

	class InteractionOccurenceData : NodeMetaData
	{
		public InteractionOccurenceData(): base("SD20_InteractionUse")
		{
			addOutgoing( "SD20_InteractionUse_LinkToInteraction", 
				new String[] { "SD20_Interaction" } );
			addOutgoing( "SD20_Int_MountingLink", 
				new String[] { "SD20_Lifeline" } );
		}
	}
	
	class InteractionOperandData : NodeMetaData
	{
		public InteractionOperandData() : base("SD20_InteractionOperand")
		{
			// Operands can hold combined fragments, which in turn hold operands, so the declared
			// containment allows nesting to any depth.
			addChild("SD20_CombinedFragment");
			addChild("SD20_Int_InvocationSpecification");
			addChild("SD20_InteractionUse");
		}
	}
	
	class InteractionConstraintData : NodeMetaData
	{
		public InteractionConstraintData() : base("SD20_InteractionConstraint")
		{
			addChild("Constraint");
		}
	}
	

	class InvocationOccurenceData: NodeMetaData
	{
		public InvocationOccurenceData() : base(
			"SD20_Int_InvocationSpecification")
		{
			addChild("SD20_ExecutionSpecification");
			addChild("SD20_Int_MountingRegion");
			addChild("SD20_Int_Message_Argument");
			addChild("SD20_StateInvariant");

			// An invocation specification sends both messages and returns only to execution
			// specifications, and may link to an operation or a constructor.
			addOutgoing( "SD20_Message", 
				new String[] { "SD20_ExecutionSpecification" } );
			addOutgoing( "SD20_return", 
				new String[] { "SD20_ExecutionSpecification" } );
			addOutgoing( "SD20_Message_LinkToSignatureNamedElement", 
				new String[] { "rc:design:Operation20", 
									"rc:design:Constructor20"  } );
			addOutgoing( "Note Link", new String[] { "Note" } );
			addOutgoing( "Image Link", new String[] { "Image Point", 
													"Image Node" } );
		}
	}

	class MountingRegionData : NodeMetaData
	{
		public MountingRegionData() : base("SD20_Int_MountingRegion")
		{
			// A mounting region lists itself as a child, so regions can nest recursively.
			addChild("SD20_Int_MountingRegion");
			addChild("SD20_ExecutionSpecification");
			addChild("SD20_Int_InvocationSpecification");
			addChild("SD20_InteractionConstraint");
			addChild("SD20_StateInvariant");
			addChild("SD20_ActionExecutionSpecification");

			// Regions mount onto combined fragments, operands and interaction uses. This is the
			// opposite direction to the fragment and use mounting links, which end on lifelines.
			addOutgoing( "SD20_Int_MountingLink", 
				new String[] { "SD20_CombinedFragment",
							   "SD20_InteractionOperand",
							   "SD20_InteractionUse"} );
			addOutgoing( "Note Link", new String[] { "Note" } );
			addOutgoing( "Image Link", new String[] { "Image Point", 
													"Image Node" } );
		}
	}
	
	class MountingLinkData : LinkMetaData
	{
		public MountingLinkData(): base("SD20_Int_MountingLink", true)
		{
		}
	}

	class LinkFromDiagramToInteractionData : LinkMetaData
	{
		public LinkFromDiagramToInteractionData(): base(
			"SequenceDiagram20_LinkToInteraction", true)
		{
		}
	}

	class MessageArgumentData : NodeMetaData
	{
		public MessageArgumentData() : base("SD20_Int_Message_Argument", true)
		{
		}
	}

	class LinkToDecompositionData : LinkMetaData
	{
		public LinkToDecompositionData() : base(
			"SD20_Lifeline_LinkToDecomposition", true)
		{
		}
	}

	class LinkToConnectableElementData : LinkMetaData
	{
		public LinkToConnectableElementData() : base(
			"SD20_Lifeline_LinkToConnectableElement", true)
		{
		}
	}

	class LinkToSignatureNamedElementData : LinkMetaData
	{
		public LinkToSignatureNamedElementData() : base("SD20_Message_LinkToSignatureNamedElement", true)
		{
		}
	}

	class LinkToContextData : LinkMetaData
	{
		public LinkToContextData() : base("SD20_Interaction_LinkToContext", true)
		{
		}
	}

	class LinkToSpecificationData : LinkMetaData
	{
		public LinkToSpecificationData() : base("SD20_Interaction_LinkToSpecification", true)
		{
		}
	}

	class LinkToInteractionData : LinkMetaData
	{
		public LinkToInteractionData()
			: base("SD20_InteractionUse_LinkToInteraction", true)
		{
		}
	}
}
