/*
 * Registers the module's icons and display strings with the base provider for a group chosen by
 * the caller, and does all of it inside the constructor. Each addImageResource call binds an image
 * name to a key under a kind: GreenSmall, TransparentSmall or TransparentLarge. Each
 * addStringResource call binds a string key to a key under MetaclassName or PropertyName. Keys
 * with the "mt:" and "mt:design:" prefixes get identical images, while "rc:" keys cover links,
 * association pieces and namespaces. The class declares no fields of its own.
 */
using System.Reflection;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramClass.Resources
{
	/// <summary>
	/// Derives from ResourceExtensionProvider and adds nothing except the registrations made at
	/// construction.
	/// </summary>
	internal class ResourcesExtensionProvider : ResourceExtensionProvider
	{
		/// <summary>
		/// Hands group and the assembly that contains this class to the base constructor. Because
		/// all registration happens here, every instance carries the full set.
		/// </summary>
		public ResourcesExtensionProvider(string group)
			: base(group, Assembly.GetExecutingAssembly())
		{
			//  Association class
			addImageResource("GreenSmall", "rc:AssociationClass", "tb_association_class");

			// The association class and its link aspect get only small images plus a MetaclassName
			// string; no TransparentLarge image is registered for either.
			addImageResource("TransparentSmall", "rc:AssociationClass", "tran_association_class");

			//  Association class

			addStringResource("MetaclassName", "rc:AssociationClass", "RegistrationClass.ASSOCIATION_CLASS");

			//  Association class link aspect
			addImageResource("GreenSmall", "rc:AssociationClassLinkAspect", "tb_association_class_link_aspect");

			addImageResource("TransparentSmall", "rc:AssociationClassLinkAspect", "tran_association_class_link_aspect");

			//  Association class link aspect

			addStringResource("MetaclassName", "rc:AssociationClassLinkAspect", "RegistrationClass.ASSOCIATION_CLASS_LINK_ASPECT");

			//  Dependency link
			addImageResource("GreenSmall", "rc:sc:DependencyLink", "tb_dependency_link16");

			//  Dependency link

			addStringResource("MetaclassName", "rc:sc:DependencyLink", "RegistrationClass.SC_LINK_DEPENDENCY");

			//  Association end
			addImageResource("GreenSmall", "rc:association_end", "tb_association_end");

			// The association end follows the same pattern: small images plus a MetaclassName
			// string.
			addImageResource("TransparentSmall", "rc:association_end", "tran_association_end");

			//  Association end

			addStringResource("MetaclassName", "rc:association_end", "RegistrationClass.LINK_ASSOCIATION_END");

			// Attribute
			addImageResource("TransparentLarge", "mt:Attribute", "attribute32");

			addImageResource("GreenSmall", "mt:Attribute", "tb_attribute16");

			addImageResource("TransparentSmall", "mt:Attribute", "tran_attribute16");

			// Attribute
			addImageResource("TransparentLarge", "mt:design:Attribute", "attribute32");

			// This design variant repeats the three images of the plain "mt:Attribute" key.
			// Keeping the two in step keeps both variants drawn alike, and the same pairing holds
			// for Class, Interface, Operation and Namespace.
			addImageResource("GreenSmall", "mt:design:Attribute", "tb_attribute16");

			addImageResource("TransparentSmall", "mt:design:Attribute", "tran_attribute16");

			// Property
			addImageResource("TransparentLarge", "mt:Property", "property32");

			addImageResource("GreenSmall", "mt:Property", "tb_property16");

			addImageResource("TransparentSmall", "mt:Property", "tran_property16");

			//  Class diagram
			addImageResource("TransparentLarge", "Class Diagram", "class_diagram32");

			addImageResource("GreenSmall", "Class Diagram", "class_diagram16");

			addImageResource("TransparentSmall", "Class Diagram", "tran_class_diagram16");

			//  Default diagram
			addImageResource("TransparentLarge", "Package Diagram", "default_diagram32");

			addImageResource("GreenSmall", "Package Diagram", "default_diagram16");

			addImageResource("TransparentSmall", "Package Diagram", "tran_default_diagram16");

			// Class
			addImageResource("TransparentLarge", "mt:Class", "class32");

			addImageResource("GreenSmall", "mt:Class", "tb_class16");

			addImageResource("TransparentSmall", "mt:Class", "tran_class16");

			// Class
			addImageResource("TransparentLarge", "mt:design:Class", "class32");

			addImageResource("GreenSmall", "mt:design:Class", "tb_class16");

			addImageResource("TransparentSmall", "mt:design:Class", "tran_class16");

			// Interface
			addImageResource("TransparentLarge", "mt:Interface", "interface32");

			// Interface uses "t_interface" and "tran_interface" for its small images rather than
			// the tb_…16 names used by most entries.
			addImageResource("GreenSmall", "mt:Interface", "t_interface");

			addImageResource("TransparentSmall", "mt:Interface", "tran_interface");

			// Interface
			addImageResource("TransparentLarge", "mt:design:Interface", "interface32");

			addImageResource("GreenSmall", "mt:design:Interface", "t_interface");

			addImageResource("TransparentSmall", "mt:design:Interface", "tran_interface");

			// Operation
			addImageResource("TransparentLarge", "mt:Operation", "operation32");

			addImageResource("GreenSmall", "mt:Operation", "tb_operation16");

			addImageResource("TransparentSmall", "mt:Operation", "tran_operation16");

			// Operation
			addImageResource("TransparentLarge", "mt:design:Operation", "operation32");

			addImageResource("GreenSmall", "mt:design:Operation", "tb_operation16");

			addImageResource("TransparentSmall", "mt:design:Operation", "tran_operation16");

			// Operator
			addImageResource("TransparentLarge", "mt:Operator", "operation32");

			// Operator has its own green image but reuses operation32 and tran_operation16 for its
			// other two kinds.
			addImageResource("GreenSmall", "mt:Operator", "t_operator");

			addImageResource("TransparentSmall", "mt:Operator", "tran_operation16");

			// Constructor
			addImageResource("TransparentLarge", "mt:Constructor", "operation32");

			// Constructor, Destructor and Accessor all reuse the three operation images, so
			// Operator is the only operation-like kind with an image of its own.
			addImageResource("GreenSmall", "mt:Constructor", "tb_operation16");

			addImageResource("TransparentSmall", "mt:Constructor", "tran_operation16");

			// Destructor
			addImageResource("TransparentLarge", "mt:Destructor", "operation32");

			addImageResource("GreenSmall", "mt:Destructor", "tb_operation16");

			addImageResource("TransparentSmall", "mt:Destructor", "tran_operation16");

			// Accessor
			addImageResource("TransparentLarge", "mt:Accessor", "operation32");

			addImageResource("GreenSmall", "mt:Accessor", "tb_operation16");

			addImageResource("TransparentSmall", "mt:Accessor", "tran_operation16");

			// Package
			addImageResource("TransparentLarge", "mt:Namespace", "package32");

			// Namespace images are registered under three keys: "mt:", "mt:design:" and
			// "rc:design:".
			addImageResource("GreenSmall", "mt:Namespace", "tb_package16");

			addImageResource("TransparentSmall", "mt:Namespace", "tran_package16");

			// Package
			addImageResource("TransparentLarge", "mt:design:Namespace", "package32");

			addImageResource("GreenSmall", "mt:design:Namespace", "tb_package16");

			addImageResource("TransparentSmall", "mt:design:Namespace", "tran_package16");

			// Package
			addImageResource("TransparentLarge", "rc:design:Namespace", "package32");

			addImageResource("GreenSmall", "rc:design:Namespace", "tb_package16");

			addImageResource("TransparentSmall", "rc:design:Namespace", "tran_package16");

			//  Project

			addImageResource("GreenSmall", "Project", "tb_project16");

			// Project registers small images only.
			addImageResource("TransparentSmall", "Project", "tran_project16");

			//  SC Association link10
			addImageResource("GreenSmall", "rc:sc:AssociationLink", "tb_association_link16");

			//  SC Generalization link10
			addImageResource("GreenSmall", "rc:sc:GeneralizationLink", "tb_generalization_link16");

			//  SC Implementation link10
			addImageResource("GreenSmall", "rc:sc:ImplementationLink", "tb_implementation_link16");

			//  Structure
			addImageResource("GreenSmall", "mt:Struct", "t_structure");

			// Struct, Enum, Event, Indexer, Delegate and EnumValue all register small images only
			// and have no TransparentLarge entry.
			addImageResource("TransparentSmall", "mt:Struct", "tran_struct16");

			//  Enumeration

			addImageResource("GreenSmall", "mt:Enum", "t_enum");

			addImageResource("TransparentSmall", "mt:Enum", "tran_enum16");

			//  Event
			addImageResource("GreenSmall", "mt:Event", "t_event");

			addImageResource("TransparentSmall", "mt:Event", "tran_event16");

			//  Indexer
			addImageResource("GreenSmall", "mt:Indexer", "tb_indexer16");

			addImageResource("TransparentSmall", "mt:Indexer", "tran_indexer16");

			//  Delegate
			addImageResource("GreenSmall", "mt:Delegate", "t_delegate");

			addImageResource("TransparentSmall", "mt:Delegate", "tran_delegate");

			//  Enumeration item

			addImageResource("GreenSmall", "mt:EnumValue", "t_enumitem");

			// EnumValue reuses the attribute's transparent image rather than one of its own.
			addImageResource("TransparentSmall", "mt:EnumValue", "tran_attribute16");

			//  Union
			addImageResource("GreenSmall", "mt:Union", "t_union");

			addImageResource("TransparentSmall", "mt:Union", "t_union");

			addImageResource("TransparentSmall", "rc:Union", "tran_union16");

			// PropertyName strings map each visibility keyword, written as its literal text such
			// as "protected internal", to a "visibility." string key. Six keywords are listed,
			// including "published".
			addStringResource("PropertyName", "public", "visibility.public");

			addStringResource("PropertyName", "protected", "visibility.protected");

			addStringResource("PropertyName", "private", "visibility.private");

			addStringResource("PropertyName", "protected internal", "visibility.protected_internal");

			addStringResource("PropertyName", "internal", "visibility.internal");

			addStringResource("PropertyName", "published", "visibility.published");
		}
	}
}
