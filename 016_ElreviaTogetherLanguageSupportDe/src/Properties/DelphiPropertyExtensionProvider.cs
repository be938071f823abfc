/*
 * Sets up the Delphi property inspector on top of the base PropertyExtensionProvider, passing the
 * group string to the base constructor. The constructor first adds three editors and a set of
 * property factories. Then, for each kind of model element, it registers an array of property keys
 * under an element key with the group string delphi. Several arrays are registered for more than
 * one element key, so one edit changes all of them. The first string given to each keyed factory
 * reappears as an entry in these arrays; for example, $editor.class.delphi.type appears in the
 * Attribute, Property and Typedef lists. Each array is a fresh local built inside its own helper.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.DiagramClass;
using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.LanguageSupport.Delphi.Properties.Editors;
using Elrevia.Together.LanguageSupport.Delphi.Properties.Factories;
using Elrevia.Together.LanguageSupport.Delphi.Properties.PropertyFactories;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties
{
	/// <summary>
	/// PropertyExtensionProvider for Delphi language support.
	/// </summary>
	internal class DelphiPropertyExtensionProvider : PropertyExtensionProvider
	{
		/// <summary>Consructor.</summary>
		/// <param name="group">the key for group</param>
		public DelphiPropertyExtensionProvider(String group) : base(group)
		{
			// Editors and factories are registered first, before any array of property keys that
			// names them.
			AddEditors();
			AddPropertyFactories();
			AddClassProperties();
			AddClassOfProperties();
			AddStructProperties();
			AddEnumProperties();
			AddDelegateProperties();
			AddInterfaceProperties();
			AddAttributeProperties();
			AddOperationProperties();
			AddConstructorProperties();
			AddDestructorProperties();
			AddOperatorProperties();
			AddPropertyProperties();
			AddEnumValueProperties();
			AddProjectProperties();
			AddNamespaceProperties();
			AddGeneralizationLinkProperties();
			AddDependencyLinkProperties();
			AddAssociationLinkProperties();
			AddAssociationClassConnectorAspectProperties();
			AddAccessorProperties();
			AddUnitClassProperties();
			AddTypedefProperties();
		}

		/// <summary>
		/// Helper method for registering edtors.
		/// </summary>
		private void AddEditors()
		{
			// Each of the three editors is added as a fresh instance, so this provider holds its
			// own editor objects.
			AddPropertyEditor(new DelphiTypeEditor());
			AddPropertyEditor(new DelphiVisibilityEditor());
			AddPropertyEditor(new DelphiPropertyAccessEditor());
		}

		/// <summary>
		/// Helper method for registering property factories.
		/// </summary>
		private void AddPropertyFactories()
		{
			// Two resource providers are built: one from the assembly that contains DiagramModule,
			// and one obtained through CallerResourceProvider. Each factory that takes a provider
			// receives one of the two.
			IResProvider classResource   = ResourcesAccess.ResManager.AssemblyResourceProvider( typeof( DiagramModule ).Assembly );
			IResProvider callerResource = ResourcesAccess.ResManager.CallerResourceProvider();

			// Like the other seven-argument factories here, this one takes, in order: a key, a $-
			// or @-prefixed property name, an editor key, a category key, two resource keys and a
			// resource provider. Here $shortType is paired with the delphi type editor key.
			AddPropertyFactory(
				new ClassTypePropertyFactory(
					"$editor.class.delphi.type",
					"$shortType",
					"$editor.class.delphi.type",
					"$property.category.general",
					"Property.Attribute.Type.DisplayName",
					"Property.Attribute.Type.Description",
					classResource) );

			// The delegate-type factory receives only its two resource keys and the DiagramModule
			// resources.
			AddPropertyFactory(
				new DelphiDelegateTypePropertyFactory(
					"Property.Operation.Returns.DisplayName",
					"Property.Operation.Returns.Description",
					classResource)
				);

			// @Static is paired with the boolean editor key. Its key $editor.class.delphi.class
			// reappears in the Attribute, Operation, Accessor, Operator, Constructor and Property
			// lists, but not in Destructor.
			AddPropertyFactory(
				new DelphiClassStaticPropertyFactory(
					"$editor.class.delphi.class",
					"@Static",
					"$editor.boolean",
					"$property.category.general",
					"Property.Class.ClassStatic.DisplayName",
					"Property.Class.ClassStatic.Description",
					callerResource));
			
			// @New is keyed $editor.class.delphi.reintoduce and uses the boolean editor. The
			// class-like, Operation, Accessor, Constructor and Destructor lists repeat this exact
			// spelling.
			AddPropertyFactory(
				new NewPropertyFactory(
					"$editor.class.delphi.reintoduce",
					"@New",
					"$editor.boolean",
					"$property.category.general",
					"Property.Attribute.Reintroduce.DisplayName",
					"Property.Attribute.Reintroduce.Description",
					callerResource));

			// $Sealed is registered under $editor.class.delphi.final, which the Operation,
			// Accessor, Constructor and Destructor lists use.
			AddPropertyFactory(
				new InterfaceAndStructHiddenPropertyFactory(
					"$editor.class.delphi.final",
					"$Sealed",
					"$editor.boolean",
					"$property.category.general",
					"Property.Operation.Final.DisplayName",
					"Property.Operation.Final.Description",
					callerResource));


			// Params2PropertyFactory is given only the DiagramModule resources and no key strings.
			AddPropertyFactory(new Params2PropertyFactory(classResource));

			// The initial-value factory is the only one here that passes null for its editor key,
			// and its key appears only in the Attribute list.
			AddPropertyFactory(
				new DelphiInitialPropertyFactory(
					"$editor.class.delphi.initial",
					"$InitialValue",
					null,
					"$property.category.general",
					"Property.Attribute.Initial.DisplayName",
					"Property.Attribute.Initial.Description",
					classResource));

			// $PropertyAccess uses the delphi property access editor key, and its key is listed
			// only for rc:Property.
			AddPropertyFactory(
				new PropertyFactory(
					"$editor.property.delphi.access",
					"$PropertyAccess",
					"$editor.property.access.delphi",
					"$property.category.general",
					"Property.Property.Access.DisplayName",
					"Property.Property.Access.Description",
					callerResource));

			// The two visibility factories share one editor key. The second, built with true, is
			// the .ro key used by the Class, ClassOf, Struct, Enum, Delegate, Interface and
			// connector-aspect lists, while member lists use the plain key.
			AddPropertyFactory(
				new VisibilityPropertyFactory(
					"$property.visibility.delphi.net",
					"$editor.visibility.delphi.net"));

			AddPropertyFactory(
				new VisibilityPropertyFactory(
					"$property.visibility.delphi.net.ro",
					"$editor.visibility.delphi.net",
					true));
		}

		/// <summary>
		/// Helper method for registering properties for Class.
		/// </summary>
		private void AddClassProperties()
		{
			// This one array is registered for four element keys, so a change here applies to
			// Class, ClassHelper, AssociationClass and AssociationClassLinkAspect together.
			String[] props = new String[] { 
				"$property.abstract", 
				"$property.common.alias", 
				"$property.attributes",
				"$property.class_extends",
				"$property.class_implements", 
				"$property.class_stereotype", 
				"$property.file", 
				"$property.common.namespace", 
				"$editor.class.delphi.reintoduce",
				"$property.persistent",
				"$property.sealed",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};

			AddPropertyInfo(props, "rc:Class", "delphi");
			AddPropertyInfo(props, "rc:ClassHelper", "delphi");
			AddPropertyInfo(props, "rc:AssociationClass", "delphi");
			AddPropertyInfo(props, "rc:AssociationClassLinkAspect", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for CLassOf.
		/// </summary>
		private void AddClassOfProperties ()
		{
			// ClassOf carries the Class keys except $property.abstract and $property.sealed.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.class_extends",
				"$property.class_implements", 
				"$property.class_stereotype", 
				"$property.file", 
				"$property.common.namespace", 
				"$editor.class.delphi.reintoduce",
				"$property.persistent",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};

			AddPropertyInfo(props, "rc:ClassOf", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Struct.
		/// </summary>
		private void AddStructProperties()
		{
			// Struct drops the extends, implements, persistent, abstract and sealed keys of Class
			// but keeps the stereotype, reintroduce and generic parameter keys.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.file", 
				"$property.common.namespace", 
				"$property.class_stereotype", 
				"$editor.class.delphi.reintoduce",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};

			AddPropertyInfo(props, "rc:Struct", "delphi");
		}

		private void AddEnumProperties()
		{
			// Enum uses the simple class stereotype key and has no generic parameters key.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.file", 
				"$property.common.namespace", 
				"$editor.class.delphi.reintoduce",
				"$property.class_stereotype_simple",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints"};

			AddPropertyInfo(props, "rc:Enum", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Delegate.
		/// </summary>
		private void AddDelegateProperties()
		{
			// Delegate is the only type-like list with the params2 and return-type keys, alongside
			// the simple stereotype key.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.file", 
				"$property.common.namespace", 
				"$editor.operation.delphi.params2", 
				"$editor.class.delphi.return_type", 
				"$property.class_stereotype_simple",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};

			AddPropertyInfo(props, "rc:Delegate", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Interfaces.
		/// </summary>
		private void AddInterfaceProperties()
		{
			// Interface replaces the class extends and implements keys with
			// $property.interface_extends and is the only list with $property.asCircle.
			String[] props = new String[] { 
				"$property.common.alias",
				"$property.attributes",
				"$property.class_stereotype",
				"$property.file",
				"$property.interface_extends",
				"$editor.class.delphi.reintoduce",
				"$property.common.namespace", 
				"$property.persistent",
				"$property.visibility.delphi.net.ro", 
				"$property.asCircle", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",

				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};

			AddPropertyInfo(props, "rc:Interface", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Typedef.
		/// </summary>
		private void AddTypedefProperties()
		{
			// Typedef has no attributes, constraints or visibility key, and it takes the same
			// delphi type key that Attribute and Property use.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.file", 
				"$property.common.namespace", 
				"$property.class_stereotype_simple",
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property", 
				"$editor.class.delphi.type"};
			AddPropertyInfo(props, "rc:Typedef", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Attribute.
		/// </summary>
		private void AddAttributeProperties()
		{
			// Attribute is the only list with $property.const_ro and $editor.class.delphi.initial.
			// It uses the plain visibility key rather than the .ro one.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.associates",
				"$property.attribute_stereotype",
				"$property.const_ro",
				"$editor.class.delphi.initial",
				"$editor.class.delphi.class",
				"$editor.class.delphi.type",
				"$property.visibility.delphi.net",
				"$property.common.name",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints"};
			AddPropertyInfo(props, "rc:Attribute", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Operation.
		/// </summary>
		private void AddOperationProperties()
		{
			// Operation combines the shared keys with the delphi reintroduce, params2,
			// return-type, final and $editor.class.delphi.class keys.
			String[] props = new String[] { 
				"$property.abstract", 
				"$property.common.alias", 
				"$property.attributes",
				"$property.associates",
				"$property.input",
				"$editor.class.delphi.reintoduce",
				"$property.operation_stereotype",
				"$property.output",
				"$property.override",
				"$editor.operation.delphi.params2",
				"$property.postcondition",
				"$property.precondition", 
				"$editor.class.delphi.return_type",
				"$editor.class.delphi.final",
				"$property.semantics",
				"$editor.class.delphi.class",
				"$property.time",
				"$property.virtual",
				"$property.visibility.delphi.net",
				"$property.common.name",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};
			AddPropertyInfo(props, "rc:Operation", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Accessor.
		/// </summary>
		private void AddAccessorProperties()
		{
			// Accessor lists the same set of keys as Operation.
			String[] props = new String[] { 
				"$property.abstract", 
				"$property.common.alias", 
				"$property.attributes",
				"$property.associates",
				"$property.input",
				"$editor.class.delphi.reintoduce",
				"$property.operation_stereotype",
				"$property.output",
				"$property.override",
				"$editor.operation.delphi.params2",
				"$property.postcondition",
				"$property.precondition", 
				"$editor.class.delphi.return_type",
				"$editor.class.delphi.final",
				"$property.semantics",
				"$editor.class.delphi.class",
				"$editor.class.delphi.reintoduce",
				"$property.time",
				"$property.virtual",
				"$property.visibility.delphi.net",
				"$property.common.name",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};
			AddPropertyInfo(props, "rc:Accessor",	"delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Operator.
		/// </summary>
		private void AddOperatorProperties()
		{
			// Operator shows its name through $property.common.name_ro and uses the common
			// stereotype key instead of the operation stereotype key.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.associates",
				"$property.attributes",
				"$editor.class.delphi.class",
				"$property.visibility.delphi.net",
				"$property.common.stereotype",
				"$editor.operation.delphi.params2",
				"$editor.class.delphi.return_type",
				"$property.common.name_ro",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$property.class.generic_parameters"};
			AddPropertyInfo(props, "rc:Operator", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Constructor.
		/// </summary>
		private void AddConstructorProperties()
		{
			// Constructor also takes $property.common.name_ro and has no return-type key.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.associates",
				"$property.abstract",
				"$property.attributes",
				"$property.input",
				"$property.common.stereotype",
				"$property.output",
				"$editor.operation.delphi.params2",
				"$property.postcondition",
				"$property.precondition", 
				"$property.semantics",
				"$property.visibility.delphi.net",
				"$property.common.author",
				"$property.common.since",
				"$property.common.name_ro",
				"$property.virtual",
				"$property.override",
				"$editor.class.delphi.reintoduce",
				"$editor.class.delphi.class",
				"$editor.class.delphi.final",
				"$property.common.custom_property", 
				"$property.common.constraints"};
			AddPropertyInfo(props, "rc:Constructor", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Destructor.
		/// </summary>
		private void AddDestructorProperties()
		{
			// Destructor keeps the editable $property.common.name key and has none of the params2,
			// visibility, $editor.class.delphi.class or return-type keys.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.associates",
				"$property.abstract",
				"$property.virtual",
				"$property.attributes",
				"$property.input",
				"$property.common.stereotype",
				"$property.output",
				"$property.postcondition",
				"$property.precondition", 
				"$property.semantics",
				"$property.common.author",
				"$property.common.since",
				"$property.common.name",
				"$property.override",
				"$editor.class.delphi.reintoduce",
				"$editor.class.delphi.final",
				"$property.common.custom_property", 
				"$property.common.constraints"};
			AddPropertyInfo(props, "rc:Destructor", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for Property.
		/// </summary>
		private void AddPropertyProperties()
		{
			// Property carries the params2, type, $editor.class.delphi.class and access keys; the
			// access key appears in no other list.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.associates",
				"$property.attributes",
				"$property.output",
				"$property.postcondition",
				"$property.precondition", 
				"$editor.operation.delphi.params2",
				"$property.common.stereotype",
				"$property.semantics",
				"$editor.class.delphi.class",
				"$editor.class.delphi.type",
				"$property.visibility.delphi.net",
				"$property.common.name",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints",
				"$editor.property.delphi.access"};
			AddPropertyInfo(props, "rc:Property", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for EnumValue.
		/// </summary>
		private void AddEnumValueProperties()
		{
			// EnumValue adds only $property.initial_enum_value to the common alias, stereotype,
			// name and documentation keys.
			String[] props = new String[] { 
				"$property.common.alias", 
				"$property.attributes",
				"$property.common.stereotype",
				"$property.initial_enum_value",
				"$property.common.name",
				"$property.common.author",
				"$property.common.since",
				"$property.common.custom_property", 
				"$property.common.constraints"};
			AddPropertyInfo(props, "rc:EnumValue", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for project.
		/// </summary>
		private void AddProjectProperties()
		{
			// Project is registered under the plain key Project, without the rc: prefix used by
			// every other element key here.
			String[] props = new String[] { 
				"$property.path",
				"$property.common.name_ro",
				"$property.common.custom_property"};
			AddPropertyInfo(props, "Project", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for namespace.
		/// </summary>
		private void AddNamespaceProperties()
		{
			// Namespace alone carries $property.common.namespace_folder and the diagram stereotype
			// key, along with the colour keys.
			String[] props = new String[] { 
				"$property.common.alias",
				"$property.common.namespace", 
				"$property.common.diagram_stereotype",
				"$property.common.name",
				"$property.common.namespace_folder",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.custom_property"};
			AddPropertyInfo(props, "rc:Namespace", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for generalization link.
		/// </summary>
		private void AddGeneralizationLinkProperties()
		{
			String[] props = new String[] { 
				"$property.common.name_ro",
				"$property.common.client",
				"$property.common.supplier",
				"$property.class.generic_parameters"};
			// One array serves both generalization and implementation links.
			AddPropertyInfo(props, "rc:sc:GeneralizationLink", "delphi");
			AddPropertyInfo(props, "rc:sc:ImplementationLink", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for dependency link.
		/// </summary>
		private void AddDependencyLinkProperties()
		{
			String[] props = new String[] { 
				"$property.common.name_ro",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.supplier_role",
				"$property.common.client_role",
				"$property.common.label",
				"$property.common.link_stereotype",
				"$property.common.custom_property"};
			// The same dependency keys are registered for both the rc:design and rc:sc dependency
			// links.
			AddPropertyInfo(props, "rc:design:DependencyLink", "delphi");
			AddPropertyInfo(props, "rc:sc:DependencyLink", "delphi");
		}

		/// <summary>
		/// Helper method for registering properties for association link.
		/// </summary>
		private void AddAssociationLinkProperties()
		{
			// Association links carry every dependency key plus the cardinality, qualifier, link
			// type, directed, associated class and generic parameter keys.
			String[] props = new String[] { 
				"$property.common.name_ro",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.label",
				"$property.common.client_cardinality",
				"$property.class.client_qualifier",
				"$property.common.client_role",
				"$property.common.supplier_cardinality",
				"$property.class.supplier_qualifier",
				"$property.common.supplier_role",
				"$property.common.link_type",
				"$property.common.directed",
				"$property.common.associated_class",
				"$property.common.link_stereotype",
				"$property.common.custom_property",
				"$property.class.generic_parameters"};
			AddPropertyInfo(props, "rc:sc:AssociationLink", "delphi");
		}

		private void AddAssociationClassConnectorAspectProperties()
		{
			// The connector aspect uses the Class keys without attributes, the gradient keys or
			// generic parameters.
			String[] props = new String[] { 
				"$property.abstract", 
				"$property.common.alias", 
				"$property.class_extends",
				"$property.class_implements", 
				"$property.class_stereotype", 
				"$property.file", 
				"$property.common.namespace", 
				"$editor.class.delphi.reintoduce",
				"$property.persistent",
				"$property.sealed",
				"$property.visibility.delphi.net.ro", 
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.author",
				"$property.common.since",
				"$property.common.version",
				"$property.common.custom_property",
				"$property.common.constraints"};

			AddPropertyInfo(props, "rc:sc:AssociationClassConnectorAspect", "delphi");
		}

		private void AddUnitClassProperties()
		{
			// Registered under rc:Module, this list holds only the file, namespace,
			// $property.common.name_ro and colour keys.
			String[] props = new String[] { 
				"$property.file", 
				"$property.common.namespace", 
				"$property.common.name_ro",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area"
			};

			AddPropertyInfo(props, "rc:Module", "delphi");
		}
	}
}
