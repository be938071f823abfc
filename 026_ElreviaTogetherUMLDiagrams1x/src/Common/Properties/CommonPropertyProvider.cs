/*
 * Builds the inspector property sets for common UML diagram elements: notes, image nodes, image
 * points and several kinds of links. The constructor passes the group name to the
 * PropertyExtensionProvider base and then runs three stages in a fixed sequence. First it
 * registers editor instances, then property factories keyed by string ids, and finally lists of
 * those ids attached to element type names through AddPropertyInfo. The lists refer to properties
 * only by id strings, most of which appear as the first argument of a factory in
 * AddPropertyFactories. Display-name and description keys are handed to the factories together
 * with one shared caller resource provider.
 */
using System;
using System.Drawing;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager;

using Elrevia.Together.InternalAPI.Inspector;

using Elrevia.Together.Diagram.Basics.Properties;

using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	/// <summary>
	/// Common Properties provider.
	/// </summary>
	public class CommonPropertyProvider : PropertyExtensionProvider
  {
		/// <summary>
		/// The group is passed unchanged to the base provider. Editors and factories are registered
		/// before any AddPropertyInfo call, so each id list below is added after the factories
		/// whose ids it names have been created.
		/// </summary>
		public CommonPropertyProvider(string group) : base(group)
		{
			// Some factories later name an editor by an id string, and two of them name an editor
			// by Type instead.
			AddEditors();
			// The Add...Properties calls that follow use the ids given here, such as
			// "$property.common.name", and never refer to the factory objects themselves.
			AddPropertyFactories();

			// The generic link kinds get the base set of name, client, supplier and custom
			// property.
			AddLinkProperties();
			AddGeneralizationLinkProperties();
			AddAssociationLinkProperties();
			AddDependencyLinkProperties();
			// Notes, image nodes and image points each get their own list. Those node lists are
			// registered without the "design" argument, while Note Link and Image Link pass it.
			AddNoteProperties();
			AddNoteLinkProperties();
			AddImageNodeProperties();
			AddImageLinkProperties();
			AddImagePointProperties();
		}

		/// <summary>
		/// Registers one instance of each editor class through AddPropertyEditor.
		/// NamespaceFolderEditor also reappears as a Type argument to the namespace_folder factory
		/// at the end of AddPropertyFactories.
		/// </summary>
		private void AddEditors()
		{
			AddPropertyEditor(new GradientModeEditor());
			AddPropertyEditor(new GradientAreaEditor());
			AddPropertyEditor(new DiagramStereotypeEditor());
			AddPropertyEditor(new LinkTypeEditor());
			AddPropertyEditor(new LinkStereotypeEditor());
			AddPropertyEditor(new ObjectStereotypeEditor());
			AddPropertyEditor(new ObjectPersistenceEditor());
			AddPropertyEditor(new StereotypeEditor());
			AddPropertyEditor(new VisibilityEditor());
			AddPropertyEditor(new CardinalityEditor());
			AddPropertyEditor(new MultiplicityEditor());
			AddPropertyEditor(new ParameterDirectionEditor());
			AddPropertyEditor(new AggregationKindEditor());
			AddPropertyEditor(new ClientNavigableEditor());
			AddPropertyEditor(new SupplierNavigableEditor());
			AddPropertyEditor(new NamespaceFolderEditor());
			AddPropertyEditor(new FileChooserEditor());
			AddPropertyEditor(new ImageFileChooserEditor());
			AddPropertyEditor(new FolderChooserEditor());
			AddPropertyEditor(new FolderChooserEditor());
			AddPropertyEditor(new DescriptionPropertyEditor());
		}

		/// <summary>
		/// Most constructors take, in order, the property id, the key of the stored value, an
		/// optional editor id, a category id, and the display-name and description resource keys,
		/// ending with the resource provider. The shorter PropertyFactory and
		/// MultiValuePropertyFactory forms drop the editor id. The longer PropertyFactory form
		/// inserts PropertyAttributes right after the editor id.
		/// </summary>
		private void AddPropertyFactories()
		{
			// Fetched once, so every factory below that takes resource keys gets the same
			// provider. CustomPropertyFactory and ConstraintPropertyFactory are built without
			// arguments and do not receive it.
			IResProvider caller = ResourcesAccess.ResManager.CallerResourceProvider();

			// The three condition factories differ only in id, resource keys and the final string:
			// "precondition", "postcondition", or null for the owned rule.
			AddPropertyFactory(new ConditionConstraintPropertyFactory("$property.common.precondition", "Property.Common.Precondition.DisplayName", "Property.Common.Precondition.Description", caller, "precondition"));
			AddPropertyFactory(new ConditionConstraintPropertyFactory("$property.common.postcondition", "Property.Common.Postcondition.DisplayName", "Property.Common.Postcondition.Description", caller, "postcondition"));
			AddPropertyFactory(new ConditionConstraintPropertyFactory("$property.common.ownedrule", "Property.Common.OwnedRule.DisplayName", "Property.Common.OwnedRule.Description", caller, null));
			// This factory and the read-only one on the next line both read "$name" and differ
			// only in id and PropertyAttributes.ReadOnly. AddGeneralizationLinkProperties picks
			// the read-only id; every other list picks this writable one.
			AddPropertyFactory(new PropertyFactory("$property.common.name", "$name", "$property.category.general","Property.Common.Name.DisplayName", "Property.Common.Name.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.name_ro", "$name", null, PropertyAttributes.ReadOnly, "$property.category.general","Property.Common.Name.DisplayName", "Property.Common.Name.Description", caller));
			// Neither of these two factories is given an id here. The lists below also use
			// "$property.common.custom_property", which no factory in this method receives as an
			// explicit argument.
			AddPropertyFactory(new CustomPropertyFactory());
			AddPropertyFactory(new ConstraintPropertyFactory());
			// All five color factories use the "$editor.color" editor in the design category. The
			// link-color factory below reads the same "foreground_color" key as this one under its
			// own display name, and only AddImageLinkProperties lists the link-color id.
			AddPropertyFactory(new ColorPropertyFactory("$property.common.foregroundcolor",
				"foreground_color", "$editor.color", "$property.category.design",
				 "Property.Common.ForegroundColor.DisplayName",
				 "Property.Common.ForegroundColor.Description", caller));
			AddPropertyFactory(new ColorPropertyFactory("$property.common.backgroundcolor",
				"background_color", "$editor.color", "$property.category.design",
				 "Property.Common.BackgroundColor.DisplayName",
				 "Property.Common.BackgroundColor.Description", caller));
			AddPropertyFactory(new ColorPropertyFactory("$property.common.linkcolor",
				"foreground_color", "$editor.color", "$property.category.design",
				 "Property.Common.LinkColor.DisplayName",
				 "Property.Common.LinkColor.Description", caller));
			// The two gradient colors read the "grd_" keys, the same prefix used by the gradient
			// switch, mode and area that follow.
			AddPropertyFactory(new ColorPropertyFactory("$property.common.gradient_colorone",
				"grd_color_one", "$editor.color", "$property.category.design",
				 "Property.Common.GradientColorOne.DisplayName",
				 "Property.Common.GradientColorOne.Description", caller));
			AddPropertyFactory(new ColorPropertyFactory("$property.common.gradient_colortwo",
				"grd_color_two", "$editor.color", "$property.category.design",
				 "Property.Common.GradientColorTwo.DisplayName",
				 "Property.Common.GradientColorTwo.Description", caller));
			// The gradient switch, mode and area go through TopDesignElementPropertyFactory rather
			// than ColorPropertyFactory, though they share the design category. The switch uses
			// the boolean editor, while mode and area name their own editor ids.
			AddPropertyFactory(new TopDesignElementPropertyFactory("$property.common.gradient_on",
				"grd_on", "$editor.boolean", "$property.category.design",
				 "Property.Common.GradientOn.DisplayName",
				 "Property.Common.GradientOn.Description", caller));
			AddPropertyFactory(new TopDesignElementPropertyFactory("$property.common.gradient_mode",
				"grd_mode", "$property.editor.common.gradient_mode_editor", "$property.category.design",
				 "Property.Common.GradientMode.DisplayName",
				 "Property.Common.GradientMode.Description", caller));
			AddPropertyFactory(new TopDesignElementPropertyFactory("$property.common.gradient_area",
				"grd_area", "$property.editor.common.gradient_area_editor", "$property.category.design",
				 "Property.Common.GradientArea.DisplayName",
				 "Property.Common.GradientArea.Description", caller));
			// Author is multi-valued, while version and since are single-valued. All three sit in
			// the comments category and have no editor id.
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.author",
				"@author", null, "$property.category.comments",
				 "Property.Common.Author.DisplayName", "Property.Common.Author.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.version",
				"@Version", null, "$property.category.comments",
				"Property.Common.Version.DisplayName", "Property.Common.Version.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.since",
				"@Since", null, "$property.category.comments",
				"Property.Common.Since.DisplayName", "Property.Common.Since.Description", caller));
			// Text and background image read "$note_"-prefixed keys. Together with text_only they
			// are listed for notes, and the image node list reuses only the background image.
			AddPropertyFactory(new PropertyFactory("$property.common.text",
				"$note_text", "$editor.textarea", "$property.category.general",
				"Property.Common.Text.DisplayName", "Property.Common.Text.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.backimage",
				"$note_back_image", "$property.common.image_file_chooser", "$property.category.general",
				"Property.Common.BackgroundImage.DisplayName", "Property.Common.BackgroundImage.Description", caller));
			// Backward, diameter and proportional go through DesignPropertyFactory. Backward and
			// proportional use the boolean editor and diameter has none. Backward is listed for
			// notes and image nodes, diameter for image points, and proportional for image nodes.
			AddPropertyFactory(new DesignPropertyFactory("$property.common.backward",
				"backward", "$editor.boolean", "$property.category.design",
				"Property.Common.Backward.DisplayName", "Property.Common.Backward.Description", caller));
			AddPropertyFactory(new DesignPropertyFactory("$property.common.diameter",
				"diameter", null, "$property.category.design",
				"Property.Common.Diameter.DisplayName", "Property.Common.Diameter.Description", caller));
			AddPropertyFactory(new DesignPropertyFactory("$property.common.proportional",
				"proportional", "$editor.boolean", "$property.category.design",
				"Property.Common.Proportional.DisplayName", "Property.Common.Proportional.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.textonly",
				"text_only", "$editor.boolean", "$property.category.general",
				"Property.Common.TextOnly.DisplayName", "Property.Common.TextOnly.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.alias",
				"Alias", "$property.category.general",
				"Property.Common.Alias.DisplayName", "Property.Common.Alias.Description", caller));
			// This factory and the package factory both read "$Namespace" as read-only values.
			// They differ only in id and resource keys.
			AddPropertyFactory(new PropertyFactory("$property.common.namespace",
				"$Namespace", null, PropertyAttributes.ReadOnly, "$property.category.general",
				"Property.Common.Namespace.DisplayName", "Property.Common.Namespace.Description", caller));
			// Four factories read "@stereotype": this diagram stereotype, the plain stereotype,
			// the link stereotype and the attribute stereotype. They differ in factory class and
			// editor id, and the dependency and association lists pick the link-stereotype id.
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.diagram_stereotype",
				"@stereotype", "$editor.diagram_stereotype", "$property.category.general",
				"Property.Common.DiagramStereotype.DisplayName", "Property.Common.DiagramStereotype.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.package",
				"$Namespace", null, PropertyAttributes.ReadOnly, "$property.category.general",
				"Property.Common.Package.DisplayName", "Property.Common.Package.Description", caller));
			// Client and supplier are read-only, sit in the general category and use Property.Link
			// resource keys. Every link list in this file includes both ids.
			AddPropertyFactory(new PropertyFactory("$property.common.client",
				"$Client", null, PropertyAttributes.ReadOnly, "$property.category.general",
				"Property.Link.Client.DisplayName", "Property.Link.Client.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier",
				"$Supplier", null, PropertyAttributes.ReadOnly, "$property.category.general",
				"Property.Link.Supplier.DisplayName", "Property.Link.Supplier.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.label",
				"@label", "$property.category.general",
				"Property.Link.Label.DisplayName", "Property.Link.Label.Description", caller));
			// Client-side entries use "$property.category.client" and supplier-side ones
			// "$property.category.supplier". Each client factory from here on has a supplier
			// counterpart that reads the matching supplier key with the same factory class and
			// editor id.
			AddPropertyFactory(new PropertyFactory("$property.common.client_cardinality",
				"@clientCardinality", "$property.editor.common.multiplicity", "$property.category.client",
				"Property.Link.CCardinality.DisplayName", "Property.Link.CCardinality.Description", caller));
			// Qualifiers on both sides are multi-valued and use the short
			// MultiValuePropertyFactory form without an editor id.
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.client_qualifier",
				"@$clientQualifier", "$property.category.client",
				"Property.Link.CQualifier.DisplayName", "Property.Link.CQualifier.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.client_role",
				"@clientRole", "$property.category.client",
				"Property.Link.CRole.DisplayName", "Property.Link.CRole.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_cardinality",
				"@supplierCardinality", "$property.editor.common.multiplicity", "$property.category.supplier",
				"Property.Link.SCardinality.DisplayName", "Property.Link.SCardinality.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.supplier_qualifier",
				"@$supplierQualifier", "$property.category.supplier",
				"Property.Link.SQualifier.DisplayName", "Property.Link.SQualifier.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_role",
				"@supplierRole", "$property.category.supplier",
				"Property.Link.SRole.DisplayName", "Property.Link.SRole.Description", caller));
			// Associated class, link type and directed appear only in the association list. They
			// use the class chooser, link-type and boolean editors respectively.
			AddPropertyFactory(new PropertyFactory("$property.common.associated_class",
				"@associationAsClass", "$editor.class.chooser", "$property.category.general",
				"Property.Link.Associated.DisplayName", "Property.Link.Associated.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.link_type",
				"@link", "$editor.link_type", "$property.category.general",
				"Property.Link.Type.DisplayName", "Property.Link.Type.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.directed",
				"@directed", "$editor.boolean", "$property.category.general",
				"Property.Link.Directed.DisplayName", "Property.Link.Directed.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.stereotype",
				"@stereotype", "$property.category.general",
				 "Property.Common.Stereotype.DisplayName", "Property.Common.Stereotype.Description", caller));
			// Explanation uses the same textarea editor as the note text but reads "$explanation".
			AddPropertyFactory(new PropertyFactory("$property.common.explanation",
				"$explanation", "$editor.textarea", "$property.category.general",
				 "Property.Common.Explanation.DisplayName", "Property.Common.Explanation.Description", caller));
			AddPropertyFactory(new LinkStereotypePropertyFactory("$property.common.link_stereotype",
					"@stereotype", "$editor.link_stereotype", "$property.category.general",
				 "Property.Link.Stereotype.DisplayName", "Property.Link.Stereotype.Description", caller));
			// Send time, receive time and constraint have no editor id and take Property.Link
			// resource keys.
			AddPropertyFactory(new PropertyFactory("$property.common.send_time",
				"$send_time", "$property.category.general",
				 "Property.Link.SendTime.DisplayName", "Property.Link.SendTime.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.receive_time",
				"$receive_time", "$property.category.general",
				 "Property.Link.ReceiveTime.DisplayName", "Property.Link.ReceiveTime.Description", caller));
            AddPropertyFactory(new PropertyFactory("$property.common.constraint",
				"$constraint", "$property.category.general",
				 "Property.Link.Constraint.DisplayName", "Property.Link.Constraint.Description", caller));
			// Visibility, multiplicity and cardinality name editor ids under
			// "$property.editor.common"; role and qualifier after them have none.
			AddPropertyFactory(new PropertyFactory("$property.common.visibility",
				"@visibility", "$property.editor.common.visibility", "$property.category.general",
				"Property.Visibility.DisplayName", "Property.Visibility.Description", caller));
			// The qualified name is read-only, like client, supplier and namespace.
			AddPropertyFactory(new PropertyFactory("$property.common.qname",
				"$qualified_name", null, PropertyAttributes.ReadOnly, "$property.category.general",
				"Property.QName.DisplayName", "Property.QName.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.multiplicity",
				"@multiplicity", "$property.editor.common.multiplicity", "$property.category.general",
				 "Property.Multiplicity.DisplayName", "Property.Multiplicity.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.cardinality",
				"@cardinality", "$property.editor.common.cardinality", "$property.category.general",
				 "Property.Cardinality.DisplayName", "Property.Cardinality.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.role",
				"@role", "$property.category.general",
				"Property.Role.DisplayName", "Property.Role.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.qualifier",
				"@qualifier", "$property.category.general",
				 "Property.Qualifier.DisplayName", "Property.Qualifier.Description", caller));
			// Both type entries pass ClassifierEditor as a Type and share display and description
			// keys. They differ in the stored key, "$elementType" versus "$shortType".
			AddPropertyFactory(new CustomEditorPropertyFactory("$property.common.type", "$elementType",
				 "Property.Type.DisplayName", "Property.Type.Description", caller, typeof(ClassifierEditor)));
			AddPropertyFactory(new CustomEditorPropertyFactory("$property.common.type2", "$shortType",
				 "Property.Type.DisplayName", "Property.Type.Description", caller, typeof(ClassifierEditor)));

			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.attribute_stereotype", "@stereotype",
				"$property.common.stereotype_editor", "$property.category.general",
				"Property.Stereotype.DisplayName", "Property.Stereotype.Description", caller));
			// Supplier and client multiplicity read the same "@supplierCardinality" and
			// "@clientCardinality" keys with the same multiplicity editor id as the cardinality
			// factories above. Only the id and resource keys differ, and the association list
			// names the cardinality ids.
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_multiplicity",
				"@supplierCardinality", "$property.editor.common.multiplicity", "$property.category.supplier",
				 "Property.Link.SMultiplicity.DisplayName", "Property.Link.SMultiplicity.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.client_multiplicity",
				"@clientCardinality", "$property.editor.common.multiplicity", "$property.category.client",
				"Property.Link.CMultiplicity.DisplayName", "Property.Link.CMultiplicity.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_visibility",
				"@supplierVisibility", "$property.editor.common.visibility", "$property.category.supplier",
				"Property.Link.SVisibility.DisplayName", "Property.Link.SVisibility.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.client_visibility",
				"@clientVisibility", "$property.editor.common.visibility", "$property.category.client",
				"Property.Link.CVisibility.DisplayName", "Property.Link.CVisibility.Description", caller));
			// Ordered and unique are boolean flags on each end, built with the same seven-argument
			// PropertyFactory form.
			AddPropertyFactory(new PropertyFactory("$property.common.client_ordered",
				"@clientIsOrdered", "$editor.boolean", "$property.category.client",
				"Property.Link.COrdered.DisplayName", "Property.Link.COrdered.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_ordered",
				"@supplierIsOrdered", "$editor.boolean", "$property.category.supplier",
				"Property.Link.SOrdered.DisplayName", "Property.Link.SOrdered.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.client_unique",
				"@clientIsUnique", "$editor.boolean", "$property.category.client",
				"Property.Link.CUnique.DisplayName", "Property.Link.CUnique.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_unique",
				"@supplierIsUnique", "$editor.boolean", "$property.category.supplier",
				"Property.Link.SUnique.DisplayName", "Property.Link.SUnique.Description", caller));
			// Description uses its own editor id and the description category. It is listed for
			// image points, dependency links and association links.
			AddPropertyFactory(new PropertyFactory("$property.common.description",
				"$description", "$property.editor.common.description_editor", "$property.category.description",
				"Property.Description.DisplayName", "Property.Description.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.aggregation_kind",
				"@aggregationKind", "$property.editor.common.aggregation_kind", "$property.category.general",
				 "Property.AggregationKind.DisplayName", "Property.AggregationKind.Description", caller));
			// Each end gets a separate navigability editor id rather than a shared one.
			AddPropertyFactory(new PropertyFactory("$property.common.client_navigable",
				"@clientNavigability", "$property.editor.common.client_navigability", "$property.category.client",
				"Property.Link.CNavigable.DisplayName", "Property.Link.CNavigable.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_navigable",
				"@supplierNavigability", "$property.editor.common.supplier_navigability", "$property.category.supplier",
				 "Property.Link.SNavigable.DisplayName", "Property.Link.SNavigable.Description", caller));
			// Derived union and derived are boolean flags, while redefines and subsets on each end
			// are multi-valued without an editor id.
			AddPropertyFactory(new PropertyFactory("$property.common.client_union",
				"@clientIsDerivedUnion", "$editor.boolean", "$property.category.client",
				"Property.Link.CUnion.DisplayName", "Property.Link.CUnion.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.client_derived",
				"@clientIsDerived", "$editor.boolean", "$property.category.client",
				"Property.Link.CDerived.DisplayName", "Property.Link.CDerived.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.client_redefines",
				"@clientRedefines", "$property.category.client",
				"Property.Link.CRedefines.DisplayName", "Property.Link.CRedefines.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.client_subsets",
				"@clientSubsets", "$property.category.client",
				"Property.Link.CSubsets.DisplayName", "Property.Link.CSubsets.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_union",
				"@supplierIsDerivedUnion", "$editor.boolean", "$property.category.supplier",
				 "Property.Link.SUnion.DisplayName", "Property.Link.SUnion.Description", caller));
			AddPropertyFactory(new PropertyFactory("$property.common.supplier_derived",
				"@supplierIsDerived", "$editor.boolean", "$property.category.supplier",
				 "Property.Link.SDerived.DisplayName", "Property.Link.SDerived.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.supplier_redefines",
				"@supplierRedefines", "$property.category.supplier",
				 "Property.Link.SRedefines.DisplayName", "Property.Link.SRedefines.Description", caller));
			AddPropertyFactory(new MultiValuePropertyFactory("$property.common.supplier_subsets",
				"@supplierSubsets", "$property.category.supplier",
				 "Property.Link.SSubsets.DisplayName", "Property.Link.SSubsets.Description", caller));
			// The editor is given as a Type, NamespaceFolderEditor, the same class whose instance
			// AddEditors registers.
			AddPropertyFactory(new CustomEditorPropertyFactory("$property.common.namespace_folder", "$namespaceFolder",
				"Property.NamespaceFolder.DisplayName", "Property.NamespaceFolder.Description", caller, typeof(NamespaceFolderEditor)));
		}

		/// <summary>
		/// Utility method to add properties to all types of links
		/// </summary>
		private void AddLinkProperties()
		{
			// One array serves all three kinds named below, so an entry added here reaches each of
			// them.
			String[] properties = new String[] { "$property.common.name",
												 "$property.common.client",
												 "$property.common.supplier",
												 "$property.common.custom_property" };

			// These element type names carry no "rc:design:" prefix and no "design" argument,
			// unlike the link lists further down.
			AddPropertyInfo(properties, "KernelAssociation20");
			AddPropertyInfo(properties, "Generalization20");
			AddPropertyInfo(properties, "Dependency20");
		}

		/// <summary>
		/// Utility method to add properties to generalization links
		/// </summary>
		private void AddGeneralizationLinkProperties()
		{
			// Uses the read-only name id instead of the writable one, and has no custom property
			// entry.
			String[] properties = new String[] {
				"$property.common.name_ro",
				"$property.common.client",
				"$property.common.supplier"};

			// Generalization and implementation links share this array and the "design" argument.
			AddPropertyInfo(properties, "rc:design:GeneralizationLink", "design");
			AddPropertyInfo(properties, "rc:design:ImplementationLink", "design");
		}

		/// <summary>
		/// Utility method to add properties to Note nodes.
		/// </summary>
		private void AddNoteProperties()
		{
			// Covers the note's content (text, background image and text-only switch), its name,
			// its custom property, both colors and all five gradient ids registered in
			// AddPropertyFactories.
			String[] _noteProps =
			{
				"$property.common.text",
				"$property.common.backimage",
				"$property.common.textonly",
				"$property.common.name",
				"$property.common.custom_property",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.backward"
			};
			// Registered under "Note" without the "design" argument.
			AddPropertyInfo(_noteProps, "Note");

		}

		private void AddNoteLinkProperties()
		{
			// Same four ids as AddLinkProperties, but registered under "Note Link" with the
			// "design" argument.
			String[] _noteLinkProps =
			{
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.custom_property"
			};
			AddPropertyInfo(_noteLinkProps, "Note Link", "design");
		}

		/// <summary>
		/// Utility method to add properties to Image node
		/// </summary>
		private void AddImageNodeProperties()
		{
			// Image nodes get only the background image from the note content, plus the backward
			// and proportional design flags.
			String[] _imageProps =
			{
				"$property.common.backimage",
				"$property.common.name",
				"$property.common.custom_property",
				"$property.common.backward",
				"$property.common.proportional"
			};
			AddPropertyInfo(_imageProps, "Image Node");

		}

		private void AddImageLinkProperties()
		{
			// Same as the note link list plus the link-color id, which reads the
			// "foreground_color" key.
			String[] _noteLinkProps =
			{
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.custom_property",
				"$property.common.linkcolor"
			};
			AddPropertyInfo(_noteLinkProps, "Image Link", "design");
		}

		private void AddImagePointProperties()
		{
			// Image points take both colors, the description and the diameter, but no text or
			// gradient entries.
			String[] _imagePointProps =
			{
				"$property.common.name",
				"$property.common.foregroundcolor",
				"$property.common.backgroundcolor",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.diameter"
			};
			
			AddPropertyInfo(_imagePointProps, "Image Point");
		}

		/// <summary>
		/// Utility method to add properties to Dependency links
		/// </summary>
		private void AddDependencyLinkProperties()
		{
			// Beyond the base link set, dependency links add roles on both ends, the label, the
			// link stereotype and the description, but no cardinality or navigability.
			String[] properties = new String[] {
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.supplier_role",
				"$property.common.client_role",
				"$property.common.label",
				"$property.common.link_stereotype",
				"$property.common.description",
				"$property.common.custom_property" };

			AddPropertyInfo(properties, "rc:design:DependencyLink", "design");
		}

		/// <summary>
		/// Utility method to add properties to Association links
		/// </summary>
		private void AddAssociationLinkProperties()
		{
			// The widest list: the label, then the client-end entries, then the supplier-end
			// entries, followed by link type, directed, associated class, link stereotype, custom
			// property and description.
			String[] properties = new String[] {
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.label",
				"$property.common.client_cardinality",
				"$property.common.client_qualifier",
				"$property.common.client_role",
				"$property.common.client_qualifier",
				"$property.common.client_navigable",
				"$property.common.client_derived",
				"$property.common.client_union",
				"$property.common.client_redefines",
				"$property.common.client_subsets",
				"$property.common.supplier_cardinality",
				"$property.common.supplier_qualifier",
				"$property.common.supplier_role",
				"$property.common.supplier_qualifier",
				"$property.common.supplier_navigable",
				"$property.common.supplier_derived",
				"$property.common.supplier_union",
				"$property.common.supplier_redefines",
				"$property.common.supplier_subsets",
				"$property.common.link_type",
				"$property.common.directed",
				"$property.common.associated_class",
				"$property.common.link_stereotype",
				"$property.common.custom_property",
				"$property.common.description" };

			// Registered under "rc:design:AssociationLink" with the "design" argument, like the
			// other rc:design link lists.
			AddPropertyInfo(properties, "rc:design:AssociationLink", "design");
		}
	}
}
