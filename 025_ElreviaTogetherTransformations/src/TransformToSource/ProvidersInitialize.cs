/*
 * Fills the shared ProvidersPool with the filter-to-provider pairings used when transforming model
 * entities to source. For each element kind it builds an entity filter, registers an entity
 * provider for it, then registers property providers through PropertyFilters that pair the entity
 * filter with a property name, mostly plain copy providers. Overlapping kinds are kept apart with
 * CombinedEntityFilter exclusions, since the pool returns whichever matching entry it meets first.
 * Entries without a language apply to all targets, while csharp, cpp and vbnet entries supply
 * language-specific providers.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	internal class ProvidersInitialize
	{
		/// <summary>
		/// Private so the class is never instantiated; it only offers the static DoInitialize.
		/// </summary>
		private ProvidersInitialize()
		{
		}

		// set copy providers for properties on particular entities
		private static void addCopyProviders(IEntityFilter entityFilter, String[] propertyNames)
		{
			// Registers one CopyPropertyProvider per name, each behind its own PropertyFilter
			// pairing the entity filter with that name; a null entity filter lets the name match
			// on any entity.
			for (int i = 0; i < propertyNames.Length; i++)
				ProvidersPool.Instance.add(new PropertyFilter(entityFilter, propertyNames[i]),
						new CopyPropertyProvider());
		}

		// set copy provider for the language
		private static void addCopyProviders(String language, IEntityFilter entityFilter, String[] propertyNames)
		{
			// Same as the overload above, but each entry is tied to the given language and is
			// returned only for lookups in that language.
			for (int i = 0; i < propertyNames.Length; i++)
				ProvidersPool.Instance.add(language, new PropertyFilter(entityFilter, propertyNames[i]),
						new CopyPropertyProvider());
		}

		/** Do initialization of provider instances and registration filters */
		public static void DoInitialize()
		{
			// default languages
			String csharp = "csharp";
			// These strings must equal the language passed to the pool's lookups, which compares
			// them with Equals.
			String vbnet = "vbnet";
			String cpp = "cpp";

			// initialize all Providers

			// namespaces...
			IEntityFilter namespaceFilter = new EntityFilter("mt:design:Namespace");
			ProvidersPool.Instance.add(namespaceFilter, 
					new IgnoreExistanceEntityProvider("rc:Namespace", false, true));
			// Namespace @stereotype is copied for all languages; no visibility entry is registered
			// for namespaces.
			addCopyProviders(namespaceFilter, new[] { "@stereotype" } );

			// interfaces...
			IEntityFilter interfaceFilter = new EntityFilter("mt:design:Interface");
			// Interfaces are matched by metatype mt:design:Interface; visibility gets its own
			// provider, while @persistent and @stereotype are plain copies.
			ProvidersPool.Instance.add(interfaceFilter,
					new SimpleEntityProvider("rc:Interface", true)); // may modify
			ProvidersPool.Instance.add(new PropertyFilter(interfaceFilter, "@visibility"),
					new VisibilityPropertyProvider());
			addCopyProviders(interfaceFilter,
					new[] {"@persistent", "@stereotype"});

			// struct's...
			IEntityFilter structFilter = new EntityFilter(
					new String[] {"mt:design:Class"}, "@stereotype", "struct", false);
			// A class whose @stereotype values include struct maps to rc:Struct, and its
			// @stereotype property goes to a CopyExceptPropertyProvider built with {"struct"}
			// instead of a plain copy.
			ProvidersPool.Instance.add(structFilter, new SimpleEntityProvider(
					"rc:Struct", true));
			ProvidersPool.Instance.add(new PropertyFilter(structFilter, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] { "struct" }));

			// enums parsed as class-stereotypes...
			IEntityFilter enumStereoFilter = new EntityFilter(
					new String[] {"mt:design:Class"}, "@stereotype", "enumeration", false);
			ProvidersPool.Instance.add(enumStereoFilter, new SimpleEntityProvider(
					"rc:Enum", true));
			ProvidersPool.Instance.add(new PropertyFilter(enumStereoFilter, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] { "enumeration" }));

			// enums...
			IEntityFilter enumFilter = new EntityFilter("Enumeration");
			ProvidersPool.Instance.add(enumFilter,
					new SimpleEntityProvider("rc:Enum", true));
			addCopyProviders(enumFilter,
					new[] {"@stereotype"});

			// delegate's...
			IEntityFilter delegateFilter = new EntityFilter(
					new String[] {"mt:design:Class"}, "@stereotype", "delegate", false);
			ProvidersPool.Instance.add(delegateFilter, new SimpleEntityProvider(
					"rc:Delegate", true));
			// Delegates follow the struct pattern: a class stereotyped delegate maps to
			// rc:Delegate, and @stereotype goes to a CopyExceptPropertyProvider built with
			// {"delegate"}.
			ProvidersPool.Instance.add(new PropertyFilter(
					delegateFilter, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] { "delegate" }));

			// classes...
			IEntityFilter classFilter = new CombinedEntityFilter(
					new EntityFilter(new String[] { "mt:design:Class" }), new IEntityFilter[] { structFilter, enumStereoFilter,
							enumFilter, delegateFilter });
			// classFilter accepts mt:design:Class entities except those caught by the struct, enum
			// or delegate filters, so those kinds never also match the plain rc:Class provider.
			ProvidersPool.Instance.add(classFilter, new SimpleEntityProvider("rc:Class", true));
			// Because these copies use classFilter, structs, enums and delegates get no $abstract,
			// $Sealed or @persistent entries from them.
			addCopyProviders(classFilter, new[] { "$abstract",
					"$Sealed", "@stereotype", "@persistent" });

			// set visibility for classes...
			IEntityFilter classOrPropertyFilter = new EntityFilter(new String[] { "mt:design:Class"});
			// Visibility is registered on all mt:design:Class entities, structs, enums and
			// delegates included, rather than on classFilter.
			ProvidersPool.Instance.add(new PropertyFilter(classOrPropertyFilter, "@visibility"),
					new VisibilityPropertyProvider());

			// enum values...
			IEntityFilter enumValueFilter = new ParentCheckEntityFilter(new EntityFilter(
					"mt:design:Attribute"), enumStereoFilter);
			// An attribute counts as an enum value only when its parent passes enumStereoFilter,
			// for example an attribute of a class whose @stereotype values include enumeration.
			ProvidersPool.Instance.add(enumValueFilter, new SimpleEntityProvider(
					"rc:EnumValue", true));
			// attributeFilter excludes enum values, so this is the only visibility entry that
			// applies to them.
			ProvidersPool.Instance.add(new PropertyFilter(enumValueFilter, "@visibility"),
					new VisibilityPropertyProvider());
			addCopyProviders(enumValueFilter,
					new[] {"$InitialValue", "@stereotype"});

			// attributes...
			IEntityFilter attributeFilter = new CombinedEntityFilter(new EntityFilter(
					"mt:design:Attribute"), new IEntityFilter[] { enumValueFilter });
			// Excluding enum values means the rc:Attribute provider, the $typeName providers and
			// the copy list below apply only to ordinary attributes.
			ProvidersPool.Instance.add(attributeFilter, new SimpleEntityProvider(
					"rc:Attribute", true));
			ProvidersPool.Instance.add(new PropertyFilter(attributeFilter, "@visibility"),
					new VisibilityPropertyProvider());

			// AttributeSimpleTypes
			ProvidersPool.Instance.add(cpp, new PropertyFilter(attributeFilter, "$typeName"),
					new CppSimpleTypesPropertyProvider());
			// $typeName is handled per language: cpp and vbnet get simple-type providers and
			// csharp a CorrectNamePropertyProvider; no other language gets a $typeName entry here.
			ProvidersPool.Instance.add(csharp, new PropertyFilter(attributeFilter, "$typeName"),
					new CorrectNamePropertyProvider());
			ProvidersPool.Instance.add(vbnet, new PropertyFilter(attributeFilter, "$typeName"),
					new VBSimpleTypesPropertyProvider());
			addCopyProviders(attributeFilter,
					new[] { "$InitialValue", "$ReadOnlyModifier", "@Static", "@stereotype" });

			// constructors...
			IEntityFilter constructorFilter = new EntityFilter(new String[] { "rc:design:Constructor", "rc:design:Constructor20" });
			// Constructors are matched by registration class, rc:design:Constructor or
			// rc:design:Constructor20, and each language gets its own entity provider; csharp's
			// ParametrizedEntityProvider is given $UmlTextParams.
			ProvidersPool.Instance.add(cpp,
					constructorFilter, new CppConstructorEntityProvider());
			ProvidersPool.Instance.add(csharp,
					constructorFilter, new ParametrizedEntityProvider(
							"rc:Constructor", "$UmlTextParams", null, false));
			ProvidersPool.Instance.add(vbnet,
					constructorFilter, new VBConstructorEntityProvider());
			ProvidersPool.Instance.add(new PropertyFilter(constructorFilter, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] {"constructor"}));
			addCopyProviders(constructorFilter, new[] { "@Static"} );

			// destructors...
			IEntityFilter destructorFilterNoVB = new EntityFilter("mt:design:Operation",
					"@stereotype", "destructor", false);
			// destructorFilterNoVB and destructorFilterNoVBCpp test the same condition but are
			// separate instances; each is registered for its own language and is used as that
			// language's exclusion in the operation filters below.
			ProvidersPool.Instance.add(csharp, destructorFilterNoVB,
					new SimpleEntityProvider("rc:Destructor", false));
			ProvidersPool.Instance.add(csharp, new PropertyFilter(destructorFilterNoVB, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] {"destructor"}));
			IEntityFilter destructorFilterNoVBCpp = new EntityFilter("mt:design:Operation",
					"@stereotype", "destructor", false);
			ProvidersPool.Instance.add(cpp, destructorFilterNoVBCpp,
					new SimpleEntityProvider("rc:Destructor", false));
			ProvidersPool.Instance.add(cpp, new PropertyFilter(destructorFilterNoVBCpp, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] {"destructor"}));

			// operations and methods...
			IEntityFilter methOperFilterNoVB = new CombinedEntityFilter(
					new EntityFilter("mt:design:Operation"),
					new IEntityFilter[] { constructorFilter, destructorFilterNoVB });
			// Excluding constructors and destructors keeps those entities away from the generic
			// method providers, leaving them to the providers registered above.
			IEntityFilter methOperFilterNoVBCpp = new CombinedEntityFilter(
					new EntityFilter("mt:design:Operation"),
					new IEntityFilter[] { constructorFilter, destructorFilterNoVBCpp });

			// operations to grammar messages
			ProvidersPool.Instance.add(csharp, methOperFilterNoVB,
					new ParametrizedEntityProvider("rc:Operation", "$UmlTextParams", null, true)); // may modify
			ProvidersPool.Instance.add(csharp, new PropertyFilter(methOperFilterNoVB, "$ReturnTypeName"),
					new CorrectNamePropertyProvider());

			// csharp operation copies; cpp below copies the same names, and vbnet copies the same
			// set in another order.
			addCopyProviders(csharp, methOperFilterNoVB, new[] {
					"$abstract", "$Sealed", "@Static", "@time", "@stereotype"});

			// methods from operations in cpp
			ProvidersPool.Instance.add(cpp, methOperFilterNoVBCpp,
					new CppMethodEntityProvider());
			ProvidersPool.Instance.add(cpp, new PropertyFilter(methOperFilterNoVBCpp, "$ReturnTypeName"),
					new CppSimpleTypesPropertyProvider());

			addCopyProviders(cpp, methOperFilterNoVBCpp, new[] {
					"$abstract", "$Sealed", "@Static", "@time", "@stereotype"});

			// destructors...
			IEntityFilter destructorFilterVB = new EntityFilter("mt:design:Operation",
					"@stereotype", "destructor", false);
			// vbnet destructors get a VBDestructorEntityProvider and, unlike csharp and cpp, no
			// @stereotype CopyExcept entry.
			ProvidersPool.Instance.add(vbnet, destructorFilterVB,
					new VBDestructorEntityProvider());

			// vbnet operations exclude constructors and destructorFilterVB, so those reach the VB
			// constructor and destructor providers instead of VBMethodEntityProvider.
			IEntityFilter vbMethodOperationFilter = new CombinedEntityFilter(
				new EntityFilter("mt:design:Operation"),
				new IEntityFilter[] { constructorFilter, destructorFilterVB });

			ProvidersPool.Instance.add(vbnet, vbMethodOperationFilter,
				new VBMethodEntityProvider());
			ProvidersPool.Instance.add(vbnet, new PropertyFilter(vbMethodOperationFilter, "$ReturnTypeName"),
				new VBMethodReturnTypeProvider());
			// For vbnet, @redefines goes to a CopyPropertyProvider constructed with
			// "$MethodImplementsText" rather than a plain copy.
			ProvidersPool.Instance.add(vbnet, new PropertyFilter(vbMethodOperationFilter, "@redefines"),
				new CopyPropertyProvider("$MethodImplementsText"));

			addCopyProviders(vbnet, vbMethodOperationFilter,
					new[] { "$abstract", "$Sealed", "@Static", "@stereotype", "@time" });

			// Methods and Operations - set visibility
			IEntityFilter methodOperationFilter = new EntityFilter(new String[] { "mt:design:Operation",
					"rc:design:Constructor", "rc:design:Constructor20" });
			// For csharp and cpp, visibility and the contract properties apply to every operation
			// and constructor, destructors included.
			ProvidersPool.Instance.add(csharp, new PropertyFilter(methodOperationFilter, "@visibility"),
					new VisibilityPropertyProvider());
			addCopyProviders(csharp, methodOperationFilter, new[] {
				"@input", "@output", "@postconditions", "@preconditions", "@semantics" });

			IEntityFilter cppMethodOperationFilter = new EntityFilter(new String[] { "mt:design:Operation",
					"rc:design:Constructor", "rc:design:Constructor20" });
			ProvidersPool.Instance.add(cpp, new PropertyFilter(cppMethodOperationFilter, "@visibility"),
					new VisibilityPropertyProvider());
			addCopyProviders(cpp, cppMethodOperationFilter, new[] {
				"@input", "@output", "@postconditions", "@preconditions", "@semantics" });

			// vbnet visibility and contract copies cover operations and constructors but leave out
			// destructors, unlike the csharp and cpp entries above.
			IEntityFilter vbMethodOperationNoDestructorFilter =
				new CombinedEntityFilter(methodOperationFilter, new[] { destructorFilterVB });
			ProvidersPool.Instance.add(vbnet, new PropertyFilter(vbMethodOperationNoDestructorFilter,
					"@visibility"),
				new VisibilityPropertyProvider());

			addCopyProviders(vbnet, vbMethodOperationNoDestructorFilter,
				new[] { "@input", "@output", "@postconditions", "@preconditions", "@semantics" });

			// dtObject (for UML Object)
			IEntityFilter objectFilter = new EntityFilter("Object");
			ProvidersPool.Instance.add(objectFilter, new SimpleEntityProvider("Object", true));
			// UML objects are matched by the string "Object", and all listed properties are plain
			// copies for all languages.
			addCopyProviders(objectFilter, new[] { "$active", "$concurrent", "$Instantiates",
					"$multiple_instance", "$persistence", "$state", "@stereotype", "$description" });

			// association classes
			IEntityFilter aclassFilter = new EntityFilter("mt:design:AssociationClass");
			ProvidersPool.Instance.add(aclassFilter, new AssociationClassEntityProvider("rc:AssociationClass"));
			ProvidersPool.Instance.add(new PropertyFilter(aclassFilter, "@visibility"),
					new VisibilityPropertyProvider());
			addCopyProviders(aclassFilter, new[] { "$abstract", "$Sealed",
					"@persistent", "@stereotype" });

			// association link
			IEntityFilter associationFilter = new EntityFilter(
					new String[] { "rc:design:AssociationLink", "KernelAssociation20" });
			// Association links accept either registration class or metatype
			// rc:design:AssociationLink or KernelAssociation20 and are handed to a
			// LinkEntityProvider for rc:sc:AssociationLink.
			ProvidersPool.Instance.add(associationFilter, new LinkEntityProvider("rc:sc:AssociationLink"));
			addCopyProviders(associationFilter, new[] { "@clientCardinality",
				"@$clientQualifier",
					"@clientRole", "@associationAsClass", "@directed", "@label",
					"@stereotype", "@associationAsClass", "@link", "@supplierCardinality",
				"@$supplierQualifier",
					"@supplierRole" });

			// association end links
			IEntityFilter associationEndFilter = new EntityFilter("rc:design:association_end");
			ProvidersPool.Instance.add(associationEndFilter, new AssociationEndLinkEntityProvider());

			// UML notes
			IEntityFilter noteFilter = new EntityFilter("Note");
			ProvidersPool.Instance.add(noteFilter, new SimpleEntityProvider("Note", true));
			addCopyProviders(noteFilter, new[] { "$note_text", "text_only", "$note_back_image" });

			IEntityFilter noteLinkFilter = new EntityFilter("Note Link");
			ProvidersPool.Instance.add(noteLinkFilter, new LinkEntityProvider("Note Link"));

			IEntityFilter imageNodeFilter = new EntityFilter("Image Node");
			ProvidersPool.Instance.add(imageNodeFilter, new SimpleEntityProvider("Image Node", true));
			addCopyProviders(imageNodeFilter, new[] { "$note_back_image" });

			IEntityFilter imagePointFilter = new EntityFilter("Image Point");
			ProvidersPool.Instance.add(imagePointFilter, new SimpleEntityProvider("Image Point", true));

			IEntityFilter imageLinkFilter = new EntityFilter("Image Link");
			ProvidersPool.Instance.add(imageLinkFilter, new LinkEntityProvider("Image Link"));

			// UML diagrams
			IEntityFilter classDiagramFilter = new EntityFilter(new String[] { "mt:DesignClassDiagram" });
			ProvidersPool.Instance.add(classDiagramFilter, new DiagramEntityProvider("Class Diagram"));

			IEntityFilter dessertDiagramFilter = new EntityFilter(new String[] { "mt:DefaultDesignClassDiagram" });
			ProvidersPool.Instance.add(dessertDiagramFilter, new DefaultDiagramEntityProvider());

			// Dependency link
			IEntityFilter dependencyFilter = new EntityFilter(new String[] {"rc:design:DependencyLink", "Dependency20"});
			// Dependency, implementation and generalization links each accept a name and a
			// 20-suffixed variant, both mapped to one LinkEntityProvider.
			ProvidersPool.Instance.add(dependencyFilter, new LinkEntityProvider("rc:design:DependencyLink"));
			addCopyProviders(dependencyFilter, new[] { "@label", "@clientRole", "@supplierRole", "@stereotype" });

			// Constraint
			IEntityFilter constraintFilter = new EntityFilter("Constraint");
			ProvidersPool.Instance.add(constraintFilter, new SimpleEntityProvider("Constraint", true));
			addCopyProviders(constraintFilter, new[] { "$description" });

			IEntityFilter valueSpecificationFilter = new EntityFilter("ValueSpecification");
			ProvidersPool.Instance.add(valueSpecificationFilter, new IgnoreExistanceEntityProvider("ValueSpecification", false, false));
			addCopyProviders(valueSpecificationFilter, new[] { "@body", "@language", "$description" });

			IEntityFilter constraintLinkFilter = new EntityFilter("ConstraintLink");
			ProvidersPool.Instance.add(constraintLinkFilter, new LinkEntityProvider("ConstraintLink"));

			// design patterns
			IEntityFilter patternFilter = new EntityFilter("Pattern");
			ProvidersPool.Instance.add(patternFilter, new IgnoreExistanceEntityProvider("Pattern", true, true));
			addCopyProviders(patternFilter, new[] { "@stereotype" });

			IEntityFilter designPatternLinkFilter = new EntityFilter("DesignPatternLink");
			ProvidersPool.Instance.add(designPatternLinkFilter, new LinkEntityProvider("DesignPatternLink"));
			addCopyProviders(designPatternLinkFilter, new[] { "@label", "@supplierRole" });

			// other links
			IEntityFilter implementationFilter = new EntityFilter(new String[] { "rc:design:ImplementationLink", "Implementation20" });
			ProvidersPool.Instance.add(implementationFilter, new LinkEntityProvider("rc:sc:ImplementationLink"));

			IEntityFilter generalizationFilter = new EntityFilter(new String[] { "rc:design:GeneralizationLink", "Generalization20" });
			ProvidersPool.Instance.add(generalizationFilter, new LinkEntityProvider("rc:sc:GeneralizationLink"));

			// A null entity filter makes this PropertyFilter match the Alias property on any
			// entity, for all languages.
			addCopyProviders(null, new[] { "Alias" });
		}
	}
}
