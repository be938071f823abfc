/*
 * Sets up the handlers for the class-diagram model group by passing string keys and performer
 * objects to the inherited addPerformer and reference-updater methods. Each call names a kind such
 * as CProperty, Delete, Create or PostMove first and the performer last, with key strings between
 * them. Many performers are built once and passed under several keys, so those keys share one
 * instance and any state it keeps. C# runs base(group) before the constructor body, and every
 * registration happens inside that body, so the whole set is in place once construction returns.
 */
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Link;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties.Inplace;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers {
    /// <summary>
    /// Adds no members beyond the registration method. Lookup and dispatch of what addPerformer,
    /// addNodeReferenceUpdater and addLinkReferenceUpdater receive are inherited from
    /// ModelExtensionProvider, because none of them is declared here.
    /// </summary>
    class ModelProvider : ModelExtensionProvider {
        /// <summary>
        /// The group string reaches the base constructor before registerPerformers runs, so every
        /// add call below works on a fully built base object.
        /// </summary>
        public ModelProvider(string group) : base(group) {
            registerPerformers();
        }

        /// <summary>
        /// Each call puts the kind string first and the performer last. Between them come one or
        /// more keys: a property name, an element type, sometimes a context type or a "design" tag,
        /// with null in unused slots. The argument count picks the overload, so a key's position
        /// matters; compare the four-argument ReferenceProperty calls with the six- and
        /// seven-argument ones further down.
        /// </summary>
        private void registerPerformers() {
            // Declared as ReferencedTypePropertyPerformer and assigned twice below, so
            // AttributeTypePropertyPerformer and ReturnTypePropertyPerformer must both be
            // assignable to this type. Each instance is then passed under two keys.
            ReferencedTypePropertyPerformer performer;

            //Involvement
            addPerformer("ReferenceProperty", "@multiplicity", "rc:design:association_end", DelegatingToEntityPropertyPerformer.Instance); // We delegate the call to model
            addPerformer("ReferenceProperty", "@role", "rc:design:association_end", DelegatingToEntityPropertyPerformer.Instance); // We delegate the call to model
            // The names handed to ChildPropertyReferencesPerformer are exactly the two
            // ReferenceProperty names registered just above for rc:design:association_end. A name
            // added to one list and not the other leaves the two out of step.
            addPerformer("ChildReferences", "rc:design:association_end", new ChildPropertyReferencesPerformer("@multiplicity", "@role"));

            //GeneralizationLink
            addPerformer("ReferenceProperty", "@label", "rc:design:GeneralizationLink", DelegatingToEntityPropertyPerformer.Instance); // We delegate the call to model
            // Unlike its three neighbours, @stereotype gets its own
            // EntityStereotypePropertyPerformer instead of the shared
            // DelegatingToEntityPropertyPerformer.Instance.
            addPerformer("ReferenceProperty", "@stereotype", "rc:design:GeneralizationLink", new EntityStereotypePropertyPerformer());
            addPerformer("ReferenceProperty", "@clientRole", "rc:design:GeneralizationLink", DelegatingToEntityPropertyPerformer.Instance); // We delegate the call to model
            addPerformer("ReferenceProperty", "@supplierRole", "rc:design:GeneralizationLink", DelegatingToEntityPropertyPerformer.Instance); // We delegate the call to model
            // Lists the same four names registered above for rc:design:GeneralizationLink, in the
            // same order.
            addPerformer("ChildReferences", "rc:design:GeneralizationLink", new ChildPropertyReferencesPerformer("@label", "@stereotype", "@clientRole", "@supplierRole"));

            //AssociationClassLinkAspect
            addPerformer("ReferenceProperty", "$name", "rc:design:AssociationClassLinkAspect", new NameOrAliasPropertyPerformer());
            addPerformer("ChildReferences", "rc:design:AssociationClassLinkAspect", new ChildPropertyReferencesPerformer("$name"));

            //Interface
            addPerformer("ReferenceProperty", "$name", "rc:design:Interface", new InterfaceExternalLabelPropertyPerformer());
            addPerformer("ChildReferences", "rc:design:Interface", new ChildPropertyReferencesPerformer("$name"));

            #region Properties

            //ConstraintPropertyPerformer
            addPerformer("CProperty", "$name", "Constraint", new ConstraintNamePropertyPerformer());

            // Built once, this instance first goes in with a null element type and "design" in the
            // fifth slot. It is then passed again for $Namespace on mt:design:Class, Interface and
            // AssociationClass.
            var namespacePropertyPerformer = new NamespacePropertyPerformer();
            addPerformer("CProperty", "$Namespace", null, null, "design", namespacePropertyPerformer);

            //ParameterPropertyPerformer
            addPerformer("CProperty", "$shortType", "Parameter", new ParameterShortTypePropertyPerformer());
            // One instance serves both $typeName and $TypeRefElement of Parameter, so the text
            // form and the element form of a parameter's type go through the same object.
            var parameterTypePropertyPerformer = new ParameterTypePropertyPerformer();
            addPerformer("CProperty", "$typeName", "Parameter", parameterTypePropertyPerformer);
            addPerformer("CProperty", "$TypeRefElement", "Parameter", parameterTypePropertyPerformer);
            addPerformer("CProperty", "@direction", "Parameter", new ParameterDirectionPropertyPerformer());

            //Interface
            addPerformer("CProperty", "@visibility", "mt:design:Interface", new ClassVisibilityPropertyPerformer());

            //AttributePropertyPerformer
            addPerformer("CProperty", "@aggregationKind", "mt:design:Attribute", new AggregationKindPropertyPerformer());
            // With one argument, BooleanPropertyPerformer repeats the key it is registered under.
            // The two-argument form, used for @Static, $ReadOnlyModifier and $Sealed, adds a
            // second, differently spelled name such as @mod__static.
            addPerformer("CProperty", "@isUnique", "mt:design:Attribute", new BooleanPropertyPerformer("@isUnique"));
            addPerformer("CProperty", "@isOrdered", "mt:design:Attribute", new BooleanPropertyPerformer("@isOrdered"));
            addPerformer("CProperty", "@isDerived", "mt:design:Attribute", new BooleanPropertyPerformer("@isDerived"));
            addPerformer("CProperty", "@isDerivedUnion", "mt:design:Attribute", new BooleanPropertyPerformer("@isDerivedUnion"));
            addPerformer("CProperty", "@Static", "mt:design:Attribute", new BooleanPropertyPerformer("@Static", "@mod__static"));
            // AdvancedPropertyPerformer takes the same pair shape: the registered key first, then
            // a second name with an @mod__ prefix.
            addPerformer("CProperty", "$InitialValue", "mt:design:Attribute", new AdvancedPropertyPerformer("$InitialValue", "@mod__initialValue"));
            addPerformer("CProperty", "$ReadOnlyModifier", "mt:design:Attribute", new BooleanPropertyPerformer("$ReadOnlyModifier", "@readOnly"));
            // PropertyPerformer is given only the name it is registered under; @redefines on the
            // next lines gets its own performer class instead.
            addPerformer("CProperty", "@multiplicity", "mt:design:Attribute", new PropertyPerformer("@multiplicity"));
            addPerformer("CProperty", "@subsets", "mt:design:Attribute", new PropertyPerformer("@subsets"));
            addPerformer("CProperty", "@redefines", "mt:design:Attribute", new RedefinesPropertyPerformer());
            addPerformer("CProperty", "@visibility", "mt:design:Attribute", new ClassVisibilityPropertyPerformer());
            addPerformer("CProperty", "$qualified_name", "mt:design:Attribute", new AttributeQNamePropertyPerformer());
            addPerformer("CProperty", "$name", "mt:design:Attribute", new AttributeNamePropertyPerformer());
            addPerformer("CProperty", "$Sealed", "mt:design:Attribute", new BooleanPropertyPerformer("$Sealed", "@mod__final"));
            // A single AttributeTypePropertyPerformer handles both the text and the element form
            // of an attribute's type, as the parameter entries above do.
            performer = new AttributeTypePropertyPerformer();
            addPerformer("CProperty", "$typeName", "mt:design:Attribute", performer);
            addPerformer("CProperty", "$TypeRefElement", "mt:design:Attribute", performer);

            //OperationPropertyPerformer
            addPerformer("CProperty", "@Static", "mt:design:Operation", new BooleanPropertyPerformer("@Static", "@mod__static"));
            // Reassigning the local does not touch the attribute entries: addPerformer already
            // received a reference to the earlier instance. The two operation return-type keys
            // share the new one.
            performer = new ReturnTypePropertyPerformer();
            addPerformer("CProperty", "$ReturnTypeName", "mt:design:Operation", performer);
            addPerformer("CProperty", "$ReturnTypeRefElement", "mt:design:Operation", performer);
            // $Params and $Parameters each get a separate ParametersPropertyPerformer built with
            // no name. The $UmlTextParams entry in the inplace group passes its key to the
            // constructor instead.
            addPerformer("CProperty", "$Params", "mt:design:Operation", new ParametersPropertyPerformer());
            addPerformer("CProperty", "$Parameters", "mt:design:Operation", new ParametersPropertyPerformer());
            addPerformer("CProperty", "@input", "mt:design:Operation", new PropertyPerformer("@input"));
            addPerformer("CProperty", "@output", "mt:design:Operation", new PropertyPerformer("@output"));
            addPerformer("CProperty", "@preconditions", "mt:design:Operation", new PropertyPerformer("@preconditions"));
            addPerformer("CProperty", "@postconditions", "mt:design:Operation", new PropertyPerformer("@postconditions"));
            addPerformer("CProperty", "@time", "mt:design:Operation", new PropertyPerformer("@time"));
            addPerformer("CProperty", "@semantics", "mt:design:Operation", new PropertyPerformer("@semantics"));
            addPerformer("CProperty", "@visibility", "mt:design:Operation", new ClassVisibilityPropertyPerformer());
            // Every BooleanPropertyPerformer registered for $abstract pairs it with
            // @mod__abstract, and every one registered for $Sealed pairs it with @mod__final,
            // whatever the element type.
            addPerformer("CProperty", "$abstract", "mt:design:Operation", new BooleanPropertyPerformer("$abstract", "@mod__abstract"));
            addPerformer("CProperty", "$Sealed", "mt:design:Operation", new BooleanPropertyPerformer("$Sealed", "@mod__final"));
            addPerformer("CProperty", "$qualified_name", "mt:design:Operation", new OperationQNamePropertyPerformer());
            addPerformer("CProperty", "$name", "mt:design:Operation", new OperationNamePropertyPerformer());
            addPerformer("CProperty", "@throws", "mt:design:Operation", new ThrowsPropertyPerformer());
            addPerformer("CProperty", "@isQuery", "mt:design:Operation", new BooleanPropertyPerformer("@isQuery"));
            addPerformer("CProperty", "@isUnique", "mt:design:Operation", new BooleanPropertyPerformer("@isUnique"));
            addPerformer("CProperty", "@isOrdered", "mt:design:Operation", new BooleanPropertyPerformer("@isOrdered"));
            addPerformer("CProperty", "@redefines", "mt:design:Operation", new RedefinesPropertyPerformer());

            //ClassPropertyPerformer
            var classQNamePropertyPerformer = new ClassQNamePropertyPerformer();
            var classNamePropertyPerformer = new ClassNamePropertyPerformer();
            addPerformer("CProperty", "$qualified_name", "mt:design:Class", classQNamePropertyPerformer);
            addPerformer("CProperty", "$Namespace", "mt:design:Class", namespacePropertyPerformer);
            
            // Class and AssociationClass receive both text performers. Interface receives only
            // $ExtendsText, and it also has no $abstract entry.
            var extendsTextPropertyPerformer = new ExtendsTextPropertyPerformer();
            var implementsTextPropertyPerformer = new ImplementsTextPropertyPerformer();
            addPerformer("CProperty", "$ExtendsText", "mt:design:Class", extendsTextPropertyPerformer);
            addPerformer("CProperty", "$ImplementsText", "mt:design:Class", implementsTextPropertyPerformer);
            addPerformer("CProperty", "mod__interface", "mt:design:Class", new BooleanPropertyPerformer("mod__interface"));
            addPerformer("CProperty", "$abstract", "mt:design:Class", new BooleanPropertyPerformer("$abstract", "@mod__abstract"));
            addPerformer("CProperty", "$Sealed", "mt:design:Class", new BooleanPropertyPerformer("$Sealed", "@mod__final"));
            addPerformer("CProperty", "@persistent", "mt:design:Class", new BooleanPropertyPerformer("@persistent"));
            addPerformer("CProperty", "@visibility", "mt:design:Class", new ClassVisibilityPropertyPerformer());
            addPerformer("CProperty", "$name", "mt:design:Class", classNamePropertyPerformer);
            addPerformer("CProperty", "$qualified_name", "mt:design:Interface", classQNamePropertyPerformer);
            addPerformer("CProperty", "$Namespace", "mt:design:Interface", namespacePropertyPerformer);
            addPerformer("CProperty", "$ExtendsText", "mt:design:Interface", extendsTextPropertyPerformer);
            addPerformer("CProperty", "mod__interface", "mt:design:Interface", new BooleanPropertyPerformer("mod__interface"));
            addPerformer("CProperty", "@persistent", "mt:design:Interface", new BooleanPropertyPerformer("@persistent"));
            addPerformer("CProperty", "@visibility", "mt:design:Interface", new ClassVisibilityPropertyPerformer());
            addPerformer("CProperty", "$name", "mt:design:Interface", classNamePropertyPerformer);
            addPerformer("CProperty", "$Sealed", "mt:design:Interface", new BooleanPropertyPerformer("$Sealed", "@mod__final"));
            addPerformer("CProperty", "$qualified_name", "mt:design:AssociationClass", classQNamePropertyPerformer);
            addPerformer("CProperty", "$Namespace", "mt:design:AssociationClass", namespacePropertyPerformer);
            addPerformer("CProperty", "$ExtendsText", "mt:design:AssociationClass", extendsTextPropertyPerformer);
            addPerformer("CProperty", "$ImplementsText", "mt:design:AssociationClass", implementsTextPropertyPerformer);
            addPerformer("CProperty", "mod__interface", "mt:design:AssociationClass", new BooleanPropertyPerformer("mod__interface"));
            addPerformer("CProperty", "$abstract", "mt:design:AssociationClass", new BooleanPropertyPerformer("$abstract", "@mod__abstract"));
            addPerformer("CProperty", "$Sealed", "mt:design:AssociationClass", new BooleanPropertyPerformer("$Sealed", "@mod__final"));
            addPerformer("CProperty", "@persistent", "mt:design:AssociationClass", new BooleanPropertyPerformer("@persistent"));
            addPerformer("CProperty", "@visibility", "mt:design:AssociationClass", new ClassVisibilityPropertyPerformer());
            addPerformer("CProperty", "$name", "mt:design:AssociationClass", classNamePropertyPerformer);

            //AssociationClassLinkAspect
            var linkAspectPerformer = new AssociationClassLinkAspectPropertyPerformer();
            addPerformer("CProperty", "$qualified_name", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$Namespace", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "mod__interface", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$abstract", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$Sealed", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$ExtendsText", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$ImplementsText", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "@persistent", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "@visibility", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "$name", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "@invariants", "mt:design:AssociationClassLinkAspect", linkAspectPerformer);

            // Passes null as the property name with the same instance, in addition to the eleven
            // named keys above.
            addPerformer("CProperty", null, "mt:design:AssociationClassLinkAspect", linkAspectPerformer);
            addPerformer("CProperty", "@associationAsClass", "mt:design:AssociationClassLinkAspect", new AdvancedPropertyPerformer("@associationAsClass", "@__associationClass"));

            //AssociationClassConnectorAspect
            var connectorPerformer = new AsociationClassConnectorLinkPropertyPerformer();
            addPerformer("CProperty", "$qualified_name", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$Namespace", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "mod__interface", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$abstract", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$Sealed", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$ExtendsText", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$ImplementsText", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "@persistent", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "@visibility", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "$name", "mf:AssociationClassConnectorAspect", connectorPerformer);
            addPerformer("CProperty", "@invariants", "mf:AssociationClassConnectorAspect", connectorPerformer);

            addPerformer("CProperty", null, "mf:AssociationClassConnectorAspect", connectorPerformer);

            //NamespacePropertyPerformer
            addPerformer("CProperty", "$qualified_name", "mt:design:Namespace", classQNamePropertyPerformer);
            addPerformer("CProperty", "$qualified_name", "mt:Project", new ProjectQNamePropertyPerformer());

            //AssociationLinkPropertyPerformer
            addPerformer("CProperty", "@$clientQualifier", "rc:design:AssociationLink", null, "design", new QualifierPropertyPerformer("@$clientQualifier", "@__clientQualifier"));
            addPerformer("CProperty", "@$supplierQualifier", "rc:design:AssociationLink", null, "design", new QualifierPropertyPerformer("@$supplierQualifier", "@__supplierQualifier"));

            //Inplace
            var designClassInplacePropertyPerformer = new DesignClassInplacePropertyPerformer();
            addPerformer("ReferenceProperty", "$inplace_string", "mt:design:Operation", null, null, "design", new DesignOperationInplacePropertyPerformer());
            // A third ParametersPropertyPerformer, this one constructed with its own key. It is
            // registered as CProperty in the six-argument form among the inplace entries.
            addPerformer("CProperty", "$UmlTextParams", "mt:design:Operation", null, "design", new ParametersPropertyPerformer("$UmlTextParams"));
            addPerformer("ReferenceProperty", "$inplace_string", "mt:design:Attribute", null, null, "design", new DesignAttributeInplacePropertyPerformer());
            addPerformer("ReferenceProperty", "$inplace_string", "mt:design:Class", null, null, "design", designClassInplacePropertyPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:design:Interface", null, null, "design", designClassInplacePropertyPerformer);
            addPerformer("ReferenceProperty", "$inplace_string", "mt:design:AssociationClass", null, null, "design", designClassInplacePropertyPerformer);


            #endregion

            #region PostSet

            // PostProperty calls with a null property name. One refresh instance is shared by
            // attributes, operations and constraints.
            var refreshDependantsPerformer = new PostPropertyRefreshDependantsPerformer();
            addPerformer("PostProperty", null, "mt:design:Attribute", refreshDependantsPerformer);
            addPerformer("PostProperty", null, "mt:design:Operation", refreshDependantsPerformer);
            addPerformer("PostProperty", null, "Constraint", refreshDependantsPerformer);

            // $circleView on rc:design:Interface is registered three times. The plain entry uses
            // CircleViewPropertyPerformer, and two entries qualified by an extra type string,
            // mt:design:Namespace and mf:design:Classifier, use separate
            // NoCircleViewPropertyPerformer instances.
            addPerformer("ReferenceProperty", "$circleView", "rc:design:Interface", new CircleViewPropertyPerformer());
            addPerformer("ReferenceProperty", "$circleView", "rc:design:Interface", "mt:design:Namespace", new NoCircleViewPropertyPerformer());
            addPerformer("ReferenceProperty", "$circleView", "rc:design:Interface", "mf:design:Classifier", new NoCircleViewPropertyPerformer());

            // A null property name, as for the refresh performer, but limited to
            // mt:design:AssociationClass.
            var associationClassPerformer = new AssociationClassPostPropertyPerformer();
            addPerformer("PostProperty", null, "mt:design:AssociationClass", associationClassPerformer);

            // A named PostProperty entry. Operations therefore have both a null-named PostProperty
            // registration above and this @stereotype one.
            addPerformer("PostProperty", "@stereotype", "mt:design:Operation", new PostSetOperationStereotypePropertyPerformer());

            #endregion

            #region Delete

            // Delete uses the three-argument form (kind, type, performer) with no property name.
            // Each DMDeletePerformer is a separate instance.
            addPerformer("Delete", "mt:design:Operation", new DMDeletePerformer());
            addPerformer("Delete", "mt:design:Attribute", new DMDeletePerformer());
            addPerformer("Delete", "mf:defaultDiagram", new DeleteDefaultDiagramPerformer());

            // Each of the three association-class element types gets its own PreDelete performer
            // class.
            addPerformer("PreDelete", "mt:design:AssociationClass", new AssociationClassPreDeletePerformer());
            addPerformer("PreDelete", "mt:design:AssociationClassLinkAspect", new AssociationClassLinkAspectPreDeletePerformer());
            addPerformer("PreDelete", "mt:design:AssociationClassConnectorAspect", new AssociationClassConnectorLinkPreDeletePerformer());

            // Shared between generalization and implementation links under PreDelete, and passed
            // again under PostDelete further down.
            var generalizationPreDeletePerformer = new GeneralizationPreDeletePerformer();
            addPerformer("PreDelete", "rc:design:GeneralizationLink", generalizationPreDeletePerformer);
            addPerformer("PreDelete", "rc:design:ImplementationLink", generalizationPreDeletePerformer);
            addPerformer("PostDelete", "ConstraintLink", new ConsraintLinkPostDeletePerformer());
            // A link ending at a deleted class is only marked deleted with it (018 TransactionHelper.DoEntityDeleted):
            // its design element, kept in the other class's node, goes after the delete, as a dependency's does (010
            // PostDeleteDependencyPerformer), and a generalization's or implementation's entry in that class with it. The 2.0 association and generalization
            // share the two mt: types; 039's ModelProvider registers the other 2.0 links.
            addPerformer("PostDelete", "mt:design:AssociationLink", new DMDeletePerformer());
            addPerformer("PostDelete", "mt:design:GeneralizationLink", new DMDeletePerformer());
            // Reuses the PreDelete instance, so one object is handed both delete phases for rc:
            // generalization and implementation links.
            addPerformer("PostDelete", "rc:design:GeneralizationLink", generalizationPreDeletePerformer);
            addPerformer("PostDelete", "mt:design:ImplementationLink", new DMDeletePerformer());
            addPerformer("PostDelete", "rc:design:ImplementationLink", generalizationPreDeletePerformer);

            #endregion

            #region Paste

            // Operations and attributes each get a new DMPasteNodePerformer. The dependency-link
            // entry adds mf:design:Namespace as a second type key.
            addPerformer("PasteElement", "mt:design:Operation", new DMPasteNodePerformer());
            addPerformer("PasteElement", "mt:design:Attribute", new DMPasteNodePerformer());
            addPerformer("PasteElement", "mf:defaultDiagram", new DefaultDiagramPastePerformer());
            addPerformer("PasteElement", "rc:design:DependencyLink", "mf:design:Namespace", new NamespaceDependencyLinkPastePerformer());

            #endregion

            #region Create

            // Create entries use the three-argument form unless a second type key follows the
            // element type, as for the link and constraint entries below.
            addPerformer("Create", "rc:design:Interface", new CreateInterfacePerformer());
            addPerformer("Create", "mt:design:Operation", new DMCreateNodePerformer());
            addPerformer("Create", "mt:design:Attribute", new DMCreateNodePerformer());
            addPerformer("Create", "mt:design:AssociationClassConnectorAspect", new CreateConnectorLinkAspectPerformer());

            addPerformer("Create", "rc:design:Constructor", new CreateDesignConstructorPerformer());

            // One creator instance covers six pairs: generalization or implementation link, each
            // against Class, Interface or AssociationClass.
            var generalizationLinkCreatePerformer = new GeneralizationLinkCreatePerformer();
            addPerformer("Create", "rc:design:GeneralizationLink", "mt:design:Class", generalizationLinkCreatePerformer);
            addPerformer("Create", "rc:design:ImplementationLink", "mt:design:Class", generalizationLinkCreatePerformer);
            addPerformer("Create", "rc:design:GeneralizationLink", "mt:design:Interface", generalizationLinkCreatePerformer);
            addPerformer("Create", "rc:design:ImplementationLink", "mt:design:Interface", generalizationLinkCreatePerformer);
            addPerformer("Create", "rc:design:GeneralizationLink", "mt:design:AssociationClass", generalizationLinkCreatePerformer);
            addPerformer("Create", "rc:design:ImplementationLink", "mt:design:AssociationClass", generalizationLinkCreatePerformer);

            addPerformer("Create", "ValueSpecification", new ValueSpecificationCreatePerformer());
            addPerformer("Create", "ConstraintLink", new ConstraintLinkCreatePerformer());
            addPerformer("Create", "rc:design:DependencyLink", "mt:design:Namespace", new DependencyLinkCreatePerformer());
            addPerformer("Create", "Constraint", "mt:design:Operation", new CreateInternalConstraintPerformer());

            // The same six link-and-owner pairs as the create entries, sharing one post-create
            // instance.
            var generalizationLinkPostCreatePerformer = new GeneralizationLinkPostCreatePerformer();
            addPerformer("PostCreate", "rc:design:GeneralizationLink", "mt:design:Class", generalizationLinkPostCreatePerformer);
            addPerformer("PostCreate", "rc:design:ImplementationLink", "mt:design:Class", generalizationLinkPostCreatePerformer);
            addPerformer("PostCreate", "rc:design:GeneralizationLink", "mt:design:Interface", generalizationLinkPostCreatePerformer);
            addPerformer("PostCreate", "rc:design:ImplementationLink", "mt:design:Interface", generalizationLinkPostCreatePerformer);
            addPerformer("PostCreate", "rc:design:GeneralizationLink", "mt:design:AssociationClass", generalizationLinkPostCreatePerformer);
            addPerformer("PostCreate", "rc:design:ImplementationLink", "mt:design:AssociationClass", generalizationLinkPostCreatePerformer);

            // PostFetch reuses the PostCreate instance for the same six pairs, so a fetched link
            // and a newly created one are handed to the same object.
            addPerformer("PostFetch", "rc:design:GeneralizationLink", "mt:design:Class", generalizationLinkPostCreatePerformer);
            addPerformer("PostFetch", "rc:design:ImplementationLink", "mt:design:Class", generalizationLinkPostCreatePerformer);
            addPerformer("PostFetch", "rc:design:GeneralizationLink", "mt:design:Interface", generalizationLinkPostCreatePerformer);
            addPerformer("PostFetch", "rc:design:ImplementationLink", "mt:design:Interface", generalizationLinkPostCreatePerformer);
            addPerformer("PostFetch", "rc:design:GeneralizationLink", "mt:design:AssociationClass", generalizationLinkPostCreatePerformer);
            addPerformer("PostFetch", "rc:design:ImplementationLink", "mt:design:AssociationClass", generalizationLinkPostCreatePerformer);

            // Unlike the link instance above, constraints and constraint links get separate
            // objects for PostCreate and PostFetch.
            addPerformer("PostCreate", "Constraint", new ConstraintPostCreatePerformer());
            addPerformer("PostFetch", "Constraint", new ConstraintPostCreatePerformer());
            addPerformer("PostCreate", "ConstraintLink", new ConstraintLinkPostCreatePerformer());
            addPerformer("PostFetch", "ConstraintLink", new ConstraintLinkPostCreatePerformer());

            #endregion

            #region Move/Copy/Paste actions

            // Two-argument form: only the kind and the performer, with no element-type key.
            addPerformer("PrePaste", new AssociationClassPrePastePerformer());
            addPerformer("PrePasteShortcut", new AssociationClassPrePasteShortcutPerformer());

            var generalizationLinkPostMovePerformer = new GeneralizationLinkPostMovePerformer();
            // "design" sits in the third slot here, and one instance serves both link kinds.
            // ConstraintLink uses the plain three-argument form.
            addPerformer("PostMove", "rc:design:GeneralizationLink", "design", generalizationLinkPostMovePerformer);
            addPerformer("PostMove", "rc:design:ImplementationLink", "design", generalizationLinkPostMovePerformer);
            addPerformer("PostMove", "ConstraintLink", new ConstraintLinkPostMovePerformer());

            // One UniquePostMovePerformer serves six mt: types, including Namespace.
            var uniquePostMovePerformer = new UniquePostMovePerformer();
            addPerformer("PostMove", "mt:design:Class", uniquePostMovePerformer);
            addPerformer("PostMove", "mt:design:Interface", uniquePostMovePerformer);
            addPerformer("PostMove", "mt:design:AssociationClass", uniquePostMovePerformer);
            addPerformer("PostMove", "mt:design:Operation", uniquePostMovePerformer);
            addPerformer("PostMove", "mt:design:Attribute", uniquePostMovePerformer);
            addPerformer("PostMove", "mt:design:Namespace", uniquePostMovePerformer);

            #endregion

            #region Other

            // The only PostSetParticipants entry, keyed under the mt: spelling of the connector
            // aspect.
            addPerformer("PostSetParticipants", "mt:design:AssociationClassConnectorAspect", new AssociationClassConnectorLinkPostSetParticipantsPerformer());

            // The same six link-and-owner pairs as the create and post-create entries, with one
            // shared instance.
            var link = new GeneralizationLinkPerformer();
            addPerformer("Link", "rc:design:GeneralizationLink", "mt:design:Class", link);
            addPerformer("Link", "rc:design:ImplementationLink", "mt:design:Class", link);
            addPerformer("Link", "rc:design:GeneralizationLink", "mt:design:Interface", link);
            addPerformer("Link", "rc:design:ImplementationLink", "mt:design:Interface", link);
            addPerformer("Link", "rc:design:GeneralizationLink", "mt:design:AssociationClass", link);
            addPerformer("Link", "rc:design:ImplementationLink", "mt:design:AssociationClass", link);

            addPerformer("Link", "ConstraintLink", new ConstraintLinkPerformer());

            // Registered in this region, not under Paste, but it uses the same PasteElement kind
            // as the paste entries.
            addPerformer("PasteElement", "Constraint", new ConstraintPastePerformer());


            #endregion

            #region Reference updating

            // The only collection updater, keyed by the package diagram type.
            addReferenceCollectionUpdater("rc:Design Package Diagram", new BasicDefaultDiagramUpdater());
            // Shared across twelve registrations: six rc: node types, each paired with the package
            // diagram and the class diagram.
            var bilevelNodeReferenceUpdater = new BilevelNodeReferenceUpdater();
            addNodeReferenceUpdater("rc:design:Class", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Class", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Interface", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Interface", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:AssociationClass", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:AssociationClass", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);
            // Uses the single-key form with the mt: namespace type and no diagram key, and gets
            // its own PackageReferenceUpdater.
            addNodeReferenceUpdater("mt:design:Namespace", new PackageReferenceUpdater());
            addNodeReferenceUpdater("rc:design:Operation", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Operation", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Attribute", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Attribute", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Constructor", "rc:Design Package Diagram", bilevelNodeReferenceUpdater);
            addNodeReferenceUpdater("rc:design:Constructor", "rc:Design Class Diagram", bilevelNodeReferenceUpdater);

            // A null first argument with the element type in the second slot, for four rc: types
            // sharing one updater.
            var classLinkReferenceUpdater = new ClassLinkReferenceUpdater();
            addLinkReferenceUpdater(null, "rc:design:Namespace", classLinkReferenceUpdater);
            addLinkReferenceUpdater(null, "rc:design:Class", classLinkReferenceUpdater);
            addLinkReferenceUpdater(null, "rc:design:Interface", classLinkReferenceUpdater);
            addLinkReferenceUpdater(null, "rc:design:AssociationClass", classLinkReferenceUpdater);

            // Two nulls with the element type in the third slot, for the same four rc: types as
            // the call above.
            var classifierToClassLinkReferenceUpdater = new ClassifierToClassLinkReferenceUpdater();
            addLinkReferenceUpdater(null, null, "rc:design:Namespace", classifierToClassLinkReferenceUpdater);
            addLinkReferenceUpdater(null, null, "rc:design:Class", classifierToClassLinkReferenceUpdater);
            addLinkReferenceUpdater(null, null, "rc:design:Interface", classifierToClassLinkReferenceUpdater);
            addLinkReferenceUpdater(null, null, "rc:design:AssociationClass", classifierToClassLinkReferenceUpdater);

            // Constraint links go through the link updater and constraints through the node
            // updater, each with its own class.
            addLinkReferenceUpdater("ConstraintLink", new ConstraintLinkReferenceUpdater());
            addNodeReferenceUpdater("Constraint", new ConstraintReferenceUpdater());

            // A null node type paired with the package diagram key.
            addNodeReferenceUpdater(null, "rc:Design Package Diagram", new NodeReferenceUpdater());
            // ObjectReferenceUpdater is registered twice as separate instances: once with the
            // package diagram key and once with only the Object type.
            addNodeReferenceUpdater("Object", "rc:Design Package Diagram", new ObjectReferenceUpdater());
            addNodeReferenceUpdater("Object", new ObjectReferenceUpdater());

            #endregion
        }
    }

}
