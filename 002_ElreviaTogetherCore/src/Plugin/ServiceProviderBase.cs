/*
 * Builds the IDE's service registry from the Service entries in the same config file that
 * PluginManager reads. Startup filters the listed assemblies by personality and license the way
 * plugin loading does. It then maps every interface named by each TogetherServiceAttribute to one
 * shared ImplementerFactory and starts the factories marked NeedStartup. AddService registers
 * services directly, and GetService resolves an interface through its factory to either a cached
 * singleton or a new object per call.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections;

using VFS;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Together.Core.Plugin	{
	internal sealed class ServiceProviderBase : ServiceProvider, IServiceProviderManager	{

		#region private fields

		/// <summary>
		/// Maps a group key (ALL or a KnownAttributes flag) to the absolute assembly paths read
		/// from the config.
		/// </summary>
		Hashtable htServicePaths = new Hashtable();

		/// <summary>
        ///  IDEServices managed by the ServiceProvider
		/// </summary>
		Hashtable m_Services = new Hashtable();

		/// <summary>
		/// List of IDEServices that need startup
		/// </summary>
		ArrayList m_ServicesToStartup = new ArrayList();

		static string ALL_SERVICES = "ALL";
		static string DISABLE_FOR_CBUILDER = "DisableForCBuilder";
		static string DISABLE_FOR_DELPHI = "DisableForDelphi";
		static string ENABLE_FOR_APPMETHOD = "EnableForAppmethod";
		/// <summary>
		/// Flags read from each Service element; a flag matches only with the exact value "True".
		/// </summary>
		static string[] KnownAttributes = new String[] {
															DISABLE_FOR_CBUILDER,
															DISABLE_FOR_DELPHI,
															ENABLE_FOR_APPMETHOD
													   };

		#endregion

		#region private helpers class

		/// <summary>
		/// Decides how one registration yields instances: a supplied object, a lazily created
		/// singleton, or a new object on every request.
		/// </summary>
		protected class ImplementerFactory {

			#region privates fields

			/// <summary>
			/// The type of the service that implements the service
			/// </summary>
			private readonly Type m_ImplementerType;

			/// <summary>
			/// The actual service implementer.
			/// It is null if not singleton
			/// </summary>
			private Object m_Implementer;

			/// <summary>
			/// Indicates if the service is a singleton
			/// </summary>
			private readonly bool m_Singleton;

			#endregion

			#region constructors

			/// <summary>
			/// Constructor for an explicit service implementer (Singleton)
			/// </summary>
			/// <param name="Implementer">The service implementer (singleton)</param>
			public ImplementerFactory(Object Implementer) {
				// The supplied object is used as given, so every GetService call returns this same
				// instance.
				if (Implementer == null)
					throw new System.ArgumentNullException("Implementer");
				m_Implementer = Implementer;
				m_Singleton = true;
			}

			/// <summary>
			/// Constructor for an implicit service implementer (instantiated at every GetService call)
			/// </summary>
			/// <param name="ImplementerType">The service implementer type implicit</param>
			/// <param name="Singleton">Indicates if the service is a singleton</param>
			public ImplementerFactory(Type ImplementerType, bool Singleton) {
				// No instance is made here; creation waits for StartupService or the first
				// Implementer read.
				if ((System.Type)null == ImplementerType)
					throw new System.ArgumentNullException("ImplementerType");

				m_Singleton = Singleton;
				m_ImplementerType = ImplementerType;
			}

			#endregion

			/// <summary>
			/// Triggers the singleton instantiation
			/// </summary>
			internal void StartupService() {
				// A singleton caches the new instance for later reads; for a non-singleton the
				// instance is created and dropped, so only its constructor's side effects remain.
				if (m_Implementer == null) {
					Object instance = Activator.CreateInstance(m_ImplementerType);
					if (m_Singleton) {
						m_Implementer = instance;
					}
				}
			}

			internal Object Implementer {
				get {
					// A non-singleton gets a fresh instance from the parameterless constructor on
					// every read.
					if (!m_Singleton) {
						return Activator.CreateInstance(m_ImplementerType);
					}

					// The first read creates the singleton if StartupService has not already done
					// so.
					if (m_Implementer == null) {
						m_Implementer = Activator.CreateInstance(m_ImplementerType);
					}

					return m_Implementer;
				}
			}
		}
		#endregion

		#region private operations

		void AddPathByAttribute(string attr, string path) {
			if (!htServicePaths.ContainsKey(attr)) {
				htServicePaths.Add(attr, new ArrayList());
			}
			(htServicePaths[attr] as ArrayList).Add(path);
		}

		/// <summary>
		/// A missing group yields a new empty list, so Startup can call IndexOf and Contains on
		/// every group without null checks.
		/// </summary>
		ArrayList GetPathListByAttribute(string attr) {
			if (htServicePaths.ContainsKey(attr)) {
				return (htServicePaths[attr] as ArrayList);
			}
			return new ArrayList();
		}

		string[] GetServicesPaths() {
			string ServiceConfigPath, InstallDirectory;
			PluginManager.GetPluginsConfigPath(out ServiceConfigPath, out InstallDirectory);
			// Stays null when the config file is absent.
			string[] pathStrings = null;
			if (File.Exists(ServiceConfigPath)) {
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(ServiceConfigPath);
				XmlNodeList xmlFileList = xmlDoc.GetElementsByTagName("Service");
				// An entry with neither RelativePath nor FullPath leaves a null slot; Startup
				// ignores this array and works from htServicePaths.
				pathStrings = new string[xmlFileList.Count];
				for (int i = 0; i < xmlFileList.Count; i++) {
					XmlNode node = xmlFileList[i].Attributes.GetNamedItem("RelativePath");
					if (node != null) {
						string path = Path.Combine(InstallDirectory, node.Value);
						pathStrings[i] = path;
						AddPathByAttribute(ALL_SERVICES, path);
						foreach (string attr in KnownAttributes) {
							if (!String.IsNullOrEmpty(attr)) {
								XmlNode childNode = xmlFileList[i].Attributes.GetNamedItem(attr);
								if (childNode != null && bool.TrueString.Equals(childNode.Value)) {
									AddPathByAttribute(attr, path);
								}
							}
						}
					}
					else {
						// FullPath entries join only ALL, so no flag applies to them and they are
						// skipped when modeling is disabled.
						node = xmlFileList[i].Attributes.GetNamedItem("FullPath");
						if (node != null) {
							AddPathByAttribute(ALL_SERVICES, node.Value);
							pathStrings[i] = node.Value;
						}
					}
				}
			}
			return pathStrings;
		}
		#endregion

		public void Startup() {
			try {
				// True when the personality service is unavailable, otherwise whether the Delphi
				// personality exists; because bIsDelphi stays false, DisableForDelphi paths are
				// always skipped.
				bool bIsCBuilder = (ElreviaIDE.GetService(typeof(IOTAPersonalityService)) as IOTAPersonalityService)?.PersonalityExists(OTAIDEPersonalities.sDelphiPersonality) ?? true;
				bool bIsDelphi = false;
				bool bIsAppmethod = !Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsModelingEnabled();
				GetServicesPaths();
				ArrayList servicesAssembliesPathList = GetPathListByAttribute(ALL_SERVICES);
				ArrayList cbuilderExcludedAssemblies = GetPathListByAttribute(DISABLE_FOR_CBUILDER);
				ArrayList delphiExcludedAssemblies = GetPathListByAttribute(DISABLE_FOR_DELPHI);
				ArrayList appmethodIncludedAssemblies = GetPathListByAttribute(ENABLE_FOR_APPMETHOD);
				foreach (string servicesAssembliesPath in servicesAssembliesPathList) {
					try {
						if (!File.Exists(servicesAssembliesPath)) {
							DebugMonitor.Trace(this, "Assembly " + servicesAssembliesPath + " not found");
							continue;
						}
						// Matching here is case-sensitive ordinal string equality, unlike
						// PluginManager's case-insensitive checks; both lists hold the same
						// Path.Combine results, so equal entries match.
						if (bIsAppmethod && !appmethodIncludedAssemblies.Contains(servicesAssembliesPath)) {
							continue;
						}
						if (!bIsCBuilder || !bIsDelphi) {
							if (!bIsCBuilder && cbuilderExcludedAssemblies.IndexOf(servicesAssembliesPath) >= 0) {
								continue;
							}
							if (!bIsDelphi && delphiExcludedAssemblies.IndexOf(servicesAssembliesPath) >= 0) {
								continue;
							}
						}
						// Use GetAssemblyName to avoid locks on assemblies
						Assembly assm = Assembly.Load(AssemblyName.GetAssemblyName(servicesAssembliesPath));
						object[] TogetherService = assm.GetCustomAttributes(typeof(TogetherServiceAttribute), false);
						// One factory serves all interfaces of an attribute, so a singleton is one
						// instance shared across those interfaces.
						foreach (TogetherServiceAttribute Service in TogetherService) {
							try {
								ImplementerFactory ImpFactory = new ImplementerFactory(Service.Description.ImplementerType, Service.Description.IsSingleton);
								foreach (Type InterfaceType in Service.Interfaces) {
									// Hashtable.Add throws for an interface that is already
									// registered; the catch then drops the rest of this attribute
									// and keeps the interfaces mapped before it.
									m_Services.Add(InterfaceType, ImpFactory);
								}
								if (Service.Description.NeedStartup) {
									m_ServicesToStartup.Add(ImpFactory);
								}
							}
							catch (Exception e) {
								DebugMonitor.TraceException(this, e);
							}
						}
					}
					catch (Exception e) {
						DebugMonitor.TraceException(this, e);
					}
				}

				// Factories start in registration order, including those queued earlier by
				// AddService with NeedStartup; a failure is traced and the rest still start.
				foreach (ImplementerFactory Handler in m_ServicesToStartup) {
					try {
						Handler.StartupService();
					}
					catch (Exception e) {
						DebugMonitor.TraceException(this, e);
					}
				}

				// clear the memory
				m_ServicesToStartup.Clear();
				// The list is released after this single pass, so startup requests count only when
				// made before Startup.
				m_ServicesToStartup = null;
			}
			catch (Exception e) {
				DebugMonitor.TraceException(this, e);
			}
		}

		#region IServiceProviderManager Membres

		public void AddService(Type ServiceType, Object Implementer) {
			if ((System.Type)null == ServiceType)
				throw new System.ArgumentNullException("ServiceType");
			if (Implementer == null)
				throw new System.ArgumentNullException("Implementer");

			// Like every registration here, it throws ArgumentException when ServiceType is
			// already registered.
			m_Services.Add(ServiceType, new ImplementerFactory(Implementer));
		}

		public void AddService(Type ServiceType, Type ImplementerType, bool Singleton, bool NeedStartup) {
			if ((System.Type)null == ServiceType)
				throw new System.ArgumentNullException("ServiceType");
			if ((System.Type)null == ImplementerType)
				throw new System.ArgumentNullException("ImplementerType");

			ImplementerFactory Handler = new ImplementerFactory(ImplementerType, Singleton);
			m_Services.Add(ServiceType, Handler);
			// The instance is created only when Startup runs the queued factories.
			if (NeedStartup)
				m_ServicesToStartup.Add(Handler);
		}

		#endregion

		public override Object GetService(System.Type ServiceType) {
			if ((System.Type)null == ServiceType)
				throw new System.ArgumentNullException("ServiceType");

			// The Hashtable indexer yields null for an unknown type, so an unregistered service
			// returns null instead of throwing.
			ImplementerFactory handler = m_Services[ServiceType] as ImplementerFactory;
			if (handler == null)
				return null;
			return handler.Implementer;
		}
	}
}
