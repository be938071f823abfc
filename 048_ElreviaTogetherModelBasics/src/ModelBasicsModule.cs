/*
 * Registers the model's core extensions with the extension manager in two phases that share one
 * group name. OnPreload loads a provider carrying only the model metadata. OnLoad runs at most
 * once per instance, guarded by the Loaded flag. It fills a second provider with a delta provider,
 * performers and reference updaters, loads that provider into the manager in a single call, then
 * creates the search providers and registers the folder watcher. Each performer array starts with
 * an action name and ends with the performer instance, with any filter values placed between them
 * as they stand.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.Package;
using System.Drawing;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.ModelBasics
{
    /// <summary>
    /// Description of the plug-in. Provides the extending point for Model's core plug-ins - each performer or listener extends a method defined by this plug-in.
    /// </summary>
    public class ModelBasicsModule : TogetherPlugin
    {
        /// <summary>
        /// Both providers are built with this same group name, so the metadata loaded in OnPreload
        /// and the performers loaded in OnLoad are grouped together in the manager.
        /// </summary>
        const string GROUP = "Module.Model.Basics";

        /// <summary>
        /// Loads only the metadata, so it is in the manager before OnLoad adds the performers for
        /// the same group.
        /// </summary>
        public override void OnPreload()
        {
            ModelExtensionProvider p = new ModelExtensionProvider(GROUP);
            p.addMetaData(new ModelData());
            ExtensionManagerAccess.Manager.Load(p);

            // The base preload runs only after the metadata provider has been handed to the
            // manager.
            base.OnPreload();
        }

        public override void OnLoad()
        {
            // A second call to OnLoad returns here without registering anything, so no performer
            // is added to the manager twice.
            if (Loaded)
            {
                return;
            }
            // The flag is set before any registration work, so a later call returns even if this
            // one is still running. If a step below throws, the flag stays true and a retry
            // through OnLoad does nothing.
            Loaded = true;

            // This is a new provider, not the one from OnPreload. Nothing added to it reaches the
            // manager until the Load call near the end of this method.
            ModelExtensionProvider p = new ModelExtensionProvider(GROUP);

            // The delta provider is added before any performer, on the same provider object.
            p.addDeltaProvider(new Elrevia.Together.ModelBasics.DesignPerformers.DSDeltaProvider());

            //diagram entities
            p.addPerformer(new object[] { "CProperty", null, "Category_Node",
                           new PropertiesPerformer() });
            // Uses the shared Instance rather than a new object, unlike the node and diagram
            // entries beside it, so every link property request goes to that one object.
            p.addPerformer(new object[] { "CProperty", null, "Category_Link",
                           DMLinkPropertyPerformer.Instance });
            p.addPerformer(new object[] { "CProperty", null, "Category_Diagram",
                           new DMDiagramPropertyPerformer() });

            // The key passed to the constructor matches the property name in the array, here
            // "$deep" for "History" entities. The boolean performers below follow the same
            // pattern.
            p.addPerformer(new object[] { "CProperty", "$deep", "History", new BooleanPropertyPerformer("$deep") });

            //diagrams and packages
            p.addPerformer(new object[] { "CProperty", "$name", null, null, "design", new NamePropertyPerformer("$name") });
            // This array has three values before the performer, while the "$name" entry above has
            // five. The manager receives each array with the length it is given.
            p.addPerformer(new object[] { "CProperty", "$profile", "Project", new ProfilePropertyPerformer() });

            //packages
            p.addPerformer(new object[] { "CProperty", "$name", "mt:design:Namespace", null, "design",
               new PackageNamePropertyPerformer() });

            // "@url", "Alias", "@stereotype" and "$description" on design namespaces all use the
            // same performer class. Each registration gets its own instance.
            p.addPerformer(new object[] { "CProperty", "@url", "mt:design:Namespace", null, "design",
               new GenericPackagePropertyPerformer() });
            p.addPerformer(new object[] { "CProperty", "Alias", "mt:design:Namespace", null, "design",
               new GenericPackagePropertyPerformer() });
            p.addPerformer(new object[] { "CProperty", "@stereotype", "mt:design:Namespace", null, "design",
               new GenericPackagePropertyPerformer() });
            // The default diagram property is registered for both "mt:design:Namespace" and
            // "mt:Namespace". Both entries have null in the slot where the other package entries
            // carry "design".
            p.addPerformer(new object[] { "CProperty", "$defaultdiagram_uin", "mt:design:Namespace", null, null,
               new PackageDefaultDiagramPropertyPerformer() });
            p.addPerformer(new object[] { "CProperty", "$defaultdiagram_uin", "mt:Namespace", null, null,
               new PackageDefaultDiagramPropertyPerformer() });
            p.addPerformer(new object[] { "CProperty", "$description", "mt:design:Namespace", null, "design",
               new GenericPackagePropertyPerformer() });
            // The only filter is the namespace type, so the performer is called after a
            // unique-name change on "mt:Namespace" entities.
            p.addPerformer(new object[] { "PostUniqueNameChange", "mt:Namespace", new PostPackageUinChangePerformer() });


            //common properties
            p.addPerformer(new object[] { "GetRegistrationClass", new RegistrationClassPropertyPerformer() });

            // This array has no entity filter after the property name, so it is not narrowed to
            // one category.
            p.addPerformer(new object[] { "CProperty", "$ExtStereotype", new StereotypePropertyPerformer() });

            // The auxiliary counterpart of the "$name" property, registered for "mt:Namespace"
            // with its own performer.
            p.addPerformer(new object[] { "PropertySetAux", "$name", "mt:Namespace",
                new PackageNameSetAuxPropertyPerformer() });

            //reference collections
            p.addPerformer(new object[] { "CreateReferenceCollection", "Category_Diagram", "mt:Project",
                           new CreateRefCollectionPerformer() });
            // The same performer class creates diagram reference collections under projects, plain
            // namespaces and design namespaces. Each container kind has a separate instance.
            p.addPerformer(new object[] { "CreateReferenceCollection", "Category_Diagram", "mt:Namespace",
                           new CreateRefCollectionPerformer() });
            p.addPerformer(new object[] { "CreateReferenceCollection", "Category_Diagram", "mt:design:Namespace",
                           new CreateRefCollectionPerformer() });

            //create - delete
            p.addPerformer(new object[] { "Create", "Category_Node",
                            new DMCreateNodePerformer() });
            p.addPerformer(new object[] { "Create", "Category_Link",
                            new DMCreateLinkPerformer() });

            // Package creation is split in two. An auxiliary "mt:Namespace" and a main
            // "mt:design:Namespace" are registered both directly under "mt:Project" and nested
            // inside their own kind.
            p.addPerformer(new object[] { "CreateAuxiliary", "mt:Namespace", "mt:Project",
                            new CreatePackageAuxPerformer() });
            p.addPerformer(new object[] { "Create", "mt:design:Namespace", "mt:Project",
                            new CreatePackageMainPerformer() });
            p.addPerformer(new object[] { "CreateAuxiliary", "mt:Namespace", "mt:Namespace",
                            new CreatePackageAuxPerformer() });
            p.addPerformer(new object[] { "Create", "mt:design:Namespace", "mt:design:Namespace",
                            new CreatePackageMainPerformer() });
            // A project is created as an auxiliary entity under "Model", using a different
            // performer from the packages.
            p.addPerformer(new object[] { "CreateAuxiliary", "mt:Project", "Model",
                            new CreateProjectPerformer() });

            // One instance serves both PostCreate and PostFetch on "mt:Namespace", so any state it
            // keeps is shared between those two events.
            PostCreatePackagePerformer pc = new PostCreatePackagePerformer();
            p.addPerformer(new object[] { "PostCreate", "mt:Namespace", pc });
            p.addPerformer(new object[] { "PostFetch", "mt:Namespace", pc });

            // The general Delete performer has no filter. The entry after it adds a performer only
            // for "Category_Diagram".
            p.addPerformer(new object[] { "Delete", new DMDeletePerformer() });
            p.addPerformer(new object[] { "Delete", "Category_Diagram",
                            new DeleteRefCollectionPerformer() });

            //children
            p.addPerformer(new object[] { "ChildEntities", "Category_Node",
                            new DMChildEntitiesPerformer() });

            p.addPerformer(new object[] { "ChildEntities", "Category_Link",
                            new DMChildEntitiesPerformer() });

            p.addPerformer(new object[] { "ChildEntities", "Category_Diagram",
                            new DMDiagramChildEntitiesPerformer() });

            // Several child-entity performers are registered for the same container types.
            // "mt:design:Namespace" gets three: packages, links and diagrams. "mt:Namespace" and
            // "mt:Project" get two each: packages and diagrams.
            p.addPerformer(new object[] { "ChildEntities", "mt:Namespace", "*",
                            new ChildPackagesPerformer() });
            p.addPerformer(new object[] { "ChildEntities", "mt:design:Namespace", "*",
                            new ChildPackagesPerformer() });

            p.addPerformer(new object[] { "ChildEntities", "mt:design:Namespace", "*",
                            new DesignPackageChildLinksPerformer() });

            p.addPerformer(new object[] { "ChildEntities", "mt:Project", "*",
                            new ChildPackagesPerformer() });

            p.addPerformer(new object[] { "ChildEntities", "mt:Namespace", "*",
                            new DMDiagramChildEntitiesPerformer() });
            p.addPerformer(new object[] { "ChildEntities", "mt:design:Namespace", "*",
                            new DMDiagramChildEntitiesPerformer() });
            p.addPerformer(new object[] { "ChildEntities", "mt:Project", "*",
                            new DMDiagramChildEntitiesPerformer() });
            // "Model" is registered with no "*" filter, unlike the project and namespace entries
            // above.
            p.addPerformer(new object[] { "ChildEntities", "Model",
                            new ModelChildNodesPerformer() });

            //links
            p.addPerformer(new object[] { "Link", "Category_Link",
                           new DMLinkPerformer() });
            p.addPerformer(new object[] { "LinkReference", "Category_Link",
                           new LinkReferencePerformer() });

            // Registered for "Project", the same name the PostDelete and reload entries use, while
            // the two namespace entries use the "mt:" forms.
            p.addPerformer(new object[] { "ChildRefCollections", "Project",
                            new ChildRefCollectionsPerformer() });
            p.addPerformer(new object[] { "ChildRefCollections", "mt:Namespace",
                            new ChildRefCollectionsPerformer() });
            p.addPerformer(new object[] { "ChildRefCollections", "mt:design:Namespace",
                            new ChildRefCollectionsPerformer() });
            // Neither of these two performers has a filter.
            p.addPerformer(new object[] { "ChildReferences", new ChildReferencesPerformer() });
            p.addPerformer(new object[] { "RefCollection", new BasicRefCollectionPerformer() });

            //properties of references
            p.addPerformer(new object[] { "ReferenceProperty", null, "Category_Node",
                           new PropertiesPerformer() });
            p.addPerformer(new object[] { "ReferenceProperty", "UserSize",
                           new BooleanPropertyPerformer("UserSize") });
            p.addPerformer(new object[] { "ReferenceProperty", "location_set_by_user",
                           new BooleanPropertyPerformer("location_set_by_user") });
            // The color performers take a default. Background defaults to White and foreground to
            // Black.
            p.addPerformer(new object[] { "ReferenceProperty", "background_color",
                           new ColorPropertyPerformer("background_color",
                                                      Color.White) });
            p.addPerformer(new object[] { "ReferenceProperty", "foreground_color",
                           new ColorPropertyPerformer("foreground_color",
                                                      Color.Black) });
            p.addPerformer(new object[] { "ReferenceProperty", "bounds",
                           new PropertyPerformer("bounds") });
            p.addPerformer(new object[] { "ReferenceProperty", "3Dlook",
                           new BooleanPropertyPerformer("3Dlook") });
            p.addPerformer(new object[] { "ReferenceProperty", "$hidden",
                           new HiddenPropertyPerformer("$hidden") });
            p.addPerformer(new object[] { "ReferenceProperty", "LinkPoints",
                           new PropertyPerformer("LinkPoints") });
            p.addPerformer(new object[] { "ReferenceProperty", "@url",
                           new PropertyPerformer("@url") });
            p.addPerformer(new object[] { "ReferenceProperty", "$imported",
                           new ShortcutPropertyPerformer("$imported") });
            p.addPerformer(new object[] { "ReferenceProperty", "$referencedUin",
                           new ReferencedUinPropertyPerformer() });
            p.addPerformer(new object[] { "ReferenceProperty", "referenced_property",
                           new PropertyPerformer("referenced_property") });
            p.addPerformer(new object[] { "ReferenceProperty", "$member_order_number",
                           new PropertyPerformer("$member_order_number") });
            p.addPerformer(new object[] { "ReferenceProperty", "grd_on",
                           new BooleanPropertyPerformer("grd_on") });
            // Both gradient colors default to White. Mode and area use dedicated performers with
            // no arguments.
            p.addPerformer(new object[] { "ReferenceProperty", "grd_color_one",
                           new ColorPropertyPerformer("grd_color_one", Color.White) });
            p.addPerformer(new object[] { "ReferenceProperty", "grd_color_two",
                           new ColorPropertyPerformer("grd_color_two", Color.White) });
            p.addPerformer(new object[] { "ReferenceProperty", "grd_mode",
                           new GradientModePropertyPerformer() });
            p.addPerformer(new object[] { "ReferenceProperty", "grd_area",
                           new GradientAreaPropertyPerformer() });

            //references
            p.addPerformer(new object[] { "CreateReference", new ReferenceCreatePerformer() });
            p.addPerformer(new object[] { "DeleteReference", new ReferenceDeletePerformer() });
            // Moving references is allowed for nodes, links and diagrams, each through its own
            // instance of the same performer class.
            p.addPerformer(new object[] { "MoveReference", "Category_Node", new ReferenceMovePerformer() });
            p.addPerformer(new object[] { "MoveReference", "Category_Link", new ReferenceMovePerformer() });
            p.addPerformer(new object[] { "MoveReference", "Category_Diagram", new ReferenceMovePerformer() });

            //paste
            p.addPerformer(new object[] { "PASTE_TO_CLIPBOARD", new DMCopyCutPerformer() });
            p.addPerformer(new object[] { "Paste", new PastePerformer() });
            p.addPerformer(new object[] { "PasteShortcut", "Category_Diagram", new DMPasteShortcutPerformer() });
            p.addPerformer(new object[] { "PasteElement", "Category_Node", new DMPasteNodePerformer() });
            p.addPerformer(new object[] { "PasteElement", "Category_Diagram", new DiagramPastePerformer() });
            p.addPerformer(new object[] { "PasteElement", "Category_Link", new DMPasteLinkPerformer() });

            // Pasting a "mt:Namespace" is registered as auxiliary work. A "mt:design:Namespace"
            // paste goes through the package paste performer.
            p.addPerformer(new object[] { "PasteElementAuxiliary", "mt:Namespace", new PasteNodeAuxPerformer() });
            p.addPerformer(new object[] { "PasteElement", "mt:design:Namespace", new PackagePastePerformer() });

            //post delete
            p.addPerformer(new object[] { "PostDelete", "Category_Diagram", new PostDeleteDiagramPerformer() });
            p.addPerformer(new object[] { "PostDelete", "mt:Namespace", new PostDeletePackagePerformer() });
            p.addPerformer(new object[] { "PostDelete", "mt:design:Namespace", new PostDeletePackagePerformer() });
            p.addPerformer(new object[] { "PostDelete", "Project", new PostDeleteProjectPerformer() });

            //import
            p.addPerformer(new object[] { "ReloadElementAuxiliary", "Project", new ProjectAuxReloadPerformer() });
            // The main project reload carries null and then "design" as filters. The auxiliary
            // reload above has only "Project".
            p.addPerformer(new object[] { "ReloadElement", "Project", null, "design",
                           new ProjectReloadPerformer() });

            //UUIN search
            p.addPerformer(new object[] { "FindElement", "design", new FindDesignElementPerformer() });
            p.addPerformer(new object[] { "FindElement", "uml", new FindDesignElementPerformer() });
            p.addPerformer(new object[] { "FindElement", "project", new FindDesignElementPerformer() });

            //updaters
            p.addNodeReferenceUpdater(new object[] { new NodeReferenceUpdater() });
            // A diagram-to-diagram node reference is given its own updater. The entry above has no
            // filter.
            p.addNodeReferenceUpdater(new object[] { "Category_Diagram", "Category_Diagram",
                                      new DiagramNodeReferenceUpdater() });
            p.addLinkReferenceUpdater(new object[] { new LinkReferenceUpdater() });
            p.addReferenceCollectionUpdater(new object[] { new ReferenceCollectionUpdater() });

            // All the entries above reach the manager here in one call. Anything added to p after
            // this line would not be loaded.
            ExtensionManagerAccess.Manager.Load(p);

            //search providers
            new ReferenceSearchProviderImpl();
            new LinkSearchProviderImpl();

            // Called last, after the provider and search providers are set up.
            FolderWatcher.registerSelf();
        }
    }
}
