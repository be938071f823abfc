using System;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.util;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Threading;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.internals.core
{
	/// <summary>
	/// Class that describes a plugin from the pluginmanager's pluginlist..
	/// This class is used to create an instance of a plugin's runclass and accessing its extensions.
	/// </summary>
	public class Plugin
	{
		internal string Id
		{
			get
			{
				return id;
			}
		}

		private string Name
		{
			get
			{
				return name;
			}
		}

		/*
		* Accesses URL of the plugin.
		* <returns> URL of plugin.
		* </returns>
		*/
		internal Uri Location
		{
			get
			{
				return location;
			}
		}

		/*
		* Accesses URL of the localized plugin.
		* <returns> URL of plugin.
		* </returns>
		*/
		internal Uri LocalizedLocation
		{
			get
			{
				return localizedLocation;
			}
			
		}
		
		private Uri URL
		{
			get
			{
				try
				{
					// The library path is joined by string concatenation, so location must not
					// already end in a slash to avoid a double separator.
					return new Uri(location+"/"+library);
				}
				catch (UriFormatException uriFormatException)
				{
					StaticAnalyzer.Instance.log(3, "Plugin.1", new object[] { name, library }, uriFormatException);
					return null;
				}
			}
		}

		private PluginLoader Loader
		{
			get
			{
				if (loader == null)
				{
				    // A loader built here has no imports; they are resolved when this plugin is
				    // initialized.
				    loader = new PluginLoader(URL, new PluginLoader[0]);
				    loaderWithoutImports = true;
				}
				return loader;
			}
		}

		private PluginManager pluginManager;
		private Uri location;
		private Uri localizedLocation;
		private PluginLoader loader;
		private bool loaderWithoutImports;
		private IPlugin executable;
		private PropertyLoader resourceBundle;
		private bool initialized;
		private ArrayList extensions = new ArrayList();
		
		private string id;
		private string name;
		private string library;
		private string runclass;
		private ArrayList requires;

		/*
		* Constructor
		* <param name="id"> Plugin ID
		* </param>
		* <param name="name"> Plugin name
		* </param>
		* <param name="version"> Plugin version
		* </param>
		* <param name="library"> Plugin Library
		* </param>
		* <param name="base"> Base URL of the plugin
		* </param>
		* <param name="loader"> Plugin Loader
		* </param>
		* <param name="resourceBundle"> Resource bundle
		* </param>
		*/
		public Plugin(PluginManager pluginManager, Uri location, Uri localizedLocation, string id, string name, string version, string library, string runclass, ArrayList requires, PluginLoader loader, PropertyLoader resourceBundle)
		{
			this.pluginManager = pluginManager;
			this.location = location;
			this.localizedLocation = localizedLocation;
			this.id = id;
			this.library = library;
			this.runclass = runclass;
			this.requires = requires;
			this.loader = loader;
			this.resourceBundle = resourceBundle;
			// The name is translated last because getLocalizedString needs resourceBundle to be
			// set already.
			this.name = this.getLocalizedString(name);
		}
				
		/*
		* Tries to find the given file in the storage space of the plugin.
		* <returns> URL to the file or null
		* </returns>
		*/
		internal Uri find(string path, string extention)
		{
			Uri result = null;
			CultureInfo locale = Thread.CurrentThread.CurrentCulture;
			if (localizedLocation != null)
			{
				// A localized copy of a file wins over the base copy when both exist.
				result = find(localizedLocation, path, locale, extention);
			}
			if (result == null)
			{
				result = find(location, path, locale, extention);
			}
			if (result == null)
			{
				try
				{
					// When neither copy exists on disk, a URI under the base location is still
					// returned, so callers get null only when the URI cannot be built.
					result = new Uri(location, path+extention);
				}
				catch (UriFormatException)
				{
				}
			}
			return result;
		}
		
		private static Uri find(Uri urlBase, string path, string extention)
		{
			Uri result = null;
			try
			{
				result = new Uri(urlBase, path+extention);
			    // The existence test reads the URI's path as a local file or directory, so this
			    // lookup only finds plugins stored on the local file system.
			    if (!(System.IO.File.Exists(new System.IO.FileInfo(result.LocalPath).FullName) || System.IO.Directory.Exists(new System.IO.FileInfo(result.LocalPath).FullName)))
					return null;
			}
			catch (UriFormatException)
			{
			}
			
			return result;
		}
		
		private static Uri find(Uri urlBase, string path, System.Globalization.CultureInfo locale, string extention)
		{
			// The culture is accepted but not used, so lookup does not vary by locale.
			return find(urlBase, path, extention);
		}
		
		/*
		* Adds an Extension to this plugin's extensions.
		* <param name="ext"> The extension to add.
		* </param>
		*/
		internal void addExtension(Extension ext)
		{
			extensions.Add(ext);
		}
		
		/*
		* Tries to create an executable extension by using the given runclass.
		* If the plugin is not initialized, then it is initialized.
		* <param name="runclass"> The extensions runclass
		* </param>
		* <returns> An executable extension.
		* </returns>
		*/
		internal IExtension createExtensionExecutable(string runclass)
		{
			if (!initialized)
			{
				this.initialize();
			}
			return (IExtension) createExecutable(runclass, typeof(IExtension));
		}
		
		/*
		* Tries to create an executable codeinspector by using the given runclass.
		* If the plugin is not initialized, then it is initialized.
		* <param name="runclass"> The extensions runclass
		* </param>
		* <returns> An executable extension.
		* </returns>
		*/
		internal ICodeInspector createCodeInspectorExecutable(string runclass)
		{
			if (!initialized)
			{
				this.initialize();
			}
			return (ICodeInspector) createExecutable(runclass, typeof(ICodeInspector));
		}
		
		/*
		* Shuts down the plugin
		*/
		internal void shutdown()
		{
			if (executable != null)
			{
				executable.shutdown();
			}
		}
	
		/*
		* Function that returns a string that belongs to a resource bundle id if there is one.
		*
		* <param name="stringId">  stringID or resource bundle identifier
		* </param>
		* <returns> the localized string
		* </returns>
		*/
		public string getLocalizedString(string stringId)
		{
			string id;
			
			// Only names beginning with "%" are looked up; a null stringId throws here when a
			// bundle is present.
			if (resourceBundle != null && stringId.StartsWith("%"))
			{
				
				// trim the leading '%'
				stringId = stringId.Substring(1);
				
				// get the resource translation
				try
				{
					id = resourceBundle.getString(stringId);
				}
				catch (MissingManifestResourceException missingResourceException)
				{
					StaticAnalyzer.Instance.log(3, "Plugin.7", new object[] { stringId }, missingResourceException);
					// On a missing key the name without its leading "%" is returned.
					return id = stringId;
				}
			}
			else
				id = stringId;
			
			return id;
		}
	
		/// <summary>Tries to initialize the plugin.
		/// The following happens:
		/// 1) Create a PluginLoader, if necessary
		/// 2) Create imports for the loader
		/// 3) Create a plugin executable defined in the class runclass
		/// </summary>
		private void  initialize()
		{
			if (initialized)
				return ;
			// initialized is set before the imported plugins are initialized so that a cycle back
			// to this plugin returns at once instead of recursing forever.
			initialized = true;
			if (loader == null || loaderWithoutImports)
				createLoader();
			if (runclass != null)
			{
				executable = (IPlugin) createExecutable(runclass, typeof(IPlugin));
				if (executable != null)
				{
					executable.startup();
				}
				else
					StaticAnalyzer.Instance.log(3, "Plugin.2", new object[] { Name });
			}
		}

		private void  createLoader()
		{
			Hashset imports = new Hashset();
			// imports always contains this plugin itself, so its own loader ends up in its import
			// list.
			addImports(imports);
			
			PluginLoader[] classLoaders = new PluginLoader[imports.Count];
			int i = 0;
			
			
			System.Collections.IEnumerator enumerator = imports.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Plugin p = (Plugin)enumerator.Current;
					classLoaders[i++] = p.Loader;
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if(disposable != null) disposable.Dispose();
			}

			loader.Imports = classLoaders;
			loaderWithoutImports = false;

			enumerator = imports.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Plugin p = (Plugin)enumerator.Current;
					// Initializing an imported plugin may start its own runclass, so dependencies
					// are started after their loaders are wired.
					p.initialize();
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if(disposable != null) disposable.Dispose();
			}
		}

		private void  addImports(Hashset imports)
		{
			// The set check stops cycles among required plugins, and each plugin is added once
			// however many paths reach it.
			if (!imports.Contains(this))
			{
				imports.Add(this);
				if (requires != null)
				{
					for (int i = 0; i < requires.Count; i++)
					{
						string id = ((string) requires[i]);
						// Requirements are named by extension Id, and the plugin owning that
						// extension is what gets imported.
						Extension ext = pluginManager.getExtension(id);
						if (ext == null)
						{
							StaticAnalyzer.Instance.log(3, "Plugin.3", new object[] { id, Id });
						}
						else
						{
							ext.Plugin.addImports(imports);
						}
					}
				}
			}
		}

		/// <summary>Instantiates an object given a class name. It makes sure that
		/// the object is an instance of the given interface.
		/// </summary>
		/// <param name="className">the creatable object
		/// </param>
		/// <param name="requiredClass">the required interface
		/// </param>
		/// <returns>  Object
		/// </returns>
		public System.Object createExecutable(string className, System.Type requiredClass)
		{
			// Without a loader nothing can be created; this is the case when initialization did
			// not create one.
			if (className == null || loader == null)
			    return null;
			    
			System.Type cls;
			try
			{
				cls = loader.loadClass(className);
			}
			catch (System.Exception e)
			{
				StaticAnalyzer.Instance.log(3, "Plugin.4", new object[] { className }, e);
				return null;
			}
			
			System.Object result;
			try
			{
				result = System.Activator.CreateInstance(cls);
			}
			catch (System.Exception e)
			{
				StaticAnalyzer.Instance.log(3, "Plugin.5", new object[] { className, e }, e);
				return null;
			}
			
			// The type is checked after construction, so a wrong runclass still runs its
			// constructor before being rejected.
			if (!requiredClass.IsInstanceOfType(result))
			{
				StaticAnalyzer.Instance.log(3, "Plugin.6", new object[] { className, requiredClass.FullName });
				return null;
			}
			return result;
		}
	}
}
