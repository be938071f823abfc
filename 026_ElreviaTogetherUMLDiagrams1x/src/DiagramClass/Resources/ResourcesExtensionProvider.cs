/*
 * Registers icons and display-name keys for the class-diagram metaclasses and diagram kinds with
 * the resource extension base. The constructor passes the group, and the assembly that holds this
 * code, to the base, then adds one entry per call. addImageResource maps a slot name such as
 * GreenSmall or TransparentSmall, together with a metaclass name, to an image name.
 * addStringResource maps the MetaclassName slot to a text key. Most of these metaclass strings are
 * the same ones PropertyProvider uses for its property lists.
 */
using System;
using System.Reflection;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Resources
{
  internal class ResourcesExtensionProvider : ResourceExtensionProvider
	{
    public ResourcesExtensionProvider(string group) : 
      base(group, Assembly.GetExecutingAssembly())
    {
	  // DIAGRAMS
		this.addImageResource("TransparentLarge", "rc:Design Class Diagram", "class_diagram32");
		// Only the class diagram gets a TransparentLarge image; the package diagram has just the
		// two small images and its name key.
		this.addImageResource("GreenSmall", "rc:Design Class Diagram", "class_diagram16");
		this.addImageResource("TransparentSmall", "rc:Design Class Diagram", "tran_class_diagram16");
		this.addStringResource("MetaclassName", "rc:Design Class Diagram", "RegistrationClass.DIAGRAM_DESIGN_CLASS");
		this.addImageResource("GreenSmall", "rc:Design Package Diagram", "package_diagram16");
		this.addImageResource("TransparentSmall", "rc:Design Package Diagram", "tran_package_diagram16");
		this.addStringResource("MetaclassName", "rc:Design Package Diagram", "RegistrationClass.DIAGRAM_DESIGN_CLASSDEFAULT");
      // METACLASSES
		this.addImageResource("GreenSmall", "rc:design:Class", "tb_class16");
		this.addImageResource("TransparentSmall", "rc:design:Class", "tran_class16");
		this.addStringResource("MetaclassName", "rc:design:Class", "RegistrationClass.DESIGN_CLASS");
		this.addImageResource("GreenSmall", "rc:design:Interface", "t_interface");
		this.addImageResource("TransparentSmall", "rc:design:Interface", "tran_interface16");
		this.addStringResource("MetaclassName", "rc:design:Interface", "RegistrationClass.DESIGN_INTERFACE");
		this.addImageResource("GreenSmall", "rc:design:Operation", "tb_operation16");
		this.addImageResource("TransparentSmall", "rc:design:Operation", "tran_operation16");
		this.addStringResource("MetaclassName", "rc:design:Operation", "RegistrationClass.DESIGN_OPERATION");
		// Constructors reuse the operation images and the DESIGN_OPERATION name key, so they look
		// the same as operations.
		this.addImageResource("GreenSmall", "rc:design:Constructor", "tb_operation16");
		this.addImageResource("TransparentSmall", "rc:design:Constructor", "tran_operation16");
		this.addStringResource("MetaclassName", "rc:design:Constructor", "RegistrationClass.DESIGN_OPERATION");		
		this.addImageResource("GreenSmall", "rc:design:Namespace", "tb_package16");
		this.addImageResource("TransparentSmall", "rc:design:Namespace", "tran_package16");
		this.addStringResource("MetaclassName", "rc:design:Namespace", "RegistrationClass.DESIGN_NAMESPACE");		
		this.addImageResource("GreenSmall", "rc:design:Attribute", "tb_attribute16");
		this.addImageResource("TransparentSmall", "rc:design:Attribute", "tran_attribute16");
		this.addStringResource("MetaclassName", "rc:design:Attribute", "RegistrationClass.DESIGN_ATTRIBUTE");
    this.addImageResource("GreenSmall", "rc:design:AssociationClass", "tb_association_class");
    this.addImageResource("TransparentSmall", "rc:design:AssociationClass", "tran_association_class");
    this.addStringResource("MetaclassName", "rc:design:AssociationClass", "RegistrationClass.ASSOCIATION_CLASS");
    this.addImageResource("GreenSmall", "rc:design:AssociationClassLinkAspect", "tb_association_class_link_aspect");
    this.addImageResource("TransparentSmall", "rc:design:AssociationClassLinkAspect", "tran_association_class_link_aspect");
    this.addStringResource("MetaclassName", "rc:design:AssociationClassLinkAspect", "RegistrationClass.ASSOCIATION_CLASS_LINK_ASPECT");
    // These entries are keyed with the mf: prefix, so lookups must use that exact string.
    this.addImageResource("GreenSmall", "mf:AssociationClassConnectorAspect", "tb_association_class_connector_link");
    this.addImageResource("TransparentSmall", "mf:AssociationClassConnectorAspect", "tran_association_class_connector_link");    
    this.addStringResource("MetaclassName", "mf:AssociationClassConnectorAspect", "RegistrationClass.LINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT");
      // other metaclasses
		this.addImageResource("GreenSmall", "Constraint", "tb_constraint");
		this.addImageResource("TransparentSmall", "Constraint", "tran_constraint");
		this.addStringResource("MetaclassName", "Constraint", "RegistrationClass.CONSTRAINT");
		// ValueSpecification gets only a display-name key and no images.
		this.addStringResource("MetaclassName", "ValueSpecification", "RegistrationClass.VALUE_SPECIFICATION");

		this.addImageResource("GreenSmall", "rc:design:association_end", "tb_association_end");
		this.addImageResource("TransparentSmall", "rc:design:association_end", "tran_association_end");
		this.addStringResource("MetaclassName", "rc:design:association_end", "RegistrationClass.LINK_ASSOCIATION_END");
		this.addImageResource("GreenSmall", "ConstraintLink", "tb_link_constraint");
		this.addImageResource("TransparentSmall", "ConstraintLink", "tran_link_constraint");
		this.addStringResource("MetaclassName", "ConstraintLink", "RegistrationClass.LINK_CONSTRAINT");
    }
  }
}
