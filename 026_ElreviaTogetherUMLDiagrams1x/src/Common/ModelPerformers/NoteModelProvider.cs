/*
 * Registers the Note and Image diagram kinds and the performers that handle their model
 * operations. MDModelProvider adds one metadata object for each of six kinds, naming them and, for
 * nodes, their children and allowed outgoing links. ModelProvider registers performers keyed by an
 * operation name such as "Create", "CProperty", "ReferenceProperty", "PostProperty" or
 * "PasteElement", usually with a property name and a kind or metaclass string. It then declares
 * the "$Client" and "$Supplier" property data.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{

    /// <summary>
    /// Provides diagram model info for Notes
    /// </summary>
    internal class MDModelProvider : ModelExtensionProvider
    {
        /// <summary>
        /// NoteData lets a Note start Note Links to Notes and Image Links to Image Points or Image
        /// Nodes; ImageNodeData adds the same links plus Image Point children. The link and point
        /// entries only name their kinds, and TypeLinkData passes extra constructor arguments.
        /// </summary>
        public MDModelProvider(String group) : base(group)
        {
            base.addMetaData((MetaData)new NoteData());
            base.addMetaData((MetaData)new NoteLinkData());
            base.addMetaData((MetaData)new TypeLinkData());
            base.addMetaData((MetaData)new ImageNodeData());
            base.addMetaData((MetaData)new ImageLinkData());
            base.addMetaData((MetaData)new ImagePointData());
        }
    }

    /// <summary>
    /// Inits new model provider in own group
    /// </summary>
    internal class ModelProvider : ModelExtensionProvider
    {
        /// <summary>
        /// Performers and property data are both registered inside the constructor, before the
        /// provider can be handed to anyone.
        /// </summary>
        public ModelProvider(String group) : base(group)
        {
            registerPerformers();
            registerProperties();
        }

        /// <summary>
        /// Registrations take a few shapes: operation and kind; operation, property and kind; and
        /// operation, property, two nulls and "design" for the kind-independent line performers.
        /// Some calls pass null in the property or kind slot.
        /// </summary>
        private void registerPerformers()
        {
            //create kind performers
            this.addPerformer("Create", "Note Link", new Common.ModelPerformers.Create.NodeCreateNoteLinkPerformer());

            //model properties performers
            base.addPerformer("ReferenceProperty", "background_color", "mf:Classifier",      new ColorPerformers.ColorPropertyPerformer());
            // Classifier background colour uses a separate ColorPropertyPerformer instance for
            // each of the two metaclass strings, one without and one with the "design" segment.
            base.addPerformer("ReferenceProperty", "background_color", "mf:design:Classifier",      new ColorPerformers.ColorPropertyPerformer());
            // Unlike the colour entries, no kind string is given for "$briefView".
            base.addPerformer("ReferenceProperty", "$briefView", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("$briefView"));
            // "$name" gets a performer under the PostProperty operation; mf:defaultDiagram below
            // gets one with a null property name.
            base.addPerformer("PostProperty", "$name", new PostPropertyRefreshDependantsPerformer());

            base.addPerformer("PostProperty", null, "mf:defaultDiagram", new DefaultClassDiagramPostPropertyPerformer());

            // Note properties: "text_only" is a CProperty and "backward" a ReferenceProperty, each
            // a boolean keyed by its own name; the category diagram's "$description" maps to the
            // same-named design property.
            base.addPerformer("CProperty", "text_only", "Note", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("text_only"));
            base.addPerformer("ReferenceProperty", "backward", "Note", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("backward"));
            base.addPerformer("CProperty", "$description", "Category_Diagram", new Elrevia.Together.ModelBasics.DesignPerformers.AdvancedPropertyPerformer("$description", "$description"));

            //line performers, kind independent
            base.addPerformer("CProperty", "$description", null, null, "design", new DocCommentPropertyPerformer());
            // Both this and the "$description" line before it use the null, null, "design" form
            // with no kind.
            base.addPerformer("CProperty", "@visibility", null, null, "design", new VisibilityPropertyPerformer());

            //assoc CProperty
            base.addPerformer("CProperty", "@clientVisibility", "rc:design:AssociationLink", new BaseVisibilityPropertyPerformer("@clientVisibility"));
            // Association end settings come in mirrored client and supplier sets: visibility,
            // unique, ordered, derived, derived union and navigability, each reading a property
            // with the matching prefix.
            base.addPerformer("CProperty", "@clientIsUnique", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@clientIsUnique"));
            base.addPerformer("CProperty", "@clientIsOrdered", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@clientIsOrdered"));
            base.addPerformer("CProperty", "@clientIsDerived", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@clientIsDerived"));
            base.addPerformer("CProperty", "@clientIsDerivedUnion", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@clientIsDerivedUnion"));
            // Navigability has its own performer per end rather than a boolean performer.
            base.addPerformer("CProperty", "@clientNavigability", "rc:design:AssociationLink", new ClientNavigablePropertyPerformer());
            base.addPerformer("CProperty", "@supplierVisibility", "rc:design:AssociationLink", new BaseVisibilityPropertyPerformer("@supplierVisibility"));
            base.addPerformer("CProperty", "@supplierIsUnique", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@supplierIsUnique"));
            base.addPerformer("CProperty", "@supplierIsOrdered", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@supplierIsOrdered"));
            base.addPerformer("CProperty", "@supplierIsDerived", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@supplierIsDerived"));
            base.addPerformer("CProperty", "@supplierIsDerivedUnion", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@supplierIsDerivedUnion"));
            base.addPerformer("CProperty", "@supplierNavigability", "rc:design:AssociationLink", new SupplierNavigablePropertyPerformer());
            base.addPerformer("CProperty", "@directed", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("@directed"));

            //assoc RProperty
            base.addPerformer("ReferenceProperty", "@label", "rc:design:AssociationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            // On association links only "@stereotype" has a dedicated performer; "@label",
            // "@associationAsClass", "@cardinality" and "@role" all share the single
            // DelegatingToEntityPropertyPerformer.Instance.
            base.addPerformer("ReferenceProperty", "@stereotype", "rc:design:AssociationLink", new AssociationLinkStereotypePropertyPerformer());
            base.addPerformer("ReferenceProperty", "@associationAsClass", "rc:design:AssociationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);

            base.addPerformer("ReferenceProperty", "@cardinality", "rc:design:AssociationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ReferenceProperty", "@role", "rc:design:AssociationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            // The true argument goes with the client-named property and false with the
            // supplier-named one on each pair of lines below.
            base.addPerformer("ReferenceProperty", "clientCardinality", "rc:design:AssociationLink", new AssociationLinkInplace1PropertyPerformer(true));
            base.addPerformer("ReferenceProperty", "supplierCardinality", "rc:design:AssociationLink", new AssociationLinkInplace1PropertyPerformer(false));
            base.addPerformer("ReferenceProperty", "$associationEndClientPropertiesInplace", "rc:design:AssociationLink", new AssociationLinkInplace2PropertyPerformer(true));
            base.addPerformer("ReferenceProperty", "$associationEndSupplierPropertiesInplace", "rc:design:AssociationLink", new AssociationLinkInplace2PropertyPerformer(false));
            base.addPerformer("ReferenceProperty", "$associationRoleClientInplace", "rc:design:AssociationLink", new AssociationLinkInplace3PropertyPerformer(true));
            base.addPerformer("ReferenceProperty", "$associationRoleSupplierInplace", "rc:design:AssociationLink", new AssociationLinkInplace3PropertyPerformer(false));
            // The list names exactly the eleven ReferenceProperty entries registered above for
            // association links; the Blue background colour registered further down for the same
            // kind is not in it.
            base.addPerformer("ChildReferences", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer(new String[] {
					"@label", "@stereotype", "@associationAsClass", "@cardinality", "@role",  "$associationEndClientPropertiesInplace", "$associationEndSupplierPropertiesInplace", "$associationRoleClientInplace", "$associationRoleSupplierInplace", "clientCardinality", "supplierCardinality"
				}));

            //implementation RProperty
            base.addPerformer("ReferenceProperty", "@label", "rc:design:ImplementationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            // Implementation links delegate all four reference properties and list the same four
            // as child references.
            base.addPerformer("ReferenceProperty", "@stereotype", "rc:design:ImplementationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ReferenceProperty", "@clientRole", "rc:design:ImplementationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ReferenceProperty", "@supplierRole", "rc:design:ImplementationLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ChildReferences", "rc:design:ImplementationLink",
                new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer(new String[]
						{
							"@label", "@stereotype", "@clientRole", "@supplierRole"
						}));

            //dependency RProperty
            base.addPerformer("ReferenceProperty", "@label", "rc:design:DependencyLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            // Dependency links mirror implementation links except that "@stereotype" has its own
            // performer.
            base.addPerformer("ReferenceProperty", "@stereotype", "rc:design:DependencyLink", new DependencyLinkStereotypePropertyPerformer());
            base.addPerformer("ReferenceProperty", "@clientRole", "rc:design:DependencyLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ReferenceProperty", "@supplierRole", "rc:design:DependencyLink", Elrevia.Together.ModelBasics.DesignPerformers.DelegatingToEntityPropertyPerformer.Instance);
            base.addPerformer("ChildReferences", "rc:design:DependencyLink", new Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference.ChildPropertyReferencesPerformer(new String[]
						{
							"@label", "@stereotype", "@clientRole", "@supplierRole"
						}));


            //TM DesignModel properties
            //typelink
            base.addPerformer("CProperty", "$qualified_name", null, null, "design", new QNamePropertyPerformer());
            //link type
            base.addPerformer("CProperty", "$elementType", new TypePropertyPerformer());


            //create element performers
            base.addPerformer("PasteElement", "Note Link", new UMLDiagrams1x.Common.ModelPerformers.Paste.PasteNoteLinkPerformer());
            // PostMove is registered with no kind; the PostMovePerformer shown here refreshes the
            // dependants of the moved entity.
            base.addPerformer("PostMove", new PostMovePerformer());
            base.addPerformer("PostUniqueNameChange", null, new PostUniqueNameChangePerformer());

            // These background colour performers come from ModelBasics and take a colour value,
            // Magenta for constraint links and Blue for association links, unlike the
            // ColorPerformers one used for classifiers.
            base.addPerformer("ReferenceProperty", "background_color", "ConstraintLink", new Elrevia.Together.ModelBasics.DesignPerformers.ColorPropertyPerformer("background_color", System.Drawing.Color.Magenta));
            base.addPerformer("ReferenceProperty", "background_color", "rc:design:AssociationLink", new Elrevia.Together.ModelBasics.DesignPerformers.ColorPropertyPerformer("background_color", System.Drawing.Color.Blue));
            //link reference updater performers
            base.addLinkReferenceUpdater("Note Link", new Common.ModelPerformers.Update.NoteLinkReferenceUpdater());

            //image kind performers
            base.addPerformer("Create", "Image Link", "Image Node", new Common.ModelPerformers.Create.NodeCreateImageLinkPerformer());
            // Image Link creation has one performer per third-argument kind, "Image Node" above
            // and "Image Point" here, while Note Link creation is registered without one.
            base.addPerformer("Create", "Image Link", "Image Point", new Common.ModelPerformers.Create.ImagePointCreateImageLinkPerformer());           

            //create element performers
            base.addPerformer("PostDelete", "Image Link", new ImageLinkPostDeletePerformer());

            //kind properties
            base.addPerformer("ReferenceProperty", "backward", "Image Node", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("backward"));
            // Image Nodes reuse the "backward" boolean also registered for Notes, plus
            // "proportional".
            base.addPerformer("ReferenceProperty", "proportional", "Image Node", new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("proportional"));
            // DiameterPropertyPerformer maps this "diameter" property onto "@diameter" and
            // "%alias".
            base.addPerformer("ReferenceProperty", "diameter", "Image Point", new DiameterPropertyPerformer());

            //link reference updater performers
            base.addLinkReferenceUpdater("Image Link", new Common.ModelPerformers.Update.ImageLinkReferenceUpdater());
        }

        private void registerProperties()
        {
            // Both participant properties are declared with the same false flag.
            base.addPropertyData("$Client", false);
            base.addPropertyData("$Supplier", false);
        }
    }

}
