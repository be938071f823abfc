using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils
{
	/// <summary>
	/// This class is a helper utility class for supplying UML 2 types of elements.
	/// </summary>
	internal class Types20
	{
		#region Various types
		/// <summary>
		/// Array of types of unique elements, being the basis for the definition of behaviors.
		/// They represent the regular classes introduced for the version 2 of UML.
		/// </summary>
		internal static String[] UNIQUE_REGCLASSES = new String[] 
		{ 
			"rc:design:Interface20",
			"rc:design:Class20",
			"rc:design:AssociationClass20",
			"rc:design:Operation20",
			"rc:design:Constructor20",
			"rc:design:Attribute20",
			"rc:design:Namespace20"	
		};

		/// <summary>
		/// Array of types of elements being behaviors in UML2.
		/// </summary>
		internal static String[] BEHAVIORS = new String[] 
		{ 
			"Activity20", 
			"SD20_Interaction",
			"StateMachine"
		};

		/// <summary>
		/// Array of types of elements that can classify other elements in UML2.
		/// </summary>
		internal static String[] CLASSIFIERS = new String[] 
		{ 
			"Activity20",
			"Actor20",
			"Artifact20",
			"KernelAssociation20",
			"rc:design:AssociationClass20",
			"rc:design:Class20",
			"Collaboration20",
			"CommunicationPath20",
			"Component20",
			"DataType",
			"DeploymentSpecification20",
			"Device20",
			"Enumeration",
			"ExecutionEnvironment20",
			"SD20_Interaction",
			"rc:design:Interface20",
			"Node20",
			"StateMachine",
			"UseCase20"
		};

		/// <summary>
		/// Array of types of elements that are classifier in UML 2.
		/// </summary>
		internal static String[] BEHAVIOR_CLASSIFIERS = new String[] 
		{ 
			"Activity20",
			"Actor20",
			"rc:design:AssociationClass20",
			"rc:design:Class20",
			"Collaboration20",
			"Component20",
			"Device20",
			"ExecutionEnvironment20",
            "SD20_Interaction",
			"Node20",
			"StateMachine",
			"UseCase20"
		};

		/// <summary>
		/// Array of types of elements that could be attribute types in UML2.
		/// </summary>
		internal static String[] TYPES = new String[] 
		{
			"rc:design:AssociationClass20",
			"rc:design:Class20",
			"DataType",
			"Enumeration",
			"rc:design:Interface20"			
		};

		/// <summary>
		/// Array of types of elements that could act as ancestors for class elements
		/// in UML2.
		/// </summary>
		internal static String[] CLASS_ANCESTORS = new String[] 
		{ 
			"Activity20", 
			"Actor20", 
			"Artifact20", 
			"rc:design:AssociationClass20",
			"rc:design:Class20",
			"Component20",
			"DataType", 
			"DeploymentSpecification20", 
			"Device20",
			"Enumeration",
			"ExecutionEnvironment20",
			"SD20_Interaction",
			"Node20",
			"StateMachine",
			"UseCase20"
		};

		/// <summary>
		/// Array of types of elements that could be added inside a package element
		/// in UML2.
		/// </summary>
		internal static String[] PACKAGEABLE_ELEMENTS;

		/// <summary>
		/// Array of types of elements that could be added inside a UML 2 
		/// collaboration element or diagram.
		/// </summary>
		internal static String[] ASSOCIATION_ENDS;
		
		/// <summary>
		/// Array of types of elements that could be added inside a 
		/// dependency UML 2 element or diagram.
		/// </summary>
		internal static String[] DEPENDENCY_ENDS;

		/// <summary>
		/// Arrays are built in order because each list starts from one built before it; reordering
		/// would copy an unfilled or null array.
		/// </summary>
		static Types20()
		{
			// Packageable elements are all classifiers plus four extra kinds.
			ArrayList al = new ArrayList(CLASSIFIERS);
			al.Add("Constraint");
			al.Add("rc:design:Namespace20");
			al.Add("InstanceSpecification20");
			al.Add("ValueSpecification");
			
			PACKAGEABLE_ELEMENTS = (String[])al.ToArray(typeof(String));

			// A new list is needed here; reusing the previous one would carry the packageable
			// extras into association ends.
			al = new ArrayList(CLASSIFIERS);
			al.Add("InstanceSpecification20");
			
			ASSOCIATION_ENDS = (String[])al.ToArray(typeof(String));

			// Dependency ends start from the packageable list, so every packageable element can
			// also be a dependency end.
			al = new ArrayList(PACKAGEABLE_ELEMENTS);

			// namespaces
			al.Add("rc:design:Namespace20");
			al.Add("ExtensionPoint20");

			// parameters
			al.Add("Parameter");

			// structured classifiers
			al.Add("Part20");
			al.Add("CollaborationOccurrence20");

			// classes
			al.Add("rc:design:Attribute20");
			al.Add("rc:design:Constructor20");
			al.Add("rc:design:Operation20");

			// activities
			al.Add("AnonymousObjectNode20");
			al.Add("CentralBufferNode20");
			al.Add("DataStoreNode20");
			al.Add("ActivityParameterNode20");
			al.Add("OutputPin20");
			al.Add("InputPin20");
			al.Add("ValuePin20");
			al.Add("Action20");
			al.Add("ActivityFinalNode20");
			al.Add("FlowFinalNode20");
			al.Add("ForkNode20");
			al.Add("InitialNode20");
			al.Add("JoinNode20");
			al.Add("MergeNode20");
			al.Add("DecisionNode20");

			// components
			al.Add("Port20");

			// state machines
			al.Add("State20");
			al.Add("Region20");
			al.Add("rc:pseudostate:choice");
			al.Add("rc:pseudostate:deephistory");
			al.Add("rc:pseudostate:entryPoint");
			al.Add("rc:pseudostate:exitPoint");
			al.Add("rc:pseudostate:fork");
			al.Add("rc:pseudostate:initial");
			al.Add("rc:pseudostate:join");
			al.Add("rc:pseudostate:junction");
			al.Add("rc:pseudostate:shallowhistory");
			al.Add("rc:pseudostate:terminate");

			// ArrayList.Remove drops only the first match, leaving constraints out of dependency
			// ends while they stay packageable.
			al.Remove("Constraint");

			
			DEPENDENCY_ENDS = (String[])al.ToArray(typeof(String));
		}
		#endregion
	}
}
