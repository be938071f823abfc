using System.Reflection;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.ModelView.Actions;
using Elrevia.Together.OpenAPI3.Notify;


namespace Elrevia.Together.ModelView {
	/// <summary>
	/// Plugin module of the ModelView.
	/// </summary>
	public class ModelViewModule:TogetherPlugin {
		private const string GROUP = "Module.ModuleView";

		/// <summary>
		/// Provides action extension setting
		/// </summary>
		public override void OnPreload() {
			// The action extension provider for this module's group is loaded before the base
			// preload runs.
			ExtensionManagerAccess.Manager.Load(new ModelViewActionsExtensionProvider(GROUP));
			base.OnPreload();
		}
		
		/// <summary>
		/// Marks the module as loaded
		/// </summary>
		public override void OnLoad() {
			// Repeated OnLoad calls return at once; the flag is set only on the first call.
			if (Loaded) {
				return;
			}

			Loaded = true;
		}
	}
}
