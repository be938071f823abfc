/*
 * Declares the containment and linking rules of the interaction model as metadata classes. Each
 * constructor registers its metaclass with the base class and lists the allowed child metaclasses,
 * the outgoing link kinds with their permitted target metaclasses, and the link kinds that may
 * start and end on the same element. Projects and both package kinds hold interaction containers
 * and notes, containers hold objects, objects hold activations, and activations and conditional
 * blocks nest inside each other. Message links may carry a dependency link to an operation.
 */
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class ProjectData : MetaData
	{
		public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
		{
			addChild( "Interaction Container" );
			addChild( "Note" );
			// An interaction container link may end only at an interaction container; the same
			// rule is repeated for both package kinds and both diagram kinds.
			addOutgoing( "Interaction Container Link", new string[] { "Interaction Container" } );
		}
	}
	
	public class PackageData : NodeMetaData
	{
		/// <summary>
		/// Package and design package differ only in their "mf:", "mt:" and "rc:" names, and they
		/// accept the same children and links.
		/// </summary>
		public PackageData() : base("mf:Namespace", "mt:Namespace", "Package", "rc:Namespace")
		{
			addChild( "Interaction Container" );
			addChild( "Note" );
			addOutgoing( "Interaction Container Link", new string[] { "Interaction Container" } );
		}
	}

	public class DesignPackageData : NodeMetaData
	{
		public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace")
		{
			addChild( "Interaction Container" );
			addChild( "Note" );
			addOutgoing( "Interaction Container Link", new string[] { "Interaction Container" } );
		}
	}

	public class DiagramSequenceData : DiagramMetaData
	{
		/// <summary>
		/// Sequence and collaboration diagrams share the "mt:DiagramInteraction" type and the
		/// "Interaction Diagram" name and differ only in their last argument.
		/// </summary>
		public DiagramSequenceData() : base("mt:DiagramInteraction", "Interaction Diagram", "rc:Sequence Diagram")
		{
			addOutgoing( "Interaction Container Link", new string[] { "Interaction Container" } );
		}
	}

	public class DiagramCollaborationData : DiagramMetaData
	{
		public DiagramCollaborationData() : base("mt:DiagramInteraction", "Interaction Diagram", "rc:Collaboration Diagram")
		{
			addOutgoing( "Interaction Container Link", new string[] { "Interaction Container" } );
		}
	}

	public class InteractionContainerData : NodeMetaData
	{
		public InteractionContainerData() : base("Interaction Container", true)
		{
			// Objects are the only children listed for a container, so activations and messages
			// sit below an object.
			addChild( "Object" );
		}
	}

	public class InteractionContainerLinkData : LinkMetaData
	{
		public InteractionContainerLinkData() : base("Interaction Container Link", true)
		{
		}
	}

	public class InteractionObjectData : NodeMetaData
	{
		public InteractionObjectData() : base("Object")
		{
			addChild( "Activation" );
			// Message, collaboration and association links join one object to another, and
			// messages and collaboration links are also registered as self links on an object.
			addOutgoing( "Message Link", new string[] {"Object"} );
			addOutgoing( "Collaboration Link", new string[] {"Object"} );
			addOutgoing( "rc:design:AssociationLink", new string[] {"Object"} );
			addOutgoing( "Note Link", new string[] { "Note" } );
			addOutgoing( "Image Link", new string[] { "Image Point", "Image Node" } );
			addSelfLink( "Message Link" );
			addSelfLink( "Collaboration Link" );
		}
	}

	public class ActivationData : NodeMetaData
	{
		public ActivationData() : base("Activation")
		{
			// Activations nest in activations and conditional blocks, and return links may end
			// only at an activation or a conditional block.
			addChild( "Activation" );
			addChild( "Conditional Block" );
			addOutgoing( "Message Link", new string[] {"Object", "Activation", "Conditional Block"} );
			addOutgoing( "Return Link", new string[] {"Activation", "Conditional Block"} );
			addOutgoing( "Note Link", new string[] { "Note" } );
			addOutgoing( "Image Link", new string[] { "Image Point", "Image Node" } );
			addSelfLink( "Message Link" );
		}
	}

	public class StatementBlockData : NodeMetaData
	{
		/// <summary>
		/// A conditional block has the same children and links as an activation, minus "Return
		/// Link".
		/// </summary>
		public StatementBlockData() : base("Conditional Block")
		{
			addChild( "Activation" );
			addChild( "Conditional Block" );
			addOutgoing( "Message Link", new string[] {"Object", "Activation", "Conditional Block"} );
			addOutgoing( "Note Link", new string[] { "Note" } );
			addOutgoing( "Image Link", new string[] { "Image Point", "Image Node" } );
			addSelfLink( "Message Link" );
		}
	}

	public class MessageLinkData : LinkMetaData
	{
		public MessageLinkData() : base("Message Link")
		{
			// These registration classes are the targets a message's dependency link may point to,
			// covering operations, constructors, destructors and accessors.
			addOutgoing( "rc:design:DependencyLink", new string[] {"rc:Operation", "rc:Constructor", "rc:Destructor", "rc:Accessor", "rc:design:Operation", "rc:design:Constructor" } );
		}
	}

	public class CollaborationLinkData : LinkMetaData
	{
		/// <summary>
		/// Collaboration and return links declare no children or outgoing links of their own.
		/// </summary>
		public CollaborationLinkData() : base("Collaboration Link")
		{
		}
	}

	public class ReturnLinkData : LinkMetaData
	{
		public ReturnLinkData() : base("Return Link")
		{
		}
	}
}
