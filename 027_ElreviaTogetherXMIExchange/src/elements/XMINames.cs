/*
 * Holds string constants for XMI tag and attribute names, so export code shares one spelling of
 * each name. Most of them follow the XMI 1.x form: document sections, dotted "Metaclass.property"
 * tags, "xmi." attributes, role names and fully qualified Foundation and Behavioral_Elements
 * names. A final group holds XMI 2.0 names, where prefixes are joined with a colon. Several values
 * repeat under different constant names, so equal strings do not mean one meaning.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Has only constants and no state, so members are read straight from the type, for example
	/// XMINames.XMI_ID.
	/// </summary>
	public class XMINames
	{
		public const string BODY = "body";

		// Namespace
		public const string NAMESPACE_UML = "UML";
		/// <summary>
		/// Joining NAMESPACE_UML, this separator and MODEL gives "UML:Model", the prefixed form of
		/// a 1.x element name.
		/// </summary>
		public const string NAMESPACE_SEPARATOR = ":";

		// XMI
		public const string XMI = "XMI";

		/// <summary>
		/// These are the child sections of an XMI 1.x header, written in the dotted "XMI.name"
		/// form.
		/// </summary>
		public const string XMI_HEADER = "XMI.header";
		public const string XMI_DOCUMENTATION = "XMI.documentation";
		public const string XMI_EXPORTER = "XMI.exporter";
		public const string XMI_EXPORTERVERSION = "XMI.exporterVersion";
		public const string XMI_METAMODEL = "XMI.metamodel";

		/// <summary>
		/// The content section is separate from the header and holds the exported model elements.
		/// </summary>
		public const string XMI_CONTENT = "XMI.content";

		/// <summary>
		/// The plural name is the container and the singular name is one entry inside it.
		/// </summary>
		public const string XMI_EXTENSIONS = "XMI.extensions";
		public const string XMI_EXTENSION = "XMI.extension";

		/// <summary>
		/// This is the attribute name. The next two constants are full display strings that can
		/// serve as its value.
		/// </summary>
		public const string XMI_EXTENDER_ATTRIBUTE_NAME = "xmi.extender";
		public const string XMI_EXTENDER_NAME = "ZalveTor RAD Studio Edition";
        public const string XMI_EXTENDER_NAME_OLD = "Together Edition for Visual Studio .NET";

		// Namespace
		public const string NAMESPACE_OWNEDELEMENT = "Namespace.ownedElement";

		// elements
		public const string MODEL = "Model";
		public const string ATTRIBUTE = "Attribute";
		public const string PARAMETER = "Parameter";
		/// <summary>
		/// Begins with a dot, so it is a suffix rather than a complete tag.
		/// </summary>
		public const string DOT_OPERATION = ".operation";
		public const string CLASSIFIER = "Classifier";
		public const string CLASSIFIER_FEATURE = "Classifier.feature";
		public const string ASSOCIATION_CLASS = "AssociationClass";
		public const string MODELELEMENT = "ModelElement";
		/// <summary>
		/// Each value pairs a metaclass with one of its properties, joined by a dot, as XMI 1.x
		/// does for property elements.
		/// </summary>
		public const string MODELELEMENT_NAME = "ModelElement.name";
		public const string MODELELEMENT_VISIBILITY = "ModelElement.visibility";
		public const string MODELELEMENT_ISSPECIFICATION = "ModelElement.isSpecification";
		public const string MODELELEMENT_NAMESPACE = "ModelElement.namespace";
		public const string MODELELEMENT_CLIENTDEPENDENCY = "ModelElement.clientDependency";
		public const string MODELELEMENT_SUPPLIERDEPENDENCY = "ModelElement.supplierDependency";
		public const string MODELELEMENT_CONSTRAINT = "ModelElement.constraint";
		public const string MODELELEMENT_TARGETFLOW = "ModelElement.targetFlow";
		public const string MODELELEMENT_SOURCEFLOW = "ModelElement.sourceFlow";
		public const string MODELELEMENT_COMMENT = "ModelElement.comment";
		public const string MODELELEMENT_TEMPLATEPARAMETER = "ModelElement.templateParameter";
		public const string MODELELEMENT_STEREOTYPE = "ModelElement.stereotype";
		public const string MODELELEMENT_TAGGEDVALUE = "ModelElement.taggedValue";

		public const string NAMESPACE = "Namespace";

		// Attribute
		public const string XMI_ID = "xmi.id";
		/// <summary>
		/// xmi.id names an element, and xmi.idref points to that name from elsewhere in the
		/// document.
		/// </summary>
		public const string XMI_IDREF = "xmi.idref";
		public const string XMI_VALUE = "xmi.value";
		public const string NAME = "name";
		public const string TYPE = "type";
		/// <summary>
		/// Unlike XMI_ID and XMI_IDREF, this value has no "xmi." prefix despite the constant's
		/// name.
		/// </summary>
		public const string XMI_TRIGGER = "trigger";
		public const string SUBJECT = "subject";
		public const string ASSOCIATION_ATTRIBUTE = "associationattribute";
	
		//Capilized tags
		public const string VISIBILITY = "visibility"; 
		/// <summary>
		/// These values start in lower case. XML names are case-sensitive, so "namespace" and
		/// "Namespace" are different names.
		/// </summary>
		public const string IS_SPECIFICATION = "isSpecification";
		/// <summary>
		/// The trailing underscore keeps this apart from NAMESPACE. Its value is the same as
		/// A_NAMESPACE.
		/// </summary>
		public const string NAMESPACE_ = "namespace";
		public const string CLIENT_DEPENDENCY = "clientDependency";
		public const string CONSTRAINT = "constraint";
		public const string TARGET_FLOW = "targetFlow";
		public const string SOURCE_FLOW = "sourceFlow";
		public const string COMMENT = "comment";
		public const string STEREOTYPE = "stereotype";

		/// <summary>
		/// These names are for boolean flags on generalizable elements and classifiers.
		/// </summary>
		public const string IS_ROOT = "isRoot";
		public const string IS_LEAF = "isLeaf";
		public const string IS_ABSTRACT = "isAbstract";
		public const string GENERALIZATION = "generalization";
		public const string POWERTYPE_RANGE = "powertypeRange";
		public const string IS_ACTIVE = "isActive";

		/// <summary>
		/// Padded alignment only. Each value is a plain lowercase or camelCase name.
		/// </summary>
		public const string DISCRIMINATOR   = "discriminator";
		public const string BASECLASS       = "baseClass";
		public const string ICON            = "icon";

		public const string AGGREGATION = "aggregation";
		public const string IS_NAVIGABLE = "isNavigable";

		public const string ORDERING   = "ordering";
		public const string OWNERSCOPE = "ownerScope";
		public const string OWNER      = "owner";

		// Generalization Attribute
		public const string BASE = "base";

		public const string ACTION = "action";
		public const string COMMUNICATION_CONNECTION = "communicationConnection";
		public const string TARGETSCOPE = "targetScope";

		// State Attribute
		public const string CHANGEABILITY = "changeability";

		// tag
		public const string TAG = "tag";
		public const string VALUE = "value";

		// Role names
		public const string A_MODELELEMENT = "modelElement";

		public const string A_NAMESPACE = "namespace";

		public const string SPECIFICATION = "specification";

		public const string PARENT="parent";

		public const string CHILD = "child";

		public const string PARTICIPANT = "participant";

		public const string SUPPLIER = "supplier";

		public const string CLIENT = "client";

		public const string SENDER = "sender";

		public const string RECEIVER = "receiver";

		public const string SOURCE = "source";

		public const string TARGET = "target";

		public const string EXTENDEDELEMENT = "extendedElement";

		// States
		public const string GENERALIZABLEELEMENT_GENERALIZATION = "GeneralizableElement.generalization";
		public const string STRUCTURALFEATURE_MULTIPLICITY = "StructuralFeature.multiplicity";
		public const string STRUCTURALFEATURE_TYPE = "StructuralFeature.type";

		/// <summary>
		/// These are fully qualified metaclass names, with the package path joined by dots.
		/// </summary>
		public const string FOUNDATION_CORE_NAMESPACE = "Foundation.Core.Namespace";
		public const string FOUNDATION_CORE_MODELELEMENT = "Foundation.Core.ModelElement";
		public const string FOUNDATION_CORE_GENERALIZATION = "Foundation.Core.Generalization";
		public const string FOUNDATION_CORE_GENERALIZABLEELEMENT = "Foundation.Core.GeneralizableElement";
		public const string FOUNDATION_CORE_CLASSIFIER = "Foundation.Core.Classifier";
		public const string FOUNDATION_CORE_DEPENDENCY = "Foundation.Core.Dependency";
		public const string FOUNDATION_CORE_OPERATION = "Foundation.Core.Operation";

		public const string BEHAVIORIALFEATURE_PARAMETER = "BehavioralFeature.parameter";
		/// <summary>
		/// Here underscores separate words within a package name, and dots separate the levels.
		/// </summary>
		public const string BEHAVIORIALELEMENTS_STATEMACHINES_TRANSITION = "Behavioral_Elements.State_Machines.Transition";
		public const string BEHAVIORIALELEMENTS_STATEMACHINES_STATEVERTEX = "Behavioral_Elements.State_Machines.StateVertex";
		public const string BEHAVIORIALELEMENTS_STATEMACHINES_EVENT = "Behavioral_Elements.State_Machines.Event";
		public const string BEHAVIORIALELEMENTS_COLLABORATIONS_CLASSIFIERROLE = "Behavioral_Elements.Collaborations.ClassifierRole";
		public const string BEHAVIORIALELEMENTS_COLLABORATIONS_ASSOCIATIONROLE = "Behavioral_Elements.Collaborations.AssociationRole";
		public const string BEHAVIORIALELEMENTS_COLLABORATIONS_MESSAGE = "Behavioral_Elements.Collaborations.Message";
		public const string BEHAVIORIALELEMENTS_COMMONBEHAVIOR_ACTION = "Behavioral_Elements.Common_Behavior.Action";
		public const string BEHAVIORIALELEMENTS_COMMONBEHAVIOR_SIGNAL = "Behavioral_Elements.Common_Behavior.Signal";

		/// <summary>
		/// These hold plain attribute names with no prefix.
		/// </summary>
		public const string GETTER_REFERENCE = "getterReference";
		public const string SETTER_REFERENCE = "setterReference";

		// Visual Basic Types 
		public const string VB_VOID = "Void";

        //-----------------------------------------------------------------------------
        // XMI 2.0 naming constants

        public const string XMI_VERSION = "xmi.version";

        // Namespace
        public const string NAMESPACE_UML2 = "uml";

	  // elements
        public const string UML_MODEL2        = "uml:Model";
        /// <summary>
        /// These XMI 2.0 values already carry the "uml:" prefix, so nothing is joined to them.
        /// </summary>
        public const string UML_OPERATION2    = "uml:Operation";
        public const string UML_ATTRIBUTE2    = "uml:Attribute";
        public const string UML_PARAMETER2    = "uml:Parameter";

        /// <summary>
        /// XMI 2.0 uses a colon where 1.x uses a dot, so "xmi:id" and "xmi.id" cannot be used in
        /// place of each other.
        /// </summary>
        public const string XMI_ID2       = "xmi:id";
        public const string XMI_TYPE2     = "xmi:type";

        /// <summary>
        /// These name containment properties in the 2.0 form, with no metaclass prefix.
        /// </summary>
        public const string PACKAGED_ELEMENT2 = "packagedElement";
        public const string OWNED_MEMBER2     = "ownedMember";
        public const string OWNED_ATTRIBUTE2  = "ownedAttribute";
        public const string OWNED_OPERATION2  = "ownedOperation";
        public const string OWNED_PARAMETER2  = "ownedParameter";
	    /// <summary>
	    /// The value is the same as TYPE. Only the constant's name differs.
	    /// </summary>
	    public const string TYPE2             = "type";
    }
}
