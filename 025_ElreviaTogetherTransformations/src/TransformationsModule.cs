using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.Transformations.TransformToSource;
using Elrevia.Together.Transformations.Actions;

namespace Elrevia.Together.Transformations
{
    /// <summary>
    /// Plug-in class to the TogetherSolo IDE.
    /// </summary>
    public class TransformationsModule : TogetherPlugin  
    {
		/// <summary>
		/// Group id handed to the action extension provider on both load and install.
		/// </summary>
		private const string GROUP = "Module.Transformations";

		/// <summary>
		/// This method is called by the TogetherSolo IDE when the module is loaded.
		/// </summary>
		public override void OnLoad()
		{
			//registering toolbar, menu & shortcuts
			ExtensionManagerAccess.Manager.Load(
				new TransformationsActionExtensionProvider(
					GROUP
				)
			);
			// Providers are initialized on load only, not on install. The DelphiProviders instance
			// is not kept, so any effect must come from its constructor.
			ProvidersInitialize.DoInitialize();  // init language providers needed for transformations
            new DelphiProviders();
		}

		/// <summary>
		/// This method is called when the module is installed.
		/// </summary>
		public override void OnInstall()
		{
			ExtensionManagerAccess.Manager.Load(
				new TransformationsActionExtensionProvider(
					GROUP
				)
			);
		}
    }
}
