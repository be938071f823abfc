namespace Elrevia.Together.OpenAPI3.Extensibility
{
/// <summary>
/// This interface is to be implemented by every plugin.
/// </summary>
	public interface ITogetherPlugin
	{
		/// <summary>
		/// This method is called when the plugin is loaded. It can be used to initializa all proprietary resources,
		/// and also, to register the necessary listeners.
		/// </summary>
		void OnInstall ();
	
		/// <summary>
		/// This method is called when the plugin is loaded. It can be used to initializa all proprietary resources,
		/// and also, to register the necessary listeners.
		/// </summary>
		void OnLoad ();

		/// <summary>
		/// This method is called after all plugins were loaded (i.e the plugin is loaded before all the others plugins).
		/// It can be used to access to plugins properties contained in the plugin mapping file or set your plugin to execute before other plugins.
		/// </summary> 
		void OnPreload ();

		/// <summary>
		/// This method is called before all plugins are loaded (i.e the plugin is loaded after all the others plugins).
		/// It can be used to set your plugin to execute after other plugins. 
		/// </summary>
		void OnPostload ();

		/// <summary>
		/// This method is called when the plugin is unloaded. The methods must ensure that the plugin instance it is asked
		/// to release the resources allocated.
		/// </summary>
		void OnUnload ();

	}
}
