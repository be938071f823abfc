/*
 * Sets up the class-diagram inspector through the property extension base: custom editors,
 * property factories and, for each metaclass or diagram kind, the ordered list of property ids it
 * shows. The constructor runs all of this once: editors first, then factories, then the
 * per-metaclass lists. Each list names ids created in AddPropertyFactories as well as ids not
 * passed explicitly there, such as the $property.common ones. Some factories interact through the
 * model: the $abstract value written by the abstract factory is the one SealedProperty.IsHidden
 * reads, and the type-name and return-type ids use TypePropertyFactory.
 */
using System;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories;
using Elrevia.Together.InternalAPI.Inspector;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties
{
  internal class PropertyProvider : PropertyExtensionProvider
	{
    public PropertyProvider(string group) : 
      base(group)
    {
	  // Editors and factories are registered before any AddPropertyInfo call lists ids. The group
	  // string is used only by the base constructor.
	  this.AddPropertyEditors();
			this.AddPropertyFactories();
      this.AddDesignClassProperties();
      this.AddInterfaceProperties();
      this.AddPackageProperties();
      this.AddConstraintProperties();
      this.AddConstraintLinkProperties();
      this.AddAttributeProperties();
      this.AddOperationProperties();
      this.AddAssociationEndProperties();
      this.AddDesignGeneralizationLinkProperties();
      this.AddAssociationClassConnectorAspectProperties();
	  this.AddClassDiagramProperties();
		}

		/// <summary>
		/// Registers three editor instances. TypeEditor is the editor whose BROWSE_MODEL value
		/// TypeProperty filters out and intercepts.
		/// </summary>
		private void AddPropertyEditors()
		{
			this.AddPropertyEditor(new OperationStereotypeEditor());
			this.AddPropertyEditor(new TypeEditor());
			this.AddPropertyEditor(new ClassVisibilityEditor());
		}

		/// <summary>
		/// Builds one factory per design property id. Arguments run in this order: id, backing
		/// property name, editor id, category, then display-name and description keys. All
		/// factories share one resource provider, fetched once from CallerResourceProvider.
		/// </summary>
		private void AddPropertyFactories()
		{
			IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
			// The constraint text is stored in $body and edited with the textarea editor.
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.ConstraintsText", "$body", "$editor.textarea", "$property.category.general", "Property.OclConstraintsText.DisplayName", "Property.OclConstraintsText.Description", resProvider));
			// The link label and the two role names use DesignElementPropertyFactory with no
			// editor id. These three ids make up the whole list for generalization and
			// implementation links.
			this.AddPropertyFactory(new DesignElementPropertyFactory("$property.design.class.label", "@label", null, "$property.category.general", "Property.Link.Label.DisplayName", "Property.Link.Label.Description", resProvider));
			this.AddPropertyFactory(new DesignElementPropertyFactory("$property.design.class.client_role", "@clientRole", null, "$property.category.general", "Property.Link.CRole.DisplayName", "Property.Link.CRole.Description", resProvider));
			this.AddPropertyFactory(new DesignElementPropertyFactory("$property.design.class.supplier_role", "@supplierRole", null, "$property.category.general", "Property.Link.SRole.DisplayName", "Property.Link.SRole.Description", resProvider));
			// The primitiveType, invariants, subsets and initial-value factories pass no editor id
			// and use the overload that takes one fewer argument.
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.primitiveType", "@primitiveType", "$property.category.general", "Property.PrimitiveType.DisplayName", "Property.PrimitiveType.Description", resProvider));
			// CustomEditorPropertyFactory takes the editor as a Type, here ImplementsEditor,
			// instead of an editor id.
			this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.design.class.implements", "$ImplementsText", "Property.Implements.DisplayName", "Property.Implements.Description", resProvider, typeof(ImplementsEditor)));
			// Only the id and the text keys are passed, because ExtendsPropertyFactory sets its
			// own backing name, editor and category.
			this.AddPropertyFactory(new ExtendsPropertyFactory("$property.design.class.extends", "Property.Extends.DisplayName", "Property.Extends.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.isInterface", "mod__interface", "$editor.boolean", "$property.category.general", "Property.IsInterface.DisplayName", "Property.IsInterface.Description", resProvider));
			// The $abstract value set through this factory is the one SealedProperty.IsHidden
			// compares with "True" to hide the sealed flag on the same element.
			this.AddPropertyFactory(new AbstractPropertyFactory("$property.design.class.abstract", "$abstract", "$editor.boolean", "$property.category.general", "Property.Abstract.DisplayName", "Property.Abstract.Description", resProvider));
			this.AddPropertyFactory(new SealedPropertyFactory("$property.design.class.sealed", "$Sealed", "$editor.boolean", "$property.category.general", "Property.Sealed.DisplayName", "Property.Sealed.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.persistent", "@persistent", "$editor.boolean", "$property.category.general", "Property.Persistent.DisplayName", "Property.Persistent.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.invariants", "@invariants", "$property.category.general", "Property.Invariants.DisplayName", "Property.Invariants.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.unique", "@isUnique", "$editor.boolean", "$property.category.general", "Property.IsUnique.DisplayName", "Property.IsUnique.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.ordered", "@isOrdered", "$editor.boolean", "$property.category.general", "Property.IsOrdered.DisplayName", "Property.IsOrdered.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.derived", "@isDerived", "$editor.boolean", "$property.category.general", "Property.IsDerived.DisplayName", "Property.IsDerived.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.union", "@isDerivedUnion", "$editor.boolean", "$property.category.general", "Property.IsUnion.DisplayName", "Property.IsUnion.Description", resProvider));
			// Attribute and operation redefines both use @redefines as their backing property.
			// They get separate ids so that each can use its own editor type.
			this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.design.class.attribute_redefines", "@redefines", "Property.Redefines.DisplayName", "Property.Redefines.Description", resProvider, typeof(AttributeRedefinesEditor)));
			this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.design.class.operation_redefines", "@redefines", "Property.Redefines.DisplayName", "Property.Redefines.Description", resProvider, typeof(OperationRedefinesEditor)));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.subsets", "@subsets", "$property.category.general", "Property.Subsets.DisplayName", "Property.Subsets.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.initial", "$InitialValue", "$property.category.general", "Property.InitialValue.DisplayName", "Property.InitialValue.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.readonly", "$ReadOnlyModifier", "$editor.boolean", "$property.category.general", "Property.Readonly.DisplayName", "Property.Readonly.Description", resProvider));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.static", "@Static", "$editor.boolean", "$property.category.general", "Property.Static.DisplayName", "Property.Static.Description", resProvider));
			// Return type and type name share the type editor id and both get TypeProperty, so
			// both offer the browse entry when only one element is selected.
			this.AddPropertyFactory(new TypePropertyFactory("$property.design.class.returnType", "$ReturnTypeName", "$property.editor.design.type_editor", "$property.category.general", "Property.ReturnType.DisplayName", "Property.ReturnType.Description", resProvider));
			this.AddPropertyFactory(new TypePropertyFactory("$property.design.class.typeName", "$typeName", "$property.editor.design.type_editor", "$property.category.general", "Property.Type.DisplayName", "Property.Type.Description", resProvider));
			this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.design.class.parameters", "$UmlTextParams", "Property.Parameters.DisplayName", "Property.Parameters.Description", resProvider, typeof(ParametersEditor)));
			// The operation stereotype is backed by @stereotype and built by
			// MultiValuePropertyFactory instead of the plain PropertyFactory.
			this.AddPropertyFactory(new MultiValuePropertyFactory("$property.design.class.operationStereotype", "@stereotype", "$property.editor.design.classoperation_stereotype_editor", "$property.category.general", "Property.Stereotype.DisplayName", "Property.Stereotype.DisplayName", resProvider));
			this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.design.class.throws", "@throws", "Property.Throws.DisplayName", "Property.Throws.Description", resProvider, typeof(ThrowsEditor)));
			this.AddPropertyFactory(new PropertyFactory("$property.design.class.query", "@isQuery", "$editor.boolean", "$property.category.general", "Property.Query.DisplayName", "Property.Query.Description", resProvider));
			// ClassVisibilityPropertyFactory is built with no arguments; nothing here sets its id
			// or its texts.
			this.AddPropertyFactory(new ClassVisibilityPropertyFactory());
		}
		
		/// <summary>
		/// One list serves three metaclasses. Classes, association classes and association-class
		/// link aspects all show the same ids, including both extends and implements, abstract and
		/// sealed.
		/// </summary>
		private void AddDesignClassProperties()
		{
			string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.backgroundcolor", 
          "$property.common.foregroundcolor", 
          "$property.common.gradient_on", 
          "$property.common.gradient_colorone", 
          "$property.common.gradient_colortwo", 
          "$property.common.gradient_mode", 
          "$property.common.gradient_area", 
          "$property.common.package", 
          "$property.common.qname", 
          "$property.common.alias", 
          "$property.classVisibility", 
          "$property.common.custom_property", 
          "$property.common.constraints", 
          "$property.design.class.extends", 
          "$property.design.class.implements", 
          "$property.design.class.abstract", 
          "$property.design.class.sealed", 
          "$property.design.class.persistent", 
          "$property.design.class.invariants", 
          "$property.class_stereotype", 
          "$property.common.description"
      };
			this.AddPropertyInfo(propNames, "rc:design:Class");
      this.AddPropertyInfo(propNames, "rc:design:AssociationClass");
      this.AddPropertyInfo(propNames, "rc:design:AssociationClassLinkAspect");
		}
    
    /// <summary>
    /// A shorter class list for the connector aspect. It has no colour, gradient, package or
    /// description ids but keeps the same inheritance and modifier ids.
    /// </summary>
    private void AddAssociationClassConnectorAspectProperties()
    {
      string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.qname", 
          "$property.common.alias", 
          "$property.classVisibility", 
          "$property.common.custom_property", 
          "$property.common.constraints", 
          "$property.design.class.extends", 
          "$property.design.class.implements", 
          "$property.design.class.abstract", 
          "$property.design.class.sealed", 
          "$property.design.class.persistent", 
          "$property.design.class.invariants", 
          "$property.class_stereotype"
      };
            this.AddPropertyInfo(propNames, "rc:design:AssociationClassConnectorAspect");

    }

		/// <summary>
		/// Interfaces get extends but not implements, abstract or sealed, and they add
		/// $property.asCircle. The extends property picks InterfaceExtendsEditor only when the
		/// element's meta type is mt:design:Interface.
		/// </summary>
		private void AddInterfaceProperties()
		{
			string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.alias", 
          "$property.common.backgroundcolor", 
          "$property.common.foregroundcolor", 
          "$property.common.gradient_on", 
          "$property.common.gradient_colorone", 
          "$property.common.gradient_colortwo", 
          "$property.common.gradient_mode", 
          "$property.common.gradient_area", 
          "$property.common.package", 
          "$property.common.qname", 
          "$property.classVisibility", 
          "$property.common.custom_property", 
          "$property.common.constraints", 
          "$property.design.class.extends", 
          "$property.design.class.persistent", 
          "$property.design.class.invariants", 
          "$property.class_stereotype", 
          "$property.common.description", 
          "$property.asCircle"
      };
			this.AddPropertyInfo(propNames, "rc:design:Interface");
		}
		/// <summary>
		/// Packages are registered under rc:design:Namespace and use the common stereotype id
		/// instead of the class stereotype id.
		/// </summary>
		private void AddPackageProperties()
		{
			string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.backgroundcolor", 
          "$property.common.foregroundcolor", 
          "$property.common.gradient_on", 
          "$property.common.gradient_colorone", 
          "$property.common.gradient_colortwo", 
          "$property.common.gradient_mode", 
          "$property.common.gradient_area", 
          "$property.common.package", 
          "$property.common.custom_property", 
          "$property.common.qname", 
          "$property.common.alias", 
          "$property.common.description", 
          "$property.common.stereotype"
      };
			this.AddPropertyInfo(propNames, "rc:design:Namespace");
		}
		/// <summary>
		/// Constraint links, like constraints, are registered under a metaclass name without the
		/// rc:design: prefix.
		/// </summary>
		private void AddConstraintLinkProperties()
		{
			string[] propNames = new string[] {
          "$property.common.name", 
          "$property.common.supplier", 
          "$property.common.client", 
          "$property.common.description"
      };
			this.AddPropertyInfo(propNames, "ConstraintLink");
		}

    /// <summary>
    /// Association ends list supplier, qualifier, role and multiplicity but have no visibility or
    /// type id.
    /// </summary>
    private void AddAssociationEndProperties()
    {
      string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.supplier", 
          "$property.common.qualifier", 
          "$property.common.role", 
          "$property.common.multiplicity", 
          "$property.common.custom_property", 
          "$property.common.description"
      };
      this.AddPropertyInfo(propNames, "rc:design:association_end");
    }

    /// <summary>
    /// Attributes include typeName, which TypePropertyFactory turns into a TypeProperty, and
    /// attribute_redefines with its own editor. The third AddPropertyInfo argument, "design", is
    /// passed here, for operations and for the generalization lists, but not for the class,
    /// interface, package, constraint or diagram lists.
    /// </summary>
    private void AddAttributeProperties()
    {
      string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.qname", 
          "$property.classVisibility", 
          "$property.common.multiplicity", 
          "$property.common.aggregation_kind", 
          "$property.common.attribute_stereotype", 
          "$property.common.custom_property", 
          "$property.common.constraints", 
          "$property.design.class.static", 
          "$property.design.class.unique", 
          "$property.design.class.ordered", 
          "$property.design.class.derived", 
          "$property.design.class.union", 
          "$property.design.class.attribute_redefines", 
          "$property.design.class.readonly", 
          "$property.design.class.subsets", 
          "$property.design.class.typeName", 
          "$property.design.class.initial", 
          "$property.common.description"
      };
      this.AddPropertyInfo(propNames, "rc:design:Attribute", "design");
    }

    /// <summary>
    /// Operations and constructors share one list. Because it includes sealed, SealedProperty hides
    /// that flag when the operation's parent is an interface or when its $abstract value is "True".
    /// Because it includes returnType, the browse entry comes through TypeProperty.
    /// </summary>
    private void AddOperationProperties()
    {
      string[] propNames = new String[] {      
          "$property.common.name", 
          "$property.common.qname", 
          "$property.classVisibility", 
          "$property.common.custom_property", 
          "$property.common.constraints", 
          "$property.common.ownedrule", 
          "$property.design.class.returnType", 
          "$property.design.class.parameters", 
          "$property.design.class.static", 
          "$property.design.class.sealed", 
          "$property.design.class.abstract", 
          "$property.design.class.operationStereotype", 
          "$property.design.class.throws", 
          "$property.design.class.operation_redefines", 
          "$property.design.class.ordered", 
          "$property.design.class.unique", 
          "$property.design.class.query", 
          "$property.common.multiplicity", 
          "$property.input", 
          "$property.output", 
          "$property.precondition", 
          "$property.postcondition", 
          "$property.semantics", 
          "$property.time", 
          "$property.common.description"
      };
      this.AddPropertyInfo(propNames, "rc:design:Operation", "design");
      this.AddPropertyInfo(propNames, "rc:design:Constructor", "design");
    }

    /// <summary>
    /// Constraints add only the body-text id to name, colours, custom properties and description.
    /// </summary>
    private void AddConstraintProperties()
    {
      string[] propNames = new string[] {
          "$property.common.name", 
          "$property.design.class.ConstraintsText", 
          "$property.common.backgroundcolor", 
          "$property.common.foregroundcolor", 
          "$property.common.custom_property", 
          "$property.common.description"
      };
      this.AddPropertyInfo(propNames, "Constraint");
    }

    /// <summary>
    /// The same three link ids go to both generalization links and implementation links.
    /// </summary>
    private void AddDesignGeneralizationLinkProperties()
    {
			string[] propNames = new string[] {
          "$property.design.class.label", 
          "$property.design.class.client_role", 
          "$property.design.class.supplier_role"
      };
			this.AddPropertyInfo(propNames, "rc:design:GeneralizationLink", "design");
			this.AddPropertyInfo(propNames, "rc:design:ImplementationLink", "design");
    }
        
	/// <summary>
	/// Class diagrams and package diagrams share one list. These two diagram names are the ones
	/// ResourcesExtensionProvider registers icons and names for.
	/// </summary>
	private void AddClassDiagramProperties() {
      string[] propNames = {      
          "$property.common.alias",
          "$property.common.name",
          "$property.common.diagram_stereotype",
          "$property.common.custom_property",
          "$property.common.description"
      };
      
	
      this.AddPropertyInfo(propNames, "rc:Design Class Diagram");
      this.AddPropertyInfo(propNames, "rc:Design Package Diagram");

			
    }
  }
}
