using com.elrevia.sapient.core;
using System;

namespace com.elrevia.sapient.internals.core
{
	/// <summary>
	/// Describes an extension.
	/// Extension IDs are for example:
	/// 
	/// com.elrevia.together.sapient.popup			Popup menu
	/// com.elrevia.together.sapient.service        Any kind of service
	///
	/// Extention Names can be localized by putting "%" in front of the name. Now the Plugin's strings are used to get the real name.
	/// 
	/// Extensions can have a runclass specified in the plugin.xml. Use the runclass to instantiate the Extension object.
	/// </summary>
	public class Extension:IExtensionDescriptor
	{
		/*
		* Sets the RunClass of the extension.
		* <param name="arg"> The RunClass name
		* <returns> RunClass name
		* </returns>
		*/
		public string RunClass
		{
			get
			{
				return runclass;
			}
			
			set
			{
				this.runclass = value;
			}
			
		}
		/*
		* Accesses the ID of the extension.
		* <returns> Extension ID
		* </returns>
		*/
		public string Id
		{
			get
			{
				return id;
			}
			
		}
		/*
		* Accesses the name of the extension.
		* <returns> Extension name
		* </returns>
		*/
		public string Name
		{
			get
			{
				return name;
			}
			
		}
		/*
		* Accesses the category of the extension.
		* <returns> Extension category
		* </returns>
		*/
		public string Category
		{
			get
			{
				return category;
			}
			
		}
		/*
		* Accesses the URL of the plugin, that contains this extension.
		* <returns> URL of the plugin.
		* </returns>
		*/
		public System.Uri Location
		{
			get
			{
				return plugin.Location;
			}
			
		}
		/*
		* Accesses the URL of the localized plugin, that contains this extension.
		* <returns> URL of the plugin.
		* </returns>
		*/
		public System.Uri LocalizedLocation
		{
			get
			{
				return plugin.LocalizedLocation;
			}
			
		}

		/*
		* Accesses the parameterregistry of the extension.
		* <returns> Parameter registry of the extension
		* </returns>
		*/
		public IParameterRegistry ParameterRegistry
		{
			get
			{
				return registry;
			}
			
		}

		/*
		* Accesses the plugin, that contains this extension.
		* <returns> The plugin
		* </returns>
		*/
		internal Plugin Plugin
		{
			get
			{
				return plugin;
			}
		}
		
		private string category;
		private string id;
		private string name;
		protected internal string runclass;
		protected internal ParameterRegistry registry;
		protected internal Plugin plugin;
		
		/*
		* Extension constructor
		* <param name="id"> Extension ID
		* </param>
		* <param name="name"> Extension name
		* </param>
		* <param name="category"> Extension category
		* </param>
		* <param name="registry"> Extension parameter registry
		* </param>
		*/
		internal Extension(string id, string name, string category, ParameterRegistry registry, string runclass, Plugin plugin)
		{
			this.id = id;
			this.name = name;
			this.category = category;
			this.registry = registry;
			this.runclass = runclass;
			this.plugin = plugin;
		}

		/*
		* Tries to find the given file in the storage space of the extension.
		* <returns> URL to the file or null
		* </returns>
		*/
		public System.Uri find(string path)
		{
			// Only a dot after the first character splits off an extension, so ".config" is passed
			// whole as the path with a null extension.
			int pos = path.LastIndexOf('.');
			if (pos > 0)
			{
				// The extension keeps its leading dot, for example "help/index.html" becomes
				// "help/index" and ".html".
				return plugin.find(path.Substring(0, pos), path.Substring(pos));
			}
			else
				return plugin.find(path, null);
		}

		/*
		* Uses the runclass to create an instance of an IExtension.
		* <returns> IExtension instance
		* </returns>
		*/
		public IExtension createExecutableExtension()
		{
			// This may trigger loading and initializing the owning plugin and everything it
			// imports.
			IExtension exec = plugin.createExtensionExecutable(this.runclass);
			if (exec == null)
			{
				// On failure the null is still returned to the caller after logging.
				StaticAnalyzer.Instance.log(3, "Extention.1", new object[] { name });
			}
			else
				exec.Parameters = registry;
			return exec;
		}
		/// <summary> Checks if the given object equals this object. This is before, when it
		/// equals the condition :
		/// (the object implements the IExtensionDescriptor) and its ID is the same 
		/// as the one of this object.
		/// 
		/// </summary>
		/// <param name="obj">
		/// </param>
		/// <returns> 
		/// </returns>
		public  override bool Equals(System.Object obj)
		{
			// Equality depends on the Id alone, so two descriptors with different names or plugins
			// but the same Id compare equal.
			if (obj is IExtensionDescriptor)
			{
				return Id.Equals(((IExtensionDescriptor) obj).Id);
			}
			return false;
		}
    }
}
