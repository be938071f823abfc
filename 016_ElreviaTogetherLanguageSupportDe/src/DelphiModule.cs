/*
 * Registers Delphi language support with the host's extension manager by building extension
 * providers and handing each one to ExtensionManagerAccess.Manager.Load. OnPreload loads the model
 * metadata and every model performer, OnLoad adds images and the action, property and diagram
 * providers, and OnPostload attaches a signature helper. Every provider is created with the same
 * GROUP string. The performer tables map a string action kind and element kinds to performer
 * instances, and some instances are shared across several rows.
 */
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.LanguageSupport.Delphi.ModelPerformers;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using CommonChildren = Elrevia.Together.ModelPerformers.Children;
using CommonCreate = Elrevia.Together.ModelPerformers.Create;
using CommonInplace = Elrevia.Together.ModelPerformers.Properties.Inplace;
using CommonProperties = Elrevia.Together.ModelPerformers.Properties;
using DelphiChildren = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Children;
using DelphiCreate = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create;
using DelphiDelete = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Delete;
using DelphiInplace = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace;
using DelphiLink = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Link;
using DelphiPaste = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Paste;
using DelphiProperties = Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties;
using MsilSignatureHelper = Elrevia.Together.LanguageSupport.MSIL.Interaction.SignatureHelper;
using UmlPerformers = Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers;

namespace Elrevia.Together.LanguageSupport.Delphi
{
	/// <summary>
	/// Plugin entry point whose lifecycle overrides split registration into three stages, each of
	/// which hands finished providers to the extension manager.
	/// </summary>
	public class DelphiModule : TogetherPlugin
	{
		/// <summary>
		/// Group key passed to every provider this plugin creates, so all of its extensions are
		/// registered under one name.
		/// </summary>
		private const string GROUP = "Module.LanguageSupport.Delphi";

		public DelphiModule()
		{
		}

		/// <summary>
		/// Metadata and performers are loaded before the base class runs its own preload step.
		/// </summary>
		public override void OnPreload()
		{
			LoadMetadata();
			base.OnPreload();
		}

		/// <summary>
		/// Loaded works as a one-shot guard, and it is set before any work starts. A second call
		/// returns at once, so the resources and the three providers are not loaded twice. If
		/// LoadResources or Load throws, later calls still return early and do not retry.
		/// </summary>
		public override void OnLoad()
		{
			if (Loaded)
				return;
			Loaded = true;
			LoadResources();
			// The three providers are passed in one array and loaded in a single call, and each
			// one is built with the shared GROUP.
			ExtensionManagerAccess.Manager.Load(new IExtensionProvider[]
			{
				new Actions.DelphiActionExtensionProvider(GROUP),
				new Properties.DelphiPropertyExtensionProvider(GROUP),
				new Diagram.DiagramProvider(GROUP)
			});
		}

		public override void OnPostload()
		{
			// Delphi elements reuse the MSIL signature helper, which is registered under the
			// "delphi" key. This happens before the base postload step runs.
			SignatureProcessor.Instance.AddSignatureHelper("delphi", new MsilSignatureHelper());
			base.OnPostload();
		}

		/// <summary>
		/// Images are resolved from the executing assembly, so the named image resources must be
		/// embedded in this module's assembly.
		/// </summary>
		private void LoadResources()
		{
			ResourceExtensionProvider resources = new ResourceExtensionProvider(GROUP, System.Reflection.Assembly.GetExecutingAssembly());
			// This project entry has four elements and includes "delphi", while the two module
			// entries below have three. The "mt:Module" kind appears twice, with different first
			// elements ("GreenSmall" and "TransparentSmall") and different image names.
			resources.addImageResource(new object[] { "GreenSmall", "Project", "delphi", "tb_delphi_project16" });
			resources.addImageResource(new object[] { "GreenSmall", "mt:Module", "tb_module16" });
			resources.addImageResource(new object[] { "TransparentSmall", "mt:Module", "tran_module16" });
			ExtensionManagerAccess.Manager.Load(resources);
		}

