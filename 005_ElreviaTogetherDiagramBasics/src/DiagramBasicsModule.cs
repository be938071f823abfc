/*
 * Plugin entry point that passes extension providers to the extension manager. OnLoad loads three
 * providers in one batch, OnInstall loads only the actions provider, and OnPreload does nothing.
 */
namespace Elrevia.Together.Diagram.Basics
{
	using Elrevia.Together.OpenAPI3.Extensibility;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.Diagram.Basics.Actions;

	/// <summary>
	/// The plugin that loads the basic diagram extensions.
	/// </summary>
	public class DiagramBasicsModule : TogetherPlugin
	{
		/// <summary>
		/// Group name given to every provider built here, so that they all fall under the same
		/// group.
		/// </summary>
		private const string GROUP = "Module.Diagram.Basics";

		public override void OnPreload()
		{
		}

		public override void OnLoad()
		{
			IExtensionProvider[] providers = new IExtensionProvider[]
			{
				new Elrevia.Together.Diagram.Basics.Diagram.BasicDiagramExtensionProvider(GROUP),
				new DiagramActionsExtensionProvider(GROUP),
				new Elrevia.Together.Diagram.Basics.Properties.PropertyProvider(GROUP)
			};
			ExtensionManagerAccess.Manager.Load(providers);
		}

		public override void OnInstall()
		{
			IExtensionProvider provider = new DiagramActionsExtensionProvider(GROUP);
			ExtensionManagerAccess.Manager.Load(provider);
		}
	}
}
