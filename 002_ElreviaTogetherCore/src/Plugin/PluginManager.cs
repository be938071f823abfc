/*
 * Loads plugin assemblies listed in an XML config under the install directory and takes their
 * plugins through staged lifecycle calls. Start reads the config into the static path table and
 * filters each assembly by IDE personality and license. It then creates every
 * TogetherPluginAttribute type, calls OnPreload, caches the instances by assembly path and, on
 * install, calls OnInstall. Launch later calls OnLoad and then OnPostload on the cached plugins of
 * one group, raising notifications between the stages. Start has to run before Launch, because
 * Launch only reaches plugins cached in htPlugins, and all of this state is static.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Diagnostics;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;

using VFS;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Notify;

using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Together.Core.Plugin {
	public sealed class PluginManager	{

		#region privat fields

		/// <summary>
		/// Maps a group key (ALL or one of KnownAttributes) to an ArrayList of absolute assembly
		/// paths; filled by GetPluginsPaths.
		/// </summary>
		static Hashtable htPluginPaths = new Hashtable();
		/// <summary>
		/// Maps an assembly path to the List&lt;ITogetherPlugin&gt; created from it in Start; an
		/// assembly with no plugin attribute gets no entry.
		/// </summary>
		static Hashtable htPlugins = new Hashtable();
		/// <summary>
		/// Records which groups Launch has already run, so each group runs at most once.
		/// </summary>
		static Dictionary<string, bool> dLoadStatus = new Dictionary<string, bool>(); 

		static string ALL_PLUGINS = "ALL";
		static string SCI_PLUGIN = "SciPlugin";
		static string DISABLE_FOR_CBUILDER = "DisableForCBuilder";
		static string DISABLE_FOR_DELPHI = "DisableForDelphi";
		static string ENABLE_FOR_APPMETHOD = "EnableForAppmethod";
		/// <summary>
		/// Flags read from each Plugin element; a path joins a flag's group only when the attribute
		/// value is exactly "True".
		/// </summary>
		static string[] KnownAttributes = new String[] {
														   SCI_PLUGIN,
														   DISABLE_FOR_CBUILDER,
														   DISABLE_FOR_DELPHI, 
														   ENABLE_FOR_APPMETHOD
													   };
		/// <summary>
		/// File name that GetPluginsConfigPath combines with &lt;install&gt;/Config;
		/// ServiceProviderBase reads the same file for its Service entries.
		/// </summary>
		static string PLUGINS_CONFIG = "Plugins.config";

		#endregion

		/// <summary>
		/// Affects only reads made afterwards, so it must be called before Start, and before
		/// service startup, to switch the config file.
		/// </summary>
		public static void SetPluginsConfig( string pluginsConfigName ) {
			PLUGINS_CONFIG = pluginsConfigName;
		}

		public static void Start() {
			Start(false);
		}

		public static void Start(bool Install)		{
			try {
				// Logic controlling the availability of services and plugins should be aware
				// of the locked/unlocked version in the shell.  Minimum test is done to see if Delphi/RAD 
				// Studio is loaded.
				bool bIsCBuilder = (ElreviaIDE.GetService(typeof(IOTAPersonalityService )) as IOTAPersonalityService)?.PersonalityExists(OTAIDEPersonalities.sDelphiPersonality) ?? true ;
				// Fixed at false, so the outer personality test below always passes and the
				// DisableForDelphi list is applied whenever it exists.
				bool bIsDelphi = false ;
				// When modeling is not enabled, only assemblies listed under EnableForAppmethod
				// are loaded.
				bool bIsAppmethod = !LicenseManager.IsModelingEnabled();

				GetPluginsPaths();
				ArrayList pluginAssembliesPathList = htPluginPaths[ALL_PLUGINS] as ArrayList;
				ArrayList cbuilderExcludedAssemblies = htPluginPaths[DISABLE_FOR_CBUILDER] as ArrayList;
				ArrayList delphiExcludedAssemblies = htPluginPaths[DISABLE_FOR_DELPHI] as ArrayList;
				ArrayList appmethodIncludedAssemblies = htPluginPaths[ENABLE_FOR_APPMETHOD] as ArrayList;
				foreach (string pluginAssemblyPath in pluginAssembliesPathList) {
					try {
						if (!File.Exists(pluginAssemblyPath)) {
							DebugMonitor.Trace(pluginAssemblyPath, "Assembly " + pluginAssemblyPath + " not found");
							continue;
						}
						// Example: with modeling disabled, <install>\bin\X.dll loads only if its
						// Plugin element has EnableForAppmethod="True", and it still goes through
						// the exclusion checks below; comparisons ignore case under the current
						// culture.
						bool skipAssemply = false;
						if ( bIsAppmethod ) {
							skipAssemply = true;
							foreach (string assembly in appmethodIncludedAssemblies) {
								if (pluginAssemblyPath.Equals(assembly, StringComparison.CurrentCultureIgnoreCase)) {
									skipAssemply = false;
									break;
								}
							}
							if ( skipAssemply ) {
								continue;
							}
						}
						if (!skipAssemply) {
							if (!bIsCBuilder || !bIsDelphi ) {
								if (!bIsCBuilder && cbuilderExcludedAssemblies != null) {
									foreach (string assembly in cbuilderExcludedAssemblies) {
										if (pluginAssemblyPath.Equals(assembly, StringComparison.CurrentCultureIgnoreCase)) {
											skipAssemply = true;
											break;
										}
									}
								}
								if (!bIsDelphi && delphiExcludedAssemblies != null) {
									foreach (string assembly in delphiExcludedAssemblies) {
										if (pluginAssemblyPath.Equals(assembly, StringComparison.CurrentCultureIgnoreCase)) {
											skipAssemply = true;
											break;
										}
									}
								}
								if (skipAssemply) {
									continue;
								}
							}
						}

						// Use GetAssemblyName to avoid locks on assemblies
						Assembly assm = Assembly.Load(AssemblyName.GetAssemblyName(pluginAssemblyPath));
						// Only attributes declared directly on the assembly are read; each one
						// names a plugin type, which is created through its parameterless
						// constructor.
						object[] plugins = assm.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
						if (plugins.Length > 0) {
							List<ITogetherPlugin> attributePlugins = new List<ITogetherPlugin>( plugins.Length );
							for (int i = 0; i < plugins.Length; ++i) {
								TogetherPluginAttribute attributePlugin = plugins[i] as TogetherPluginAttribute;
								if (attributePlugin != null) {
									object plugin = Activator.CreateInstance(attributePlugin.Plugin);
									ITogetherPlugin tPlugin = plugin as ITogetherPlugin;
									if (tPlugin != null) {
										// OnPreload runs right after construction; an instance
										// whose type does not implement ITogetherPlugin is dropped
										// without a trace.
										tPlugin.OnPreload();
										// cache and add the plugin to the list of plugins
										attributePlugins.Add(tPlugin);
									}
								}
							}
							// Cached even when empty, under the same path string that Launch later
							// looks up.
							htPlugins[pluginAssemblyPath] = attributePlugins;
						}
					}
					catch (Exception e) {
						// A failure in one assembly, such as a bad image or a throwing constructor
						// or OnPreload, is traced and the loop goes on to the next path; plugins
						// already built for that assembly are lost, because the cache write comes
						// last.
						DebugMonitor.TraceException(e, e);
					}
				}
			}
			catch (Exception e)	{
				DebugMonitor.TraceException(e, e);
			}

			// Without Install, startup ends after preloading with a PLUGIN_PRELOADED notification
			// and OnInstall is never called.
			if (!Install) {
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_PRELOADED, null));
				return;
			}

			// Each plugin's OnInstall runs in its own try, so one failing plugin does not stop the
			// others.
			foreach (List<ITogetherPlugin> plugins in htPlugins.Values) {
				foreach (ITogetherPlugin plugin in plugins) {
					try {
						plugin.OnInstall();
					}
					catch (Exception e) {
						DebugMonitor.TraceException(e, e);
					}
				}
			}

			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_REGISTERED, null));
		}

		public static void GetPluginsConfigPath(out string PluginConfigPath, out string InstallDirectory)	{
			InstallDirectory = PluginConfigAccess.getInstance().GetInstallationDirectory();
			// Example: install directory C:\App with the default name gives
			// C:\App\Config\Plugins.config.
			PluginConfigPath = Path.Combine(Path.Combine(InstallDirectory, "Config"), PLUGINS_CONFIG);
		}

		public static void LaunchSciPlugins()	{
			Launch(SCI_PLUGIN);
		}

		public static void Launch() {
			Launch(ALL_PLUGINS);
		}

		/// <summary>
		/// A group that was never launched counts as not loaded.
		/// </summary>
		static bool IsGroupLoaded(string group) {
			bool loadStatus = false;
			if( !dLoadStatus.TryGetValue( group, out loadStatus )) {
				return false;
			}
			return loadStatus;
		}

		static void Launch(string group) {

			// Once ALL has run, every later launch is a no-op; a group launched before ALL does
			// not block ALL, so its plugins get OnLoad and OnPostload again when ALL runs.
			if( IsGroupLoaded(group) 
				|| IsGroupLoaded(ALL_PLUGINS)) {
				return;
			}

			// Marked before any work, so a group whose list is missing, or whose plugins throw,
			// still counts as launched.
			dLoadStatus[group] = true;

			ArrayList pluginAssembliesPathList = htPluginPaths[group] as ArrayList;
			if (pluginAssembliesPathList == null) {
				return;
			}

			// Every plugin in the group gets OnLoad before any gets OnPostload; an exception
			// inside one assembly's list skips only that assembly's remaining plugins for this
			// stage.
			foreach (string pluginAssemblyPath in pluginAssembliesPathList) {
				try {
					// call all plugin on load
					List<ITogetherPlugin> plugins = htPlugins[pluginAssemblyPath] as List<ITogetherPlugin>;
					// Paths that were skipped or that failed in Start have no cache entry and are
					// passed over.
					if ( plugins == null ) {
						continue;
					}
					foreach (ITogetherPlugin plugin in plugins) {
						plugin.OnLoad();
					}
				}
				catch (Exception e) {
					DebugMonitor.TraceException(e, e);
				}
			}

			// Notifications go out only for the ALL group: PLUGIN_REGISTERED between the stages
			// and PLUGIN_LOADED after OnPostload.
			if( ALL_PLUGINS.Equals(group)) {
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_REGISTERED, null));
			}

			foreach (string pluginAssemblyPath in pluginAssembliesPathList) {
				try {
					// call all plugin on postload
					List<ITogetherPlugin> plugins = htPlugins[pluginAssemblyPath] as List<ITogetherPlugin>;
					if ( plugins == null ) {
						continue;
					}
					foreach (ITogetherPlugin plugin in plugins) {
						plugin.OnPostload();
					}
				}
				catch (Exception e) {
					DebugMonitor.TraceException(e, e);
				}
			}

			if( ALL_PLUGINS.Equals(group)) {
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.PLUGIN, PLUGIN_EVENTS.PLUGIN_LOADED, null));
			}
		}

		static void AddPathByAttribute(string attr, string path) {
			// Creates the group's list on first use; duplicate paths are kept.
			if (!htPluginPaths.ContainsKey(attr)) {
				htPluginPaths.Add(attr, new ArrayList());
			}
			((ArrayList)htPluginPaths[attr]).Add(path);
		}

		/// <summary>
		/// Get the path of the plugins
		/// </summary>
		static void GetPluginsPaths() {
			string PluginConfigPath, InstallDirectory;

			GetPluginsConfigPath(out PluginConfigPath, out InstallDirectory);
			if (File.Exists(PluginConfigPath)) {
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops the parser from fetching external resources, such as DTDs,
				// that the file references.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(PluginConfigPath);
				XmlNodeList xmlFileList = xmlDoc.GetElementsByTagName("Plugin");
				for (int i = 0; i < xmlFileList.Count; i++) {
					// RelativePath wins over FullPath when both are present.
					XmlNode node = xmlFileList[i].Attributes.GetNamedItem("RelativePath");
					if (node != null) {
						string path = Path.Combine(InstallDirectory, node.Value);
						AddPathByAttribute(ALL_PLUGINS, path);
						foreach (string attr in KnownAttributes) {
							if( !String.IsNullOrEmpty(attr) ) {
								XmlNode childNode = xmlFileList[i].Attributes.GetNamedItem(attr);
								// The match is case-sensitive, so "true" or "1" leaves the path
								// out of the group.
								if (childNode != null && bool.TrueString.Equals(childNode.Value)) {
									AddPathByAttribute(attr, path);
								}
							}
						}
					}
					else {
						// FullPath entries go only into ALL and ignore every flag, including
						// EnableForAppmethod, so they are never loaded when modeling is disabled.
						node = xmlFileList[i].Attributes.GetNamedItem("FullPath");
						if (node != null) {
							AddPathByAttribute(ALL_PLUGINS, node.Value);
						}
					}
				}
			}
		}
	}
}
