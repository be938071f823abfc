/*
 * Registers the component diagram's model metadata, model performers, diagram viewmaps, actions,
 * properties and images with the shared extension manager, all under one group name. OnPreload
 * hands over the metadata first, and OnLoad does the rest. OnLoad loads the image resources on
 * their own, then fills a model provider and a diagram provider and loads them in one call
 * together with the actions and property providers. Performers are keyed by an operation name plus
 * metaclass or property names, so each create, link, paste or property edit on a Component,
 * Subsystem, Object or link reaches the performer registered here. OnInstall loads only the
 * actions provider.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

using Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent
{
    public class DiagramModule : Elrevia.Together.OpenAPI3.Extensibility.TogetherPlugin
    {
        #region TogetherPlugin members

        /// <summary>
        /// Every provider this module builds is created with this group name, which ties metadata,
        /// resources, performers, viewmaps and actions into one extension group.
        /// </summary>
        private const String GROUP = "Module.Diagram.Component";

        /// <summary>
        /// The metadata provider is loaded before the base preload runs, so the metaclass data is
        /// already with the extension manager when the later OnLoad registrations name Component,
        /// Subsystem and the link metaclasses.
        /// </summary>
        public override void OnPreload()
        {
            LoadMetadata();

            base.OnPreload();
        }

        /// <summary>
        /// OnLoad virtual method
        /// </summary>
   
        public override void OnLoad()
        {
			// Uses the inherited Loaded flag so a repeated OnLoad returns at once instead of
			// registering every performer and viewmap a second time. The flag is set before any
			// registration, so if a later step throws, a retry still returns here and does
			// nothing.
			if (Loaded)
				return;

			Loaded = true;
			
			// Images go to the manager in their own provider and load call, ahead of the model,
			// action, property and diagram providers below.
			LoadResources();
            
            // In the addPerformer calls below, the first string is the operation and the next one
            // or two strings are metaclass or property names. In the three-string form the last
            // name gives the context metaclass, as in "Create" of an "Object" under "Component".
            ModelExtensionProvider modelExtensionProvider = new ModelExtensionProvider(GROUP);
            //add the Design Performers
            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "Component" ,
                                                  new ComponentCreatePerformer() );

            // Objects created inside a Component (deployment diagrams) use the same performer, so
            // none is created inside an interface Component.
            modelExtensionProvider.addPerformer(  "Create" ,
                                                "Object" ,
                                                "Component" ,
                                                new ComponentCreatePerformer() );

            // Creating association links under Object or Component goes to
            // AssociationLinkCreatePerformer, which adds the aggregation checks on top of the base
            // create rules.
            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "rc:design:AssociationLink" ,
                                                  "Object" ,
                                                  new AssociationLinkCreatePerformer() );

            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "rc:design:AssociationLink" ,
                                                  "Component" ,
                                                  new AssociationLinkCreatePerformer() );

            // Dependency links created under Component, Subsystem or Object go to
            // DependencyLinkCreatePerformer, which enforces the "supports" rule: a plain component
            // as client and a component interface as supplier.
            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Component" ,
                                                  new DependencyLinkCreatePerformer() );

            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Subsystem" ,
                                                  new DependencyLinkCreatePerformer() );

            modelExtensionProvider.addPerformer(  "Create" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Object" ,
                                                  new DependencyLinkCreatePerformer() );

            // "Link" performers only supply the link template, taken from DMPerformerUtil, for
            // association links under Object or Component.
            modelExtensionProvider.addPerformer(  "Link" ,
                                                  "rc:design:AssociationLink" ,
                                                  "Object" ,
                                                  new AssociationLinkPerformer() ); 

            modelExtensionProvider.addPerformer(  "Link" ,
                                                  "rc:design:AssociationLink" ,
                                                  "Component" ,
                                                  new AssociationLinkPerformer() ); 

            // Dependency "Link" performers are registered for the same three metaclasses,
            // Component, Subsystem and Object, as dependency creation.
            modelExtensionProvider.addPerformer(  "Link" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Component" ,
                                                  new DependencyLinkPerformer() ); 

            modelExtensionProvider.addPerformer(  "Link" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Subsystem" ,
                                                  new DependencyLinkPerformer() ); 

            modelExtensionProvider.addPerformer(  "Link" ,
                                                  "rc:design:DependencyLink" ,
                                                  "Object" ,
                                                  new DependencyLinkPerformer() ); 


            // Performers for paste operation

            modelExtensionProvider.addPerformer(  "PasteElement" ,
                                                  "rc:design:AssociationLink" ,
                                                  "Object" ,
                                                  new AssociationLinkPastePerformer() ); 

            // Paste of association links is registered for Object above and for Component here;
            // the association paste performer also refuses to move links whose source entity is
            // marked as source code.
            modelExtensionProvider.addPerformer(  "PasteElement" ,
                                                    "rc:design:AssociationLink" ,
                                                    "Component" ,
                                                    new AssociationLinkPastePerformer() ); 

            // Paste of dependency links is registered only for Component and Subsystem, while
            // create and link above also cover Object.
            modelExtensionProvider.addPerformer(  "PasteElement" ,
                                                    "rc:design:DependencyLink" ,
                                                    "Component" ,
                                                    new DependencyLinkPastePerformer() ); 

            modelExtensionProvider.addPerformer(  "PasteElement" ,
                                                    "rc:design:DependencyLink" ,
                                                    "Subsystem" ,
                                                    new DependencyLinkPastePerformer() ); 



            // The @backingClass property of a dependency link is handled by its own performer.
            modelExtensionProvider.addPerformer(  "CProperty" ,
                                                  "@backingClass" ,
                                                  "rc:design:DependencyLink" ,
                                                  new DependencyLinkPropertyPerformer() );

            // Stereotype edits on a Component go through a performer that refuses "interface"
            // unless all of the component's children are outgoing links of metaclasses other than
            // Dependency Link and Association Link.
            modelExtensionProvider.addPerformer(  "CProperty" ,
                                                  "@stereotype" ,
                                                  "Component" ,
                                                  new ComponentStereotypePropertyPerformer( "@stereotype" ) );
            
            // A single name performer instance serves both Component and Subsystem, so both share
            // the same rule for $name.
            ModelBasics.DesignPerformers.PropertyPerformer namePropPerformer 
                = new Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.NotEmptyElementNamePropertyPerformer();
            modelExtensionProvider.addPerformer(  "CProperty" , "$name" , "Component" , namePropPerformer );
            modelExtensionProvider.addPerformer(  "CProperty" , "$name" , "Subsystem" , namePropPerformer );

			// The $name reference property of a Component is shown as an external label that reads
			// and writes name, optional stereotype and ":type" in one string.
			modelExtensionProvider.addPerformer(  "ReferenceProperty" ,
												  "$name" ,
												  "Component" ,
												  new ComponentExternalLabelPropertyPerformer() );
			
            // ChildReferences on Component is given $name as its only property name.
            modelExtensionProvider.addPerformer(
                "ChildReferences",
                "Component",
                new ChildPropertyReferencesPerformer( new string[]{"$name"} ));

            // Diagram performers: viewmaps for the diagram itself, its node shapes and the
            // dependency link shapes.
            DiagramExtensionProvider diagramExtProv = new DiagramExtensionProvider(GROUP);
            //add the Diagram Performers

            diagramExtProv.addViewmap(
                "Component Diagram" ,
                new Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.DiagramViewmap() );

            // Component and Subsystem each get their own shape viewmap.
            diagramExtProv.addViewmap(
                "Component" ,
                new ComponentViewmap() );

            diagramExtProv.addViewmap(
                "Subsystem" ,
                new SubsystemViewmap() );

            // Dependency and supports links are design dependency links drawn on this diagram.
            diagramExtProv.addViewmap( "rc:design:DependencyLink", "Component Diagram", new SupportsLinkViewmap() );
            // Dependency links on a Component Diagram are drawn with SupportsLinkViewmap, and its
            // satellite viewmaps are registered for the same metaclass through the helper.
            Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps( diagramExtProv, "rc:design:DependencyLink", SupportsLinkViewmap.getSatelliteViewmaps() );


            // The $name of a Component also gets a satellite viewmap bound to that property.
            diagramExtProv.addSatelliteViewmap( "$name",
                                                "Component",
                                                new PropertySatelliteViewmap("$name") );
            
            // One load call hands over the model performers, the actions, the component properties
            // and the diagram viewmaps together.
            ExtensionManagerAccess.Manager.Load(new IExtensionProvider[]{modelExtensionProvider,
                                                new ComponentDiagramActionsExtensionProvider(GROUP), 
                                                new Elrevia.Together.UMLDiagrams1x.DiagramComponent.Properties.ComponentPropertyProvider( GROUP ), 
                                                diagramExtProv} );
        }

        /// <summary>
        /// Install loads only the actions provider; performers, viewmaps, properties and images are
        /// loaded in OnLoad.
        /// </summary>
        public override void OnInstall()
        {
            ExtensionManagerAccess.Manager.Load(
                new ComponentDiagramActionsExtensionProvider(GROUP) );
        }

        #endregion        

        #region helper methods

        /// <summary>
        /// Registers three images, one each for the large, green small and transparent small kinds,
        /// for the diagram, Component and Subsystem. Components with the interface stereotype get
        /// their own set.
        /// </summary>
        private void LoadResources()
        {
            // load image resources
            ResourceExtensionProvider resExtProv = new ResourceExtensionProvider(GROUP,Assembly.GetExecutingAssembly());
            resExtProv.addImageResource( "TransparentLarge" ,
                                         "Component Diagram" ,
                                         "component_diagram32" );

            resExtProv.addImageResource( "GreenSmall" ,
                                         "Component Diagram" ,
                                         "component_diagram16" );

            resExtProv.addImageResource( "TransparentSmall" ,
                                         "Component Diagram" ,
                                         "tran_component_diagram16" );

            resExtProv.addImageResource( "TransparentLarge" ,
                                         "Component" ,
                                         "component32" );

            resExtProv.addImageResource( "GreenSmall" ,
                                         "Component" ,
                                         "tb_component16" );

            resExtProv.addImageResource( "TransparentSmall" ,
                                         "Component" ,
                                         "tran_component16" );

            // Images registered with this name-value condition apply to a Component whose
            // @stereotype is "interface", so interface components show different icons from plain
            // ones.
            PropertyNameValues nvpAsInterface = new PropertyNameValues( "@stereotype" , new String[]{ "interface" } );
            resExtProv.addImageResource( "TransparentLarge" ,
                                         "Component" ,
                                         null ,
                                         nvpAsInterface,
                                         "interface32" );

            resExtProv.addImageResource( "GreenSmall" ,
                                         "Component" ,
                                         null ,
                                         nvpAsInterface, 
                                         "tb_component_interface16" );

            resExtProv.addImageResource( "TransparentSmall" ,
                                         "Component" ,
                                         null ,
                                         nvpAsInterface, 
                                         "tran_interface16" );

            resExtProv.addImageResource( "TransparentLarge" ,
                                         "Subsystem" ,
                                         "subsystem32" );

            resExtProv.addImageResource( "GreenSmall" ,
                                         "Subsystem" ,
                                         "tb_subsystem16" );

            resExtProv.addImageResource( "TransparentSmall" ,
                                         "Subsystem" ,
                                         "tran_subsystem16" );


            // Loads all image registrations at once after they are added.
            ExtensionManagerAccess.Manager.Load( resExtProv );
        }

        /// <summary>
        /// Collects six metadata objects in one provider: the component diagram, Component,
        /// Subsystem, project, package and design package.
        /// </summary>
        private void LoadMetadata()
        {
            ModelExtensionProvider ModelExtensionProvider = new ModelExtensionProvider(GROUP);
            ModelExtensionProvider.addMetaData(new DiagramComponentData());
            ModelExtensionProvider.addMetaData(new ComponentData());
            ModelExtensionProvider.addMetaData(new SubsystemData());
            ModelExtensionProvider.addMetaData(new ProjectData());
            ModelExtensionProvider.addMetaData(new PackageData());
            ModelExtensionProvider.addMetaData(new DesignPackageData());
            
            // Loaded from OnPreload, which runs this before the base preload and before OnLoad
            // uses these metaclasses.
            ExtensionManagerAccess.Manager.Load( ModelExtensionProvider );
        }

        #endregion
    }
}
