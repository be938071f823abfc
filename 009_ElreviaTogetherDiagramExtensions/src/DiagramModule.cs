using Elrevia.Together.DiagramExtensions.Actions;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramExtensions
{
	/// <summary>
	/// Diagram plugin main class.
	/// </summary>
	public class DiagramModule : TogetherPlugin
	{
		/// <summary>
		/// The group used for diagram extension
		/// </summary>
		private const string GROUP = "Module.Diagram.Extension";

		/// <summary>
		/// Registers the layout factory on the extension provider before that provider is loaded
		/// together with the actions.
		/// </summary>
		public override void OnLoad()
		{
			// Add here operations that must be executed when opening together

			// register extensions
			var diagramExtensionProvider = new DiagramExtensionProvider(GROUP);

			// register here all layout factories
			DiagramExtensionProvider provider = diagramExtensionProvider;
			// The factory is passed inside an object array, the form addLayoutFactory takes here.
			object[] objArray = {new DiagramLayoutFactory()};
			provider.addLayoutFactory(objArray);

			ExtensionManagerAccess.Manager.Load(new IExtensionProvider[] {new DiagramExtensionActionsProvider(GROUP), diagramExtensionProvider});
		}

		/// <summary>
		/// On install only the actions provider is loaded; the layout factory is registered on
		/// every load.
		/// </summary>
		public override void OnInstall()
		{   
			// Add here operations that must be executed the first time
			// you open together after you have added/updated this plugin.
			// - the first time you open Together after you have installed the plugin
			// - the first time you open Together after you have updated the plugin

			ExtensionManagerAccess.Manager.Load(new DiagramExtensionActionsProvider(GROUP));
		}
	}
}
