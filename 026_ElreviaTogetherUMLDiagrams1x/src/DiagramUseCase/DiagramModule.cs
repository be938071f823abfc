/*
 * Registers the use case diagram with the extension manager in step with the plugin lifecycle.
 * OnPreload loads the metadata of element kinds, their children and their allowed links, then
 * calls the base preload. OnLoad runs its body once per instance through the Loaded flag. It loads
 * images, fills one model provider with performers and one diagram provider with viewmaps,
 * satellite viewmaps and a decorator, and passes both to the manager in a single Load call
 * together with new action and property providers. OnInstall loads an action provider alone. The
 * same kind strings, such as "Use Case", key the metadata, performers and viewmaps alike.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.UMLDiagrams1x.Common;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers;



namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase
{
   public class DiagramModule : TogetherPlugin
   {
      /// <summary>
      /// Group key given to every provider built in this class, so its images, metadata,
      /// performers, viewmaps, actions and properties are all loaded under one group.
      /// </summary>
      private const string GROUP = "Module.Diagram.UseCase";

      /// <summary>
      /// Each image entry is an array of style, kind and resource name, e.g. "GreenSmall", "Actor",
      /// "tb_actor16". Every node kind and the diagram get three styles.
      /// </summary>
      private void LoadResources()
      {
         // GetExecutingAssembly returns the assembly holding this code, so the named images are
         // tied to this plugin's assembly rather than to the host's.
         Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider resourcesProvider = new Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider(
                                                                                            GROUP,
                                                                                            System.Reflection.Assembly.GetExecutingAssembly());

         // Every node kind, Actor included, registers its 32-pixel image under "TransparentLarge".
         resourcesProvider.addImageResource(new Object[] { "TransparentLarge", "Actor", "actor32"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Actor", "tb_actor16"});
         resourcesProvider.addImageResource(new Object[] { "TransparentSmall", "Actor", "tran_actor16"});

         resourcesProvider.addImageResource(new Object[] { "TransparentLarge", "Extension Point", "extension_point32"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Extension Point", "tb_extension_point16"});
         resourcesProvider.addImageResource(new Object[] { "TransparentSmall", "Extension Point", "tran_extension_point16"});

         resourcesProvider.addImageResource(new Object[] { "TransparentLarge", "System Boundary", "system_boundary32"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "System Boundary", "tb_system_boundary16"});
         resourcesProvider.addImageResource(new Object[] { "TransparentSmall", "System Boundary", "tran_system_boundary16"});

         resourcesProvider.addImageResource(new Object[] { "TransparentLarge", "Use Case", "usecase32"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Use Case", "tb_usecase16"});
         resourcesProvider.addImageResource(new Object[] { "TransparentSmall", "Use Case", "tran_usecase16"});

         resourcesProvider.addImageResource(new Object[] { "TransparentLarge", "Use Case Diagram", "usecase_diagram32"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Use Case Diagram", "usecase_diagram16"});
         resourcesProvider.addImageResource(new Object[] { "TransparentSmall", "Use Case Diagram", "tran_usecase_diagram16"});

         // Extends and Includes links have only a GreenSmall image, and association and
         // generalization links get no image from this module.
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Extends Link", "tb_extends_link16"});
         resourcesProvider.addImageResource(new Object[] { "GreenSmall", "Includes Link", "tb_includes_link16"});

         // The provider is filled completely and then handed to the manager in one Load call.
         ExtensionManagerAccess.Manager.Load(resourcesProvider);
      }


      //==================================================================================================================
      private void LoadMetadata()
      {
         // Metadata for the diagram's own kinds plus Project and both package kinds, which gain
         // Actor, Use Case, System Boundary and Note as children; it is loaded from OnPreload, not
         // OnLoad.
         ModelExtensionProvider modelProvider = new ModelExtensionProvider(GROUP);
         modelProvider.addMetaData(new ModelPerformers.DiagramUseCaseData());
         modelProvider.addMetaData(new ModelPerformers.ActorData());
         modelProvider.addMetaData(new ModelPerformers.UseCaseData());
         modelProvider.addMetaData(new ModelPerformers.ExtensionPointData());
         modelProvider.addMetaData(new ModelPerformers.SystemBoundaryData());
         modelProvider.addMetaData(new ModelPerformers.ExtendsLinkData());
         modelProvider.addMetaData(new ModelPerformers.IncludesLinkData());
         modelProvider.addMetaData(new ModelPerformers.GeneralizationLinkData());
         modelProvider.addMetaData(new ModelPerformers.ProjectData());
         modelProvider.addMetaData(new ModelPerformers.PackageData());
         modelProvider.addMetaData(new ModelPerformers.DesignPackageData());
         ExtensionManagerAccess.Manager.Load(modelProvider);
      }


      /// <summary>
      /// Metadata is loaded before base.OnPreload runs. There is no Loaded check here, so each call
      /// builds and loads a new metadata provider.
      /// </summary>
      public override void OnPreload() {
         LoadMetadata();
         base.OnPreload();
      }

      //==================================================================================================================
      public override void OnLoad()
      {
         // Loaded makes the body run once per instance, and a repeat call returns at once. Because
         // the flag is set before any work, a later call does not retry a registration that failed
         // part way.
         if (Loaded)
         {
            return;
         }
         Loaded = true;

         LoadResources();

         ModelExtensionProvider modelProvider;
         // A separate ModelExtensionProvider under the same GROUP collects the performers; it
         // reaches the manager only in the final Load call.
         modelProvider = new ModelExtensionProvider(GROUP);

         #region Performers

         // Create performers are keyed by action and kind. The Extends and Includes ones refuse a
         // link from one use case to another when existing links of the same kind would close a
         // cycle.
         modelProvider.addPerformer(new Object[] {"Create", "Extension Point",new ModelPerformers.CreateExtensionPointPerformer()});
         modelProvider.addPerformer(new Object[] {"Create", "Extends Link",new ModelPerformers.ExtendsLinkCreatePerformer()});
         modelProvider.addPerformer(new Object[] {"Create", "Includes Link",new ModelPerformers.IncludeLinkCreatePerformer()});

         // These CProperty entries carry an extra slot, the association link kind, between a null
         // property name and the element kind; Actor and Use Case each get their own performer
         // instance.
         modelProvider.addPerformer(new Object[] {"CProperty", null, "rc:design:AssociationLink","Actor",new ModelPerformers.AssociationLinkPropertyPerformer()});
         modelProvider.addPerformer(new Object[] {"CProperty", null, "rc:design:AssociationLink","Use Case",new ModelPerformers.AssociationLinkPropertyPerformer()});
         modelProvider.addPerformer(new Object[] {"CProperty", "$abstract","Use Case", new BooleanPropertyPerformer("$abstract")});

         // One instance serves the $name property of five kinds; Extension Point has no $name
         // entry here.
         NotEmptyElementNamePropertyPerformer ne = new NotEmptyElementNamePropertyPerformer();
         modelProvider.addPerformer(new Object[] {"CProperty", "$name", "Use Case", ne});
         modelProvider.addPerformer(new Object[] {"CProperty", "$name", "Actor", ne});
         modelProvider.addPerformer(new Object[] {"CProperty", "$name", "System Boundary", ne});
         modelProvider.addPerformer(new Object[] {"CProperty", "$name", "Extends Link", ne});
         modelProvider.addPerformer(new Object[] {"CProperty", "$name", "Includes Link", ne});


         // Pasting a generalization link is registered only for Actor. The performer also requires
         // that the link's destination and the target container be the same kind, Actor or Use
         // Case.
         modelProvider.addPerformer(new Object[] {"PasteElement", "rc:design:GeneralizationLink", "Actor",new ModelPerformers.GeneralizationLinkPastePerformer()});

         // System Boundary background defaults to light grey, RGB 200, 200, 200 with full alpha.
         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "background_color", "System Boundary", new ColorPropertyPerformer("background_color", Color.FromArgb(200, 200, 200))});
         // The single DelegatingToEntityPropertyPerformer.Instance is shared by @label and
         // $condition here and by @label on Includes Link.
         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "@label", "Extends Link", DelegatingToEntityPropertyPerformer.Instance});
         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "$condition", "Extends Link", DelegatingToEntityPropertyPerformer.Instance});
         // Fetched once and shared by the two ConstantStringPropertyPerformer entries for extend
         // and includes.
         IResProvider resprovider = ResourcesAccess.ResManager.CallerResourceProvider();
         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "extend", "Extends Link", new ConstantStringPropertyPerformer("ExtendsLinkViewmap", resprovider)});
         // The three names here are kept equal to the three ReferenceProperty names registered for
         // Extends Link above.
         modelProvider.addPerformer(new Object[] {"ChildReferences", "Extends Link", new ChildPropertyReferencesPerformer(new String[] { "@label", "$condition", "extend" })});

         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "@label", "Includes Link", DelegatingToEntityPropertyPerformer.Instance});
         modelProvider.addPerformer(new Object[] {"ReferenceProperty", "includes", "Includes Link", new ConstantStringPropertyPerformer("IncludesLinkViewmap", resprovider)});
         // Likewise, the two names equal the Includes Link ReferenceProperty entries above.
         modelProvider.addPerformer(new Object[] {"ChildReferences", "Includes Link", new ChildPropertyReferencesPerformer(new String[] { "@label", "includes" })});

         #endregion

         #region Viewmaps

         DiagramExtensionProvider diagramProvider;
         // Viewmaps are keyed by kind. Extension Point reuses the generic SimpleInnerNodeViewmap,
         // and the association link entry alone adds the diagram kind as a second key.
         diagramProvider = new DiagramExtensionProvider(GROUP);
         diagramProvider.addViewmap(new Object[] {"Use Case Diagram",new DiagramViewmap()});
         diagramProvider.addViewmap(new Object[] {"Actor",new ActorViewmap()});
         diagramProvider.addViewmap(new Object[] {"Use Case",new UseCaseViewmap()});
         diagramProvider.addViewmap(new Object[] {"Extension Point",new SimpleInnerNodeViewmap()});
         diagramProvider.addViewmap(new Object[] {"System Boundary",new SystemBoundaryViewmap()});
         diagramProvider.addViewmap(new Object[] {"Extends Link",new ExtendsLinkViewmap()});
         diagramProvider.addViewmap(new Object[] {"Includes Link",new IncludesLinkViewmap()});
         // The communicates link is a design association link drawn on this diagram.
         diagramProvider.addViewmap(new Object[] {"rc:design:AssociationLink", "Use Case Diagram", new CommunicatesLinkViewmap()});

         // Each of the three link kinds with a viewmap gets the satellite viewmaps that its own
         // viewmap class lists.
         ViewmapRegistrationUtil.addSatelliteViewmaps(diagramProvider, "Extends Link", ExtendsLinkViewmap.getSatelliteViewmaps());
         ViewmapRegistrationUtil.addSatelliteViewmaps(diagramProvider, "Includes Link", IncludesLinkViewmap.getSatelliteViewmaps());
         ViewmapRegistrationUtil.addSatelliteViewmaps(diagramProvider, "rc:design:AssociationLink", CommunicatesLinkViewmap.getSatelliteViewmaps());

         // Only Use Case gets a shortcut icon decorator.
         diagramProvider.addDecorator(new Object[] {"ShortcutIcon", "Use Case", new UseCaseShortcutDecorator()});

         #endregion

         //==================================================================================================================
         ExtensionManagerAccess.Manager.Load(
                                             modelProvider,
                                             (new Actions.UseCaseDiagramActionsExtensionProvider(GROUP)),
                                             (new Properties.UseCaseDiagramPropertyProvider(GROUP)),
                                             diagramProvider);
      }
      //==================================================================================================================

      public override void OnInstall()
      {
         // Installation loads only a new actions provider, with no Loaded check and none of the
         // metadata, performers or viewmaps.
         ExtensionManagerAccess.Manager.Load(new Actions.UseCaseDiagramActionsExtensionProvider(GROUP));
      }
   }

}