		/// <summary>
		/// Builds one model provider, adds eleven metadata objects, fills it through the four
		/// Register methods, and loads it once at the end.
		/// </summary>
		private void LoadMetadata()
		{
			ModelExtensionProvider model = new ModelExtensionProvider(GROUP);
			model.addMetaData(new ModuleData());
			model.addMetaData(new DefaultClassDiagramData());
			model.addMetaData(new ClassDiagramData());
			model.addMetaData(new ClassHelperData());
			model.addMetaData(new ClassOfData());
			model.addMetaData(new ProjectData());
			model.addMetaData(new PackageData());
			model.addMetaData(new StructData());
			model.addMetaData(new ClassData());
			model.addMetaData(new AssociationClassData());
			model.addMetaData(new AssociationClassLinkAspectData());

			// Every performer is added to the same provider before the single Load call below, so
			// metadata and performers arrive at the manager together.
			RegisterCreatePerformers(model);
			RegisterPropertyPerformers(model);
			RegisterInplacePerformers(model);
			RegisterStructurePerformers(model);

			ExtensionManagerAccess.Manager.Load(model);
		}

		/// <summary>
		/// Each row is an object array passed positionally, and its length varies by row. Most rows
		/// carry "delphi" before the performer instance, which is always the last element.
		/// </summary>
		private static void RegisterCreatePerformers(ModelExtensionProvider model)
		{
			model.addPerformer(new object[] { "Create", "mt:Module", "Project", null, null, "delphi", new DelphiCreate.DelphiCreateModulePerformer() });
			model.addPerformer(new object[] { "Create", "rc:Typedef", null, null, null, "delphi", new DelphiCreate.DelphiCreateTypedefPerformer() });
			// ClassHelper and ClassOf each get their own new instance of the same performer type.
			model.addPerformer(new object[] { "Create", "rc:ClassHelper", null, null, null, "delphi", new DelphiCreate.FakeCreatePerformer() });
			model.addPerformer(new object[] { "Create", "rc:ClassOf", null, null, null, "delphi", new DelphiCreate.FakeCreatePerformer() });
			model.addPerformer(new object[] { "Create", "mt:Module", "mt:Namespace", null, null, "delphi", new DelphiCreate.DelphiCreateModulePerformer() });
			model.addPerformer(new object[] { "Create", "mt:Attribute", "mt:Module", null, null, "delphi", new CommonCreate.CreateAttributePerformer() });
			model.addPerformer(new object[] { "Create", "mt:Operation", "mt:Module", null, null, "delphi", new CommonCreate.CreateOperationPerformer() });
			// This row and the next have only four elements and no "delphi" entry. They pair link
			// kinds with "mt:Module" directly, using the UML and common create performers.
			model.addPerformer(new object[] { "Create", "Dependency Link", "mt:Module", new UmlPerformers.DependencyLinkCreatePerformer() });
			model.addPerformer(new object[] { "Create", "Association Link", "mt:Module", new CommonCreate.CreateAssociationLinkPerformer() });
			// Four link kinds (sc and design, generalization and implementation) on "rc:Interface"
			// all use the same performer class, with a separate instance per row.
			model.addPerformer(new object[] { "Create", "rc:sc:GeneralizationLink", "rc:Interface", null, null, "delphi", new DelphiCreate.DelphiInterfaceCreateGeneralizationLinkPerformer() });
			model.addPerformer(new object[] { "Create", "rc:sc:ImplementationLink", "rc:Interface", null, null, "delphi", new DelphiCreate.DelphiInterfaceCreateGeneralizationLinkPerformer() });
			model.addPerformer(new object[] { "Create", "rc:design:GeneralizationLink", "rc:Interface", null, null, "delphi", new DelphiCreate.DelphiInterfaceCreateGeneralizationLinkPerformer() });
			model.addPerformer(new object[] { "Create", "rc:design:ImplementationLink", "rc:Interface", null, null, "delphi", new DelphiCreate.DelphiInterfaceCreateGeneralizationLinkPerformer() });
			// DispInterface creation is registered once for "mt:Namespace" and once for
			// "mt:Project", both without a "delphi" element.
			model.addPerformer(new object[] { "Create", "rc:DispInterface", "mt:Namespace", new DelphiCreate.CreateDispInterfacePerformer() });
			model.addPerformer(new object[] { "Create", "rc:DispInterface", "mt:Project", new DelphiCreate.CreateDispInterfacePerformer() });
			// The first row has no owner kind. The second names "rc:DispInterface" as the owner
			// and uses a dispinterface-specific performer.
			model.addPerformer(new object[] { "Create", "rc:Property", null, null, null, "delphi", new DelphiCreate.DelphiCreatePropertyPerformer() });
			model.addPerformer(new object[] { "Create", "rc:Property", "rc:DispInterface", null, null, "delphi", new DelphiCreate.DispinterfaceCreatePropertyPerformer() });
			model.addPerformer(new object[] { "Create", "rc:Constructor", null, null, null, "delphi", new DelphiCreate.DelphiCreateConstructorPerformer() });
			model.addPerformer(new object[] { "Create", "rc:Enum", null, null, null, "delphi", new CommonCreate.DelphiCreateEnumPerformer() });
		}

		/// <summary>
		/// Property rows have five elements: the action, an optional property name, the element
		/// kind, a slot that is usually null, "delphi" and the performer. A null property name
		/// leaves the row unqualified by a specific property.
		/// </summary>
		private static void RegisterPropertyPerformers(ModelExtensionProvider model)
		{
			model.addPerformer(new object[] { "CProperty", null, "mt:Interface", null, "delphi", new DelphiProperties.DelphiInterfacePropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Operation", null, "delphi", new DelphiProperties.DelphiOperationPropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Attribute", null, "delphi", new DelphiProperties.DelphiAttributePropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Constructor", null, "delphi", new DelphiProperties.DelphiConstructorPropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Property", null, "delphi", new CommonProperties.PropertyPropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Delegate", null, "delphi", new DelphiProperties.DelphiDelegatePropertyPerformer() });
			// This row puts "mt:Module" in the slot where other rows hold null, and it carries no
			// "delphi" element.
			model.addPerformer(new object[] { "CProperty", null, "rc:sc:AssociationLink", "mt:Module", new CommonProperties.AssociationLinkPropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "mt:Module", null, "delphi", new DelphiProperties.DelphiModulePropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", null, "Project", null, "delphi", new DelphiProperties.DelphiProjectPropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", "$generic_parameters_text", "mt:Class", null, "delphi", new DelphiInplace.DelphiParameterizedTypeParametersInplacePropertyPerformer() });

			// A single instance serves the four tag rows below: @stereotype, @author, @Since and
			// @associationAsClass, all on "rc:Attribute".
			DelphiProperties.DelphiAttributeMultiTagPropertyPerformer attributeMultiTag = new DelphiProperties.DelphiAttributeMultiTagPropertyPerformer();
			model.addPerformer(new object[] { "CProperty", "@stereotype", "rc:Attribute", null, "delphi", attributeMultiTag });
			model.addPerformer(new object[] { "CProperty", "@author", "rc:Attribute", null, "delphi", attributeMultiTag });
			model.addPerformer(new object[] { "CProperty", "@Since", "rc:Attribute", null, "delphi", attributeMultiTag });
			model.addPerformer(new object[] { "CProperty", "@associationAsClass", "rc:Attribute", null, "delphi", attributeMultiTag });

			model.addPerformer(new object[] { "CProperty", "$PropertyAccess", "rc:Property", null, "delphi", new DelphiProperties.DelphiPropertyAccessPropertyPerformer() });
		}

		/// <summary>
		/// Registers the in-place text performers ("$inplace_string") and UML parameter-text
		/// performers ("$UmlTextParams") for members and types.
		/// </summary>
		private static void RegisterInplacePerformers(ModelExtensionProvider model)
		{
			DelphiInplace.DelphiOperationInplacePropertyPerformer operationInplace = new DelphiInplace.DelphiOperationInplacePropertyPerformer();
			DelphiInplace.DelphiOperationUmlParamsPropertyPerformer operationUmlParams = new DelphiInplace.DelphiOperationUmlParamsPropertyPerformer();
			// The loop adds two rows for each of four operation-like kinds, eight rows in total.
			// All of them share the two instances created above.
			foreach (string owner in new string[] { "mt:Operation", "mt:Operator", "mt:Constructor", "mt:Destructor" })
			{
				model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", owner, null, null, "delphi", operationInplace });
				model.addPerformer(new object[] { "CProperty", "$UmlTextParams", owner, null, "delphi", operationUmlParams });
			}

			model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", "mt:Property", null, null, "delphi", new DelphiInplace.DelphiPropertyInplacePropertyPerformer() });
			// Properties reuse the operation parameter-text instance, while delegates get their
			// own common delegate performer.
			model.addPerformer(new object[] { "CProperty", "$UmlTextParams", "mt:Property", null, "delphi", operationUmlParams });
			model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", "mt:Delegate", null, null, "delphi", new DelphiInplace.DelphiDelegateInplacePropertyPerformer() });
			model.addPerformer(new object[] { "CProperty", "$UmlTextParams", "mt:Delegate", null, "delphi", new CommonInplace.DelegateUmlParamsPropertyPerformer() });
			model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", "mt:Attribute", null, null, "delphi", new DelphiInplace.DelphiAttributeInplacePropertyPerformer() });

			DelphiInplace.DelphiClassInplacePropertyPerformer classInplace = new DelphiInplace.DelphiClassInplacePropertyPerformer();
			// One class in-place instance is shared by Class, Interface, Struct and Enum.
			foreach (string owner in new string[] { "mt:Class", "mt:Interface", "mt:Struct", "mt:Enum" })
				model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", owner, null, null, "delphi", classInplace });

			// Enum values use the static Instance from the common namespace instead of a new
			// object, unlike the typedef row below.
			model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", "mt:EnumValue", null, null, "delphi", CommonInplace.EnumValueInplacePropertyPerformer.Instance });
			model.addPerformer(new object[] { "ReferenceProperty", "$inplace_string", "mt:Typedef", null, null, "delphi", new CommonInplace.TypedefInplacePropertyPerformer() });
		}

		/// <summary>
		/// Registers child listing, linking, paste, pre-paste and delete performers.
		/// </summary>
		private static void RegisterStructurePerformers(ModelExtensionProvider model)
		{
			// Two child-entity performers are registered for "mt:Module", one for child nodes and
			// one for child links. Both rows are added.
			model.addPerformer(new object[] { "ChildEntities", "mt:Module", "delphi", new CommonChildren.ClassChildNodesPerformer() });
			model.addPerformer(new object[] { "ChildEntities", "mt:Module", "delphi", new DelphiChildren.DelphiModuleChildLinksPerformer() });
			model.addPerformer(new object[] { "ChildEntities", "mt:Project", "delphi", new DelphiChildren.DelphiProjectChildrenPerformer() });
			model.addPerformer(new object[] { "ChildEntities", "mt:Namespace", "delphi", new DelphiChildren.DelphiPackageChildrenPerformer() });
			// the design nodes a code package or the project holds (interaction containers, interactions), as design packages list them
			model.addPerformer(new object[] { "ChildEntities", "mt:Namespace", "delphi", new Elrevia.Together.ModelBasics.DesignPerformers.DMDiagramChildEntitiesPerformer() });
			model.addPerformer(new object[] { "ChildEntities", "mt:Project", "delphi", new Elrevia.Together.ModelBasics.DesignPerformers.DMDiagramChildEntitiesPerformer() });
			model.addPerformer(new object[] { "Link", "rc:design:AssociationLink", "mt:Module", new UmlPerformers.AssociationLinkPerformer() });
			model.addPerformer(new object[] { "Link", "rc:sc:GeneralizationLink", "rc:ClassHelper", "delphi", new DelphiLink.ClassHelperGeneralizationLinkPerformer() });
			// The pre-paste row has a null element kind in the second slot.
			model.addPerformer(new object[] { "PrePaste", null, "delphi", new DelphiPaste.PrePastePerformer() });
			model.addPerformer(new object[] { "Delete", "rc:Module", null, "delphi", new DelphiDelete.UnitDeletePerformer() });
			// Pasting a class into a class uses CSClassPastePerformer, which is referenced without
			// a namespace alias.
			model.addPerformer(new object[] { "PasteElement", "mt:Class", "mt:Class", "delphi", new CSClassPastePerformer() });

			// One unit-paste instance is shared by all eight pasted kinds listed below, and each
			// of them targets "rc:Module".
			DelphiPaste.UnitPastTypePerformer unitPaste = new DelphiPaste.UnitPastTypePerformer();
			foreach (string pasted in new string[] { "rc:ClassOf", "rc:ClassHelper", "rc:Class", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Module" })
				model.addPerformer(new object[] { "PasteElement", pasted, "rc:Module", "delphi", unitPaste });

			// Pasting a property into an interface uses its own performer, separate from the
			// unit-paste rows.
			model.addPerformer(new object[] { "PasteElement", "rc:Property", "rc:Interface", "delphi", new DelphiPaste.InterfacePropertyPastePerformer() });
		}
	}
}
