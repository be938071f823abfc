/*
 * Presents one IDE project (an IOTAProject) to the modeling layer as a platform project. It keeps
 * a cache of file objects keyed by lower-cased path, the project's references, and lazily read
 * compiler settings (defines, include paths, command line), and it passes IDE module and rename
 * events on to registered entity listeners. OnProjectOpened subscribes to the IDE project's
 * events. OnProjectClosing unsubscribes, clears the file cache and drops the IDE project, so
 * members that use it must not be called afterwards. Moves, deletes and includes turn IDE file
 * monitoring off while they work. CreateFile locks external-change notices so that its own add is
 * reported once, as an internal add. On an IDE modification, references are reconciled and each
 * cached setting is reread; a property-changed notice goes out for each setting that differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using VFS;
using Elrevia.Studio.Together.Impl.Project;

using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Interop;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Studio.Refactoring;
using System.Xml;
using Elrevia.Together.InternalAPI.Diagram;

using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Core.Plugin;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.InternalAPI.Util.Persistence;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.Together.Impl.Project
{
    /// <summary>
    /// Built around an IOTAProject. Other projects of the group are reached through
    /// Cashe.GetProject when project-dependency references are built, and Cashe.PlatformProjects is
    /// searched when checking whether a new file already exists anywhere.
    /// </summary>
    internal class PlatformProjectImpl : IIdeProject, VFS.PlatformProject, ITGProject
    {
		#region Getting referenced prj options of cur project
			/// <summary>
			/// Registry path under the current user's hive. In this class only the
			/// EXTENDED_INCLUDES value is read from it.
			/// </summary>
			protected const string REG_KEY_NAME = @"Software\Branetec\CppModeling";
            /// <summary>
            /// Static, so shared by every instance. It starts as true and is overwritten from the
            /// registry by the first constructor that runs.
            /// </summary>
            protected static bool EXTENDED_INCLUDES = true;
            /// <summary>
            /// Static guard, so the registry is read once for all instances rather than once per
            /// project.
            /// </summary>
            protected static bool RegKeysLoaded = false;
            /// <summary>
            /// Returns def when the key or the value is missing, because GetValue falls back to
            /// def. It also returns def when anything throws, which includes a stored value that is
            /// not a boxed bool and so fails the cast.
            /// </summary>
            protected static bool GetRegistryValue(string subkey, bool def)
            {
                bool res = def;
                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_NAME);
                    if (key != null)
                    {
                        res = (bool)key.GetValue(subkey, def);
                        key.Close();
                    }
                }
                catch {}            
                return res;
            }

		#endregion Getting referenced prj options of cur project


		#region Constants
		/// <summary>
		/// Used as the whole name of a shared support folder next to the project file, and as the
		/// prefix of the per-project name "ModelSupport_&lt;project&gt;".
		/// </summary>
		private const string SUPPORT_FOLDER_PREFIX = "ModelSupport";
		/// <summary>
		/// Appended to the project name to form the offline cache file in the project folder; for
		/// example, "Proj" gives "Proj.cache".
		/// </summary>
		private const string offlineCacheSuffix = ".cache";
		private const string OPTION_PROJECT_ISDELPHIDOTNET = "IsDelphiDotNet";
		private const string OPTION_ENVIRONMENT_BDSDIR = "BDSDIR";
		private const string PROP_DEFINES_CLASSIC_PRJ_FORMAT = "Defines";
		private const string PROP_DEFINES_MSBUILD_PRJ_FORMAT_1 = "Defines";
		private const string PROP_DEFINES_MSBUILD_PRJ_FORMAT_2 = "BCC_Defines";
		/// <summary>
		/// Read only when the GlobalIncludes option gives nothing.
		/// </summary>
		private const string PROP_INCLUDES_CLASSIC_PRJ_FORMAT = "bcc32.I.value";
		private const string PROP_INCLUDES_MSBUILD_PRJ_FORMAT_1 = "BCC_IncludePath";
		private const string PROP_INCLUDES_MSBUILD_PRJ_FORMAT_2 = "IncludePath";
		private const string PROP_INCLUDES_IDE_OPTIONS = "CppIncludePath";
		/// <summary>
		/// Takes priority over the classic include option in Includes.
		/// </summary>
		private const string PROP_FULL_PROJECT_INCLUDE_PATH = "GlobalIncludes";
		/// <summary>
		/// An option value equal to this string is treated as absent when defines and includes are
		/// read.
		/// </summary>
		private const string UNSUPPORTED_PROP_REPLY = "false";
		private const string PROP_CMD_LINE = "BCC32_CmdLine";
		#endregion

		#region Fields
        /// <summary>
        /// While true, external add, remove and rename notices are dropped, and external change
        /// notices are queued in myExternallyChangedFiles until UnlockExternalChanges replays them.
        /// </summary>
        private bool myLockExternalChanges = false;
        /// <summary>
        /// The file being created under the lock. Its queued change is skipped on unlock because it
        /// was already announced as an internal add.
        /// </summary>
        private string myLockingFilePath = null;

        /// <summary>
        /// Full names of files changed externally during a lock. A set, so repeated changes to one
        /// file are replayed once.
        /// </summary>
        private Hashset myExternallyChangedFiles = new Hashset();
        /// <summary>
        /// Cached project name. It is reset before and after a rename so that the next read picks
        /// up the IDE's new file name.
        /// </summary>
        private string myProjectName;
        private string myModelSupportPath;

        /// <summary>
        /// Maps lower-cased full paths to PlatformFileImpl objects. It is filled lazily by Files
        /// and by GetFile, and cleared when the project closes or support is removed.
        /// </summary>
        private Hashtable	fileCashe = new Hashtable();
        /// <summary>
        /// Listeners are notified in the order they were added. The Fire methods swallow each
        /// listener's exceptions, so one failing listener does not stop the rest.
        /// </summary>
        private readonly ArrayList	listeners = new ArrayList();

        /// <summary>
        /// True once Files has loaded the IDE modules into the cache. It is reset when nothing was
        /// loaded, on close and on support removal, so that the next Files or Contains call loads
        /// again.
        /// </summary>
        private bool projectLoaded = false;

        private readonly string language;
        /// <summary>
        /// Stays at the enum's default value when the option is missing or is neither "1.5" nor
        /// "2.0".
        /// </summary>
        private readonly UMLVersion myUMLVersion;

        /// <summary>
        /// Set to null by OnProjectClosing; GetService, Save and IsSaved check for that.
        /// </summary>
        private IOTAProject iotaProject;
        /// <summary>
        /// Null means "not built yet", which is different from an empty dictionary. Entries are
        /// keyed by reference Name and are added only through FireReferenceAdded.
        /// </summary>
        private Dictionary<string, VFS.PlatformReference> references = null;
        /// <summary>
        /// updateReferences does nothing until this has been set, so References stays empty before
        /// the group is opened.
        /// </summary>
        private bool groupOpened = false;
        /// <summary>
        /// defines, includes and cmdLine are lazy caches where null means "not read yet". The
        /// matching change checks reset and recompute them, using the old value as the baseline.
        /// </summary>
        private string[] defines;
        private string[] includes;
        private string cmdLine;
		#endregion Fields
		
		internal PlatformProjectImpl(IOTAProject p)
        {
            this.iotaProject = p;
            this.language = Util.GetLanguage(p);

            // Only a string value is compared; any other type leaves the default UML version.
            object umlVersion = iotaProject.ProjectOptions.GetOptionValue("UMLVersion");
            if (umlVersion != null && (umlVersion as String)!=null)
            {
                if((umlVersion as String).Equals("1.5"))
                    myUMLVersion = UMLVersion.UML15;
                else            if((umlVersion as String).Equals("2.0"))
                    myUMLVersion = UMLVersion.UML20;
            }

			// The first instance to be constructed loads the static registry switch; later
			// instances skip it.
			if (!RegKeysLoaded)
			{
				EXTENDED_INCLUDES = GetRegistryValue("EXTENDED_INCLUDES", EXTENDED_INCLUDES);
				RegKeysLoaded = true;
			}
        }
  
		/// <summary>
		/// Must be paired with OnProjectClosing. The handlers refresh references and settings, and
		/// keep the file cache in step with module add, remove and rename.
		/// </summary>
		internal void OnProjectOpened()
		{
            this.iotaProject.BeforeRename += this.onBeforeRename;
            this.iotaProject.AfterRename += this.onAfterRename;
            this.iotaProject.Modified += this.onModified;  
            this.iotaProject.ModuleAdded += new ModuleAddedRemovedEventHandler(onModuleAdded);
			this.iotaProject.ModuleRemoved += new ModuleAddedRemovedEventHandler(onModuleRemoved);
			this.iotaProject.ModuleRenamed += new ModuleRenamedEventHandler(onModuleRenamed);
		}

		internal void OnProjectClosing()
		{
            this.iotaProject.BeforeRename -= this.onBeforeRename;
            this.iotaProject.AfterRename -= this.onAfterRename;
            this.iotaProject.Modified -= this.onModified;
            // Unsubscribing with a new delegate works because delegates compare equal when their
            // target and method match.
            this.iotaProject.ModuleAdded -= new ModuleAddedRemovedEventHandler(onModuleAdded);
			this.iotaProject.ModuleRemoved -= new ModuleAddedRemovedEventHandler(onModuleRemoved);
			this.iotaProject.ModuleRenamed -= new ModuleRenamedEventHandler(onModuleRenamed);

			// Clearing the cache and resetting projectLoaded lets a reopened project load its
			// files again from scratch.
			this.fileCashe.Clear();
            this.iotaProject = null;
			this.projectLoaded = false;
		}

		/// <summary>
		/// Builds or reconciles the reference set. This has no effect unless ProjectGroupOpened is
		/// already true.
		/// </summary>
		internal void OnProjectAddedSupport()
		{
			this.updateReferences();
		}

		/// <summary>
		/// Sends a removal notice for every reference, forgets the reference set, and empties the
		/// file cache so that the next Files call reloads.
		/// </summary>
		internal void OnProjectRemovedSupport()
		{
			this.dropReferences();
			this.projectLoaded = false;	
			fileCashe.Clear();
		}

		#region VFS.PlatformProject members
		
        /// <summary>
        /// Never returns null for a non-null path, because Find falls back to GetFile, which
        /// creates an entry when none exists.
        /// </summary>
        public VFS.PlatformFile GetPlatformFile(string path)
        {
            return this.Find(path);
        }

		/// <summary>
		/// Looks in this project's cache first, then uses GetFile, which adopts a file from the
		/// global external cache or creates a new one. For example, Find("C:\A\B.pas") with no
		/// entry stores a new file under the key "c:\a\b.pas".
		/// </summary>
		internal VFS.PlatformFile Find(String fullName)
		{
			VFS.PlatformFile file = null;
            file = this.GetCashedFile(fullName);
			if (file == null)
			{
                file = GetFile(fullName);
			}
			return file;
		}
        /// <summary>
        /// The first call loads every module into the cache. For language "delphi" the .dpr file
        /// comes first; "cpp" uses GetProjectModuleInfos and other languages use
        /// GetNewProjectModuleInfos. Later calls only return the cache.
        /// </summary>
        public IEnumerable Files
        {
            get
            { 
                if(!this.projectLoaded)
                {
                    this.projectLoaded = true;
                    if (Language == "delphi")
                    {
                        string dprName = GetProjectFileName();
                        if (dprName != null)
                        {
                            GetFile(dprName);
                        }
                    }

                    ICollection<IOTAModuleInfo> mis = (Language == "cpp")
                        ? Util.GetProjectModuleInfos(this, false)
                        :Util.GetNewProjectModuleInfos(this);

                    foreach (IOTAModuleInfo mi in mis)
                    {
                        // Each module's additional files get their own cache entries, and their
                        // names are stored on the main file as ExtraFiles. For example, a module
                        // with two additional files yields three entries and an ExtraFiles array
                        // of two names in IDE order.
                        PlatformFileImpl filei = GetFile(mi.FileName);

                        int s = mi.AdditionalFilesCount;
                        string[] extra = new string[s];
                        for (int i = 0; i < s; i++)    
                        {
                            string aname = mi.AdditionalFiles(i) ;
                            this.GetFile(aname);
                            extra[i] = aname;
                        }
                        filei.ExtraFiles = extra ;                        
                    }

                    // If no file was cached, the flag is cleared so that a later call tries the
                    // load again instead of staying empty.
                    if (fileCashe.Values.Count == 0)
                    {
                        projectLoaded = false;
                    }
                }
                // This is the Hashtable's live value collection, not a copy, so later cache
                // changes show through it.
                return this.AllPlatformFiles; 
            }
        }

        /// <summary>
        /// Returns the first module file editor whose name ends in ".dpr" (a case-sensitive test),
        /// or null when there is none.
        /// </summary>
        private string GetProjectFileName()
        {
            string name = null;
            for (int i = 0; i < this.IOTAProject.ModuleFileCount; i++)
            {
                IOTAEditor fileEditor = this.IOTAProject.ModuleFileEditors(i);
                if (fileEditor.FileName.EndsWith(".dpr"))
                {
                    name = fileEditor.FileName;
                    break;
                }
            }
            return name;
        }
		
		/// <summary>
		/// Each listener's exception is swallowed so the remaining listeners still get the notice.
		/// </summary>
		internal void FirePropertyChanged(VFS.PlatformProjectProperty p)
		{
			foreach (VFS.EntityListener el in this.listeners)
			{
				try
				{
                    el.PropertyChanged(p);
				}
				catch
				{ 
				}
			}
		}
		internal void FireProjectRenamed(String oldName)
		{
            foreach (VFS.EntityListener el in this.listeners)
			{
				try
				{
                    el.EntityRenamed(this, oldName);
				}
				catch
				{ 
				}
			}
		}

		internal void FireEntityAdded(VFS.PlatformFile p)
		{
			foreach (VFS.EntityListener el in this.listeners)
			{
				try
				{
					el.EntityAdded(p);
				}
				catch
				{ 
				}
			}
		}

		/// <summary>
		/// Unlike external changes, external adds that arrive during a lock are dropped rather than
		/// queued.
		/// </summary>
		internal void FireEntityAddedExternaly(VFS.PlatformFile p)
		{
			if (ExternalChangesLocked())
				return;

			foreach (VFS.EntityListener el in listeners)
			{
				try
				{
					el.EntityAddedExternaly(p);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Files marked deleted get no notice. Content is dropped before listeners are told, so any
		/// listener reading the file gets fresh content.
		/// </summary>
		internal void FireEntityChanged(VFS.PlatformFile p)
		{
			PlatformFileImpl pf = p as PlatformFileImpl;
            if (!pf.isDeleted)
            {
                ((PlatformFileImpl)p).DropContent(true);
                foreach (VFS.EntityListener el in listeners)
                {
                    try
                    {
                        el.EntityChanged(p);
                    }
                    catch
                    {
                    }
                }
            }
		}

		/// <summary>
		/// During a lock, the change is only recorded by full name, and UnlockExternalChanges
		/// replays it later. Otherwise it behaves like FireEntityChanged, with the external variant
		/// of the listener call.
		/// </summary>
		internal void FireEntityChangedExternaly(VFS.PlatformFile p)
		{
			if (ExternalChangesLocked())
			{
				myExternallyChangedFiles.Add(p.FullName);
				return;
			}
			PlatformFileImpl pf = p as PlatformFileImpl;
		    if (!pf.isDeleted)
            {
                ((PlatformFileImpl)p).DropContent(true);
                foreach (VFS.EntityListener el in listeners)
                {
                    try
                    {
                        el.EntityChangedExternaly(p);
                    }
                    catch
                    {
                    }
                }
            }
		}

		/// <summary>
		/// Files already marked deleted are not announced again.
		/// </summary>
		internal void FireEntityRemoved(VFS.PlatformFile p)
		{
			PlatformFileImpl pf = p as PlatformFileImpl;
			if (!pf.isDeleted)
			{
				foreach (VFS.EntityListener el in listeners)
				{
					try
					{
						el.EntityRemoved(p);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Dropped during a lock, and skipped for files already marked deleted.
		/// </summary>
		internal void FireEntityRemovedExternaly(VFS.PlatformFile p)
		{
			if (ExternalChangesLocked())
				return;
		    PlatformFileImpl pf = p as PlatformFileImpl;
			if (!pf.isDeleted)
			{
				foreach (VFS.EntityListener el in listeners)
				{
					try
					{
						el.EntityRemovedExternaly(p);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// The listener receives the file, which already carries its new name, together with the
		/// old name.
		/// </summary>
		internal void FireEntityRenamed(VFS.PlatformFile p, string oldName)
		{
		    PlatformFileImpl pf = p as PlatformFileImpl;
		    if (!pf.isDeleted)
			{
				foreach (VFS.EntityListener el in listeners)
				{
					try
					{
						el.EntityRenamed(p, oldName);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Dropped during a lock; files marked deleted get no notice.
		/// </summary>
		internal void FireEntityRenamedExternaly(VFS.PlatformFile p, string oldName)
		{
		    PlatformFileImpl pf = p as PlatformFileImpl;
		    if (ExternalChangesLocked())
				return;
			if (!pf.isDeleted)
			{
				foreach (VFS.EntityListener el in listeners)
				{
					try
					{
						el.EntityRenamedExternaly(p, oldName);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Handler passed to IdeClientService.ReferenceAdded, so the dictionary entry appears only
		/// when that service calls back. Dictionary.Add throws on a repeated name, which is why
		/// updateReferences checks ContainsKey before adding.
		/// </summary>
		private void FireReferenceAdded(VFS.PlatformReference r)
		{
            
			if (this.references != null)
				this.references.Add(r.Name, r);

			foreach (VFS.EntityListener el in listeners)
			{
				try
				{
					el.ReferenceAdded(r);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Handler passed to IdeClientService.ReferenceRemoved. The entry is removed by name before
		/// listeners hear about it.
		/// </summary>
		private void FireReferenceRemoved(VFS.PlatformReference r)
		{
            if (r != null)
			    this.references.Remove(r.Name);

			foreach (VFS.EntityListener el in listeners)
			{
				try
				{
					el.ReferenceRemoved(r);
				}
				catch
				{
				}
			}
		}

        /// <summary>
        /// Reads "SourceCode.FileEncoding" from the project's designer config. It returns
        /// (CodePage)(-1) when there is no config, no such item, or the value is not a CodePage.
        /// </summary>
        internal Elrevia.Together.OpenAPI3.Config.CodePage Codepage
        {
            get
            {
                CodePage codepage = (CodePage)(-1);
                IDesignerConfig cfg = TogetherConfigManagerAccess.Instance.GetConfigForProject(this.Name);
                if (cfg != null)
                {
                    IDesignerConfigItem cfitem = cfg.Items["SourceCode.FileEncoding"];
                    if (cfitem != null && (cfitem.Value is CodePage))
                        codepage = (CodePage)cfitem.Value;
                }
                return codepage;
            }
        }

		/// <summary>
		/// Iterates over a copy because FireReferenceRemoved removes entries from this.references,
		/// and changing a Dictionary while enumerating it throws.
		/// </summary>
		private void dropReferences()
        {
            if (this.references != null)
            {
                Dictionary<string, VFS.PlatformReference> rap = new Dictionary<string, VFS.PlatformReference>(this.references);
                foreach (VFS.PlatformReference r in rap.Values)
                {
                    this.FireReferenceRemoved(r);
                }
                this.references = null;
            }
        }

        /// <summary>
        /// Builds the set on first use. It may still be null if the group is not open, and then a
        /// fresh empty list is returned. Otherwise the result is the dictionary's live value
        /// collection.
        /// </summary>
        public ICollection<VFS.PlatformReference> References
        {
            get
            {
                if (this.references == null)
                    this.updateReferences();
                if (this.references != null)
                    return this.references.Values;
                else
                    return new List<VFS.PlatformReference>();
            }
        }

        /// <summary>
        /// Only checks the current set; it never triggers a build.
        /// </summary>
        internal bool hasReference(string referenceName)
        {
            if (references == null)
                return false;
            return references.ContainsKey(referenceName);
        }

        /// <summary>
        /// Reconciles this.references with the IDE. .NET and C# personalities get an mscorlib entry
        /// plus the IDE's assembly references. Other personalities get one entry per dependent
        /// project in the main project group. Any existing entry that was not collected in this
        /// pass is removed at the end. Returns at once while the group is not opened.
        /// </summary>
        private void updateReferences()
        {
         	if (!this.ProjectGroupOpened)
				return;
			
			if (this.references == null)
            {
                // The mscorlib entry is requested only when the dictionary is first created; later
                // passes keep it by listing it in actualReferences.
                this.references = new Dictionary<string, VFS.PlatformReference>();

                if (
                    this.iotaProject.Personality == OTAIDEPersonalities.sDelphiDotNetPersonality
                    || this.iotaProject.Personality == OTAIDEPersonalities.sCSharpPersonality
                    )
                {
                    addReference(new PlatformReferenceToMSCoreLibImpl(this, "mscorlib"));
                }
            }

            ArrayList actualReferences = new ArrayList();

            if (
                this.iotaProject.Personality == OTAIDEPersonalities.sDelphiDotNetPersonality
                || this.iotaProject.Personality == OTAIDEPersonalities.sCSharpPersonality
                )
            {
                object depr = this.iotaProject.GetService(typeof(IOTAProjectGroupProjectDependencies));

                IOTADotNetProject dnproj = this.iotaProject.GetService(typeof(IOTADotNetProject)) as IOTADotNetProject;
                if (dnproj != null)
                {
                    if (
                        this.iotaProject.Personality == OTAIDEPersonalities.sDelphiDotNetPersonality
                        || this.iotaProject.Personality == OTAIDEPersonalities.sCSharpPersonality
                        )
                    {
                        actualReferences.Add("mscorlib");
                    }

                    IOTAReferences refs = dnproj.References;
                    for (int i = 0; i < refs.Count; i++)
                    {
                        IOTAReference r = refs[i];
                        string unusedname = r.Name ;
                        // References with a null name are neither kept nor added.
                        if (r.Name != null)
                        {
                            actualReferences.Add(r.Name);
                            if (!this.references.ContainsKey(r.Name))
                            {
                                PlatformReferenceImpl pr =
                                    new PlatformReferenceImpl(this, r);
                                this.addReference(pr);
                            } 
                        }
                    }

                }
            }
            else
            {
                // The three early returns below happen before the final sweep, so a missing
                // service, group or dependency list leaves the existing references untouched.
                IOTAModuleServices ms =
                    this.iotaProject.GetService(typeof(IOTAModuleServices)) as IOTAModuleServices;
                if (ms == null)
                    return;

                IOTAProjectGroup mainGroup = ms.MainProjectGroup;
                if (mainGroup == null)
                    return;
                IOTAProjectGroupProjectDependencies deps = mainGroup as IOTAProjectGroupProjectDependencies;
                if (deps == null)
                    return;

                IOTAProjectDependenciesList refs =
                    deps.GetProjectDependencies(this.iotaProject);

                for (int i = 0; i < refs.ProjectCount; i++)
                {
                    IOTAProject p = refs[i];
                    // Dependencies that have no PlatformProjectImpl in Cashe are skipped entirely.
                    PlatformProjectImpl pi = Cashe.GetProject(p);
                    if (pi != null)
                    {
                        if (!this.references.ContainsKey(pi.Name))
                        {
                            Delphi32PlatformRefenceImpl r =
                                new Delphi32PlatformRefenceImpl(this, pi);
                            this.addReference(r);
                        }
                        actualReferences.Add(pi.Name);
                    }
                }
            }

            // The keys are copied because removing a reference can delete its entry while the loop
            // runs. For example, with {mscorlib, System, Foo} stored and the IDE now listing only
            // System, actualReferences is {mscorlib, System} and Foo is removed.
            foreach (string key in new ArrayList(this.references.Keys))
            {
                if (!actualReferences.Contains(key))
                {
                    VFS.PlatformReference r =
                        this.references[key];
                    this.removeReference(r);
                }
            }
            
        }

        /// <summary>
        /// Goes through IdeClientService, passing FireReferenceAdded as the callback that records
        /// the entry and notifies listeners.
        /// </summary>
        private void addReference(VFS.PlatformReference pr)
        {
            Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.ReferenceAdded(pr, new Elrevia.Together.InternalAPI.IDEInterop.ReferenceHandler(FireReferenceAdded));
        }

        /// <summary>
        /// Documents tied to the reference name are closed first, and only then is the removal sent
        /// through the service.
        /// </summary>
        private void removeReference(VFS.PlatformReference pr)
        {
            Util.CloseDocumentsIfLastReference(pr.Name);
            Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.ReferenceRemoved(pr, new Elrevia.Together.InternalAPI.IDEInterop.ReferenceHandler(FireReferenceRemoved));
        }

		/// <summary>
		/// Reads "SourceCode.CacheOn" from the project config. It is false when the config or item
		/// is missing, and also when reading throws (for example, a non-bool value), in which case
		/// the exception is logged.
		/// </summary>
		private bool UseCache()
		{
			bool cacheOn = false;
			try
			{
				IDesignerConfig cfg = TogetherConfigManagerAccess.Instance.GetConfigForProject(Name);
				if (cfg != null)
				{
					IDesignerConfigItem cfitem = cfg.Items["SourceCode.CacheOn"];
					cacheOn = cfitem != null && (bool)cfitem.Value;
				}
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("IdeCore", this, e);
			}
			return cacheOn;
		}
        
        /// <summary>
        /// Does nothing after the project has been closed.
        /// </summary>
        public void Save(bool changeName, bool forceSave)
        {
            if (this.iotaProject != null)
                this.iotaProject.Save(changeName, forceSave);
        }

        /// <summary>
        /// Only files in this project's cache can be moved; for any other path it returns false
        /// without touching the disk.
        /// </summary>
        private bool MoveFile(string oldPath, string newPath)
        {
            PlatformFileImpl pf = this.GetCashedFile(oldPath);
            if (pf != null)
            {
                return pf.Move(newPath);
            }
            return false;
        }
        /// <summary>
        /// A cached file is removed through its own Remove; an uncached file that exists on disk is
        /// deleted directly; null, empty or missing paths do nothing. Monitoring is turned back on
        /// in finally, even if the delete throws.
        /// </summary>
        public void DeleteFile(string file)
        {
            string fileName = file;
            if (fileName != null && !String.Empty.Equals(fileName))
            {
                try
                {
                    Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = false;

                    PlatformFileImpl pf = this.GetCashedFile(fileName);
                    if (pf != null)
                    {
                        pf.Remove();
                    }
                    else if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }
                }
                finally{       
                    Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = true;
                }
            }

        }

        /// <summary>
        /// The new name stays in the same directory; for example, "C:\p\a.pas" with "b.pas" becomes
        /// "C:\p\b.pas". The result of MoveFile is ignored.
        /// </summary>
        public void RenameFile(string oldPath, string newShortName)
        {
            FileInfo fi = new FileInfo(oldPath);
            string path = fi.DirectoryName;
            string newPath = Path.Combine(path, newShortName);

            MoveFile(oldPath, newPath);
        }

        /// <summary>
        /// Recursive, so files in every subfolder are included. Directories are not listed
        /// themselves.
        /// </summary>
        private string[] collectAllFiles(string directory)
        {
            string[] files = Directory.GetFiles(directory, "*",SearchOption.AllDirectories);

            return files;
        }

        /// <summary>
        /// The target is a sibling of the old folder; for example, "C:\p\Old" with "New" becomes
        /// "C:\p\New". Project files move through MoveFile, and other files use File.Move with
        /// File.Copy as a fallback. The old folder is deleted only when the error count is zero.
        /// </summary>
        public void RenameFolder(string oldPath, string newName)
        {
            try
            {
                Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = false;

                string newPath = Path.Combine(new DirectoryInfo(oldPath).Parent.FullName, newName);
                int error = 0;
                string[] files = collectAllFiles(oldPath);
                foreach (string file in files)
                {
                    // string.Replace is case-sensitive and replaces every occurrence; for example,
                    // "C:\p\Old\a.pas" becomes "C:\p\New\a.pas".
                    string newFile = file.Replace(oldPath, newPath);
                    string dirName = Path.GetDirectoryName(newFile);
                    try
                    {
                        if (!Directory.Exists(dirName))
                        {
                            Directory.CreateDirectory(dirName);
                        }
                    }
                    catch (Exception)
                    {
                        error++;
                        continue;
                    }
                    if (this.iotaProject.FileInProject(file))
                    {
                        if (!MoveFile(file, newFile))
                        {
                            error++;
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Move(file, newFile);
                        }
                        catch
                        {
                            try
                            {
                                // A copied original stays in place until the recursive
                                // Directory.Delete below removes it, which happens only if no file
                                // failed.
                                File.Copy(file, newFile);
                            }
                            catch
                            {
                                error++;
                            }
                        }
                    }
                }
                if (error == 0)
                {
                    try
                    {
                        Directory.Delete(oldPath, true);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = true;
            }
        }

		/// <summary>
		/// Greater than zero while silentRemoveFile is inside RemoveFile. Because it is a counter,
		/// overlapping removals each bring it back down by exactly one.
		/// </summary>
		internal int SilentRemoving = 0;
        /// <summary>
        /// Uses the silent-removal interface when the IDE project offers it. If the file is still
        /// in the project afterwards, it is also removed normally with SilentRemoving raised.
        /// Otherwise the file is simply removed.
        /// </summary>
        internal void silentRemoveFile(string path)
        {
            if (this.iotaProject is ISilentProjectFileRemove)
            {
                ((ISilentProjectFileRemove)this.iotaProject).SilentRemoveFile(path);

                if (this.iotaProject.FileInProject(path))
                {
					try
					{
						SilentRemoving++;
						this.iotaProject.RemoveFile(path);
					}
					finally
					{
						SilentRemoving--;
					}
                }
            }
            else
                this.iotaProject.RemoveFile(path);
          
        }

        /// <summary>
        /// Walks the modules from last to first because removing a module shifts the indices of the
        /// modules after it.
        /// </summary>
        public void DeleteFolder(string path)
        {
            try
            {
                Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = false;

                for (int i = this.iotaProject.ModuleCount - 1; i >= 0; i--)
                {
                    string fileName = this.iotaProject.GetModuleFileName(i);
                    if (Util.IsInFolder(path, fileName))
                    {
                        silentRemoveFile(fileName);                       
                    }
                }
            }
            finally
            {
                Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = true;
            }
        }
		
		/// <summary>
		/// Stops at once for a folder already in the cache; Contains adds a trailing backslash for
		/// directories. Only files that ModelSupportFiles accepts are added, and subfolders are
		/// handled recursively.
		/// </summary>
		public void IncludeFolder(string folder)
		{
            if (Contains(folder))
                return;

			string folderName = folder;
			if(folderName != null && !String.Empty.Equals(folderName))
			{
				DirectoryInfo di = new DirectoryInfo(folderName);
                foreach (FileInfo file in di.GetFiles())
                {
                    string filename = file.FullName;
                    if (ModelSupportFiles.Instance.isModelSupportFile(filename))
                    {
                        IncludeFile(filename);
                    }
                }

                foreach (DirectoryInfo subdir in di.GetDirectories())
					IncludeFolder(subdir.FullName);
			}
		}

        /// <summary>
        /// Matching module names are collected first and excluded afterwards, because excluding
        /// during the index loop would shift ModuleCount and the indices. Always returns true.
        /// </summary>
        public bool ExcludeFolder(string folder)
        {
            IList files = new ArrayList();

            for (int i = 0; i < this.iotaProject.ModuleCount; i++)
            {
                IOTAModuleInfo minfo = this.iotaProject.GetModuleInfo(i);
                if (Util.IsInFolder(folder, minfo.FileName))
                    files.Add(minfo.FileName);
            }

            foreach (string fileName in files)
            {
                ExcludeFile(fileName);
            }

            return true;
        }

		/// <summary>
		/// Closes the file's open module before removing it from the project. Null or empty names
		/// do nothing, and a failed removal is traced rather than thrown.
		/// </summary>
		public void ExcludeFile(string file)
		{
            string fileName = file;
			if(fileName != null && !String.Empty.Equals(fileName))
			{
				IOTAModule mi = null;
                PlatformFileImpl pf = this.GetCashedFile(fileName);
                if (pf != null)
                    mi = pf.IOTAModule;
				if(mi != null)
				{
					mi.Close(true);
				}
				try
				{
				    this.silentRemoveFile(fileName);
                }
                catch (Exception ex)
                {
                    DebugMonitor.TraceException(this, ex);
                }
			}
		}

		/// <summary>
		/// Adds only files not already in the project. Monitoring is restored in finally, and every
		/// exception, including one from Contains, is swallowed.
		/// </summary>
		public void IncludeFile(string file)
		{
			try
			{
                string fileName = file;
				if(fileName != null && !String.Empty.Equals(fileName))
				{
					if (!Contains(fileName))
					{
						try
						{
							Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = false;
                            this.iotaProject.AddFile(fileName);
						}
						finally
						{
							Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.FileMonitoringEnable = true;
						}
					}
				}
			}
			catch(Exception)
			{
			}
		}

        /// <summary>
        /// Adds the file under the given parent, with no Contains check and no monitoring toggle.
        /// Exceptions are swallowed.
        /// </summary>
        public void IncludeFile(string parentPath, string file)
        {
            try
            {
                if (this.iotaProject != null)
                    this.iotaProject.AddFile(file, parentPath);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Appends the extension that Util.Extension gives for the project language, then creates
		/// an empty file.
		/// </summary>
		public VFS.PlatformFile CreateFile(string fullPath)
		{
			fullPath += Util.Extension(this.Language);
			return this.CreateFile(fullPath, String.Empty);
		}

		public VFS.PlatformFile CreateFile(string fullPath, string content)
		{
            return this.CreateFile(fullPath, content, false);
		}
        
        /// <summary>
        /// Throws VFSFileAlreadyExistsException when the path exists on disk or is cached in any
        /// project. A null content becomes empty. The StreamWriter uses its default UTF-8 encoding,
        /// not the project Codepage. The unlock in finally runs even if AddFile throws.
        /// </summary>
        public VFS.PlatformFile CreateFile(string fullPath, string content, bool createAsUnit)
        {
            VFS.PlatformFile res = null;
            if (content == null)
                content = String.Empty;

            if (fileExistsSomewhere(fullPath))
                throw new VFS.VFSFileAlreadyExistsException();

			try
			{
                using (StreamWriter sw = new StreamWriter(fullPath))
                {
                    sw.Write(content);
                }
                // The lock is taken before AddFile, so notices raised by the add are suppressed
                // or queued until the new file has been announced as an internal add.
                LockExternalChanges(fullPath);
				iotaProject.AddFile(fullPath, createAsUnit);

                // Find adds the new file to this cache if the IDE's add did not already do so, so
                // res is the cached object that listeners receive.
                res = this.Find(fullPath);                
				this.FireEntityAdded(res);
			}
			finally
			{
				UnlockExternalChanges();
			}
			return res;
		}

        /// <summary>
        /// Disk errors count as "not on disk". Every cached project is then checked with Contains,
        /// which may load that project's file list.
        /// </summary>
        private bool fileExistsSomewhere(string fullPath)
        {
            try
            {
                if (File.Exists(fullPath))
                    return true;
            }catch(Exception)
            {
            }

            foreach (PlatformProjectImpl prj in Cashe.PlatformProjects)
            {
                if (prj.Contains(fullPath))
                    return true;                    
            }
            return false;
        }

        /// <summary>
        /// Cached until AreIncludesChanged resets it. GlobalIncludes wins; otherwise the classic
        /// option is used, and "false" counts as absent. $(VAR) macros are expanded, the value is
        /// split on ';', empty parts are skipped, relative parts are resolved against the project
        /// folder, and duplicates are dropped. For example, "$(R)\inc;..\h;..\h" with R=C:\R and
        /// folder C:\p\src gives C:\R\inc and C:\p\h.
        /// </summary>
        public string[] Includes
        {
            get
            {
                if (includes == null)
                {
                    IOTAOptions prjOptions = this.iotaProject.ProjectOptions as IOTAOptions;
                    IOTAOptions deskOptions = ElreviaIDE.OTAService.EnvironmentOptions as IOTAOptions;
                    StringBuilder all = new StringBuilder();
                    {
                        string fullProjectIncludes = prjOptions.GetOptionValue(PROP_FULL_PROJECT_INCLUDE_PATH) as string;
                        if (!String.IsNullOrEmpty(fullProjectIncludes) && !UNSUPPORTED_PROP_REPLY.Equals(fullProjectIncludes))
                            all.Append(fullProjectIncludes);
                    }
                    {
                        string includePathValue = all.Length > 0 ? all.ToString() : prjOptions.GetOptionValue(PROP_INCLUDES_CLASSIC_PRJ_FORMAT) as string;


						Hashset includesHash = new Hashset();
                        if (!String.IsNullOrEmpty(includePathValue) && !UNSUPPORTED_PROP_REPLY.Equals(includePathValue))
                        {
                            string[] includesWithVars = expandVariables(includePathValue).Split(';');
                            foreach (string i in includesWithVars)
                            {
                                if (!String.IsNullOrEmpty(i))
								includesHash.Add(expandRelativePath(i));
                            }
                        }

                        includes = (string[]) includesHash.ToArray(typeof(string));
                    }
                }
                return includes;
            }
        }

        /// <summary>
        /// Returns null when the project has no options or the value is not a string.
        /// </summary>
        public string GetProjectOptionValue(string optionName)
        {
            IOTAProjectOptions opt = this.iotaProject.ProjectOptions;
            if (opt == null)
                return null;
            return opt.GetOptionValue(optionName) as string;
        }
        /// <summary>
        /// Each inner array is read as {name, value}; any further elements are ignored.
        /// </summary>
        public void SetProjectOptions(string[][] nameValuePairs)
        {
            IOTAProjectOptions opt = this.iotaProject.ProjectOptions;
            for (int i = 0; i < nameValuePairs.Length; i++)
                opt.SetOptionValue(nameValuePairs[i][0], nameValuePairs[i][1]);
        }

        /// <summary>
        /// Replaces each $(NAME) with the environment variable of that name; for example,
        /// "$(R)\inc" with R=C:\R becomes "C:\R\inc". Names must be word characters, so text such
        /// as "$(A B)" is left as it is.
        /// </summary>
        private string expandVariables(string macro)
        {
            Regex r = new Regex(@"\$\((?<name>\w+)\)");
            string myEv = r.Replace(
                macro,
                delegate(Match match)
                {
                    string variableName = match.Result("${name}");
                    return Environment.GetEnvironmentVariable(variableName);
                }
                );

            return myEv;
        }

        /// <summary>
        /// Path.Combine returns a rooted path unchanged, and DirectoryInfo.FullName collapses ".."
        /// segments; for example, "..\h" from C:\p\src becomes C:\p\h.
        /// </summary>
        private string expandRelativePath(string path)
        {
            return new DirectoryInfo(Path.Combine(Folder, path)).FullName;
        }

        /// <summary>
        /// Returns false when there is no baseline yet. Otherwise it recomputes Includes
        /// (refreshing the cache as a side effect) and reports a change when the count differs or
        /// any new entry is missing from the old list. For example, {a,b} to {a,c} is a change.
        /// </summary>
        internal bool AreIncludesChanged()
        {
            if (includes == null)
                return false;
            string[] old = includes.Clone() as string[];
            includes = null;
            string[] newes = this.Includes;

            if (newes.Length != old.Length)
                return true;

            bool changed = false;
            foreach (string newinclude in newes)
            {
                if (Array.IndexOf(old, newinclude) == -1)
                {
                    changed = true;
                    break;
                }
            }

            return changed;
        }



        /// <summary>
        /// These defaults are appended after the project's own defines. The branch depends on
        /// IsDelphiDotNet. Repeated names are removed later by the Defines getter.
        /// </summary>
        private void AddDefaultDefines(ArrayList defines, bool isDotNet)
        {
            defines.Add("VER200");
            defines.Add("CONDITIONALEXPRESSIONS");
            if (isDotNet)
            {
                defines.Add("CIL");
                defines.Add("MANAGEDCODE");
                defines.Add("CLR");
                defines.Add("UNICODE");
            }
            else
            {
                defines.Add("WIN32");
                defines.Add("CPU386");
                defines.Add("NATIVECODE");
                defines.Add("ASSEMBLER");
                defines.Add("CPU386");
                defines.Add("MSWINDOWS");
                defines.Add("UNICODE");
            }
        }
        /// <summary>
        /// Joins the classic "Defines" and "BCC_Defines" values, each followed by ';' and skipped
        /// when "false". The result is split on ';' and space, empty parts are dropped, and the
        /// defaults are appended. For example, "DEBUG;_X" with BCC_Defines "false" gives DEBUG and
        /// _X plus the defaults.
        /// </summary>
        public string[] Defines
        {
            get
            {
                if (defines == null)
                {
                    // Classic format
                    string defv = this.iotaProject.ProjectOptions.GetOptionValue(PROP_DEFINES_CLASSIC_PRJ_FORMAT) as string;
                    // MSBuild format
                    string defve = iotaProject.ProjectOptions.GetOptionValue(PROP_DEFINES_MSBUILD_PRJ_FORMAT_2) as string;

                    StringBuilder sb = new StringBuilder();
                    if (defv != null && !defv.Equals(UNSUPPORTED_PROP_REPLY)) sb.Append(defv).Append(';');
                    if (defve != null && !defve.Equals(UNSUPPORTED_PROP_REPLY)) sb.Append(defve).Append(';');

                    string defves = sb.Length > 0 ? sb.ToString() : null;

                    ArrayList definess = new ArrayList();
                    if (defves != null)
                    {
                        foreach (string def in defves.Split(';', ' '))
                        {
                            if (!def.Equals(String.Empty))
                                definess.Add(def);
                        }
                    }
                    AddDefaultDefines(definess, this.IsDelphiDotNet);
                    defines = (string[])definess.ToArray(typeof(string));
                }
				// The cached array may hold repeats. Each call returns a new de-duplicated copy,
				// so callers cannot change the cache.
				return (string[])new Hashset(defines).ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Returns false when there is no baseline. Both sides are de-duplicated before the counts
        /// are compared, and then every new define is looked up in the old set. Like
        /// AreIncludesChanged, it refreshes the cache as a side effect.
        /// </summary>
        internal bool AreDefinesChanged()
        {
            if (defines == null)
                return false;

			Hashset olDef = new Hashset(defines);
            defines = null;
            string[] newDef = this.Defines;

            if (newDef.Length != olDef.Count)
                return true;

			bool diffComplete = false;
			{
				foreach (string def in newDef)
				{
					if (!olDef.Contains(def))
					{
						diffComplete = true;
						break;
					}
				}
			}

            return diffComplete;
        }

        /// <summary>
        /// A COMException leaves the cache null, so the next call asks again. A non-string value
        /// also gives null.
        /// </summary>
        public string CmdLine
        {
            get
            {
                if (cmdLine == null)
                {
                    try
                    {
                        cmdLine = this.iotaProject.ProjectOptions.GetOptionValue(PROP_CMD_LINE) as string;
                    }
                    catch (COMException)
                    {
                        //ignore this option
                    }
                }
                return cmdLine;
            }
        }

        /// <summary>
        /// Returns false when no baseline has been read. Otherwise it rereads the option and
        /// compares the two strings by value.
        /// </summary>
        internal bool IsCmdLineChanged()
        {
            if (cmdLine == null)
                return false;

            string old = cmdLine;
            cmdLine = null;

            return old != this.CmdLine;
        }

        public string DefaultNamespace
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Reads the project option named "DefaultNamespace". Returns null when the project has no
        /// options.
        /// </summary>
        public string RootNamespace
        {
            get
            {
				if (this.iotaProject.ProjectOptions == null)
					return null;
                return (String)((IOTAOptions) this.iotaProject.ProjectOptions).GetOptionValue("DefaultNamespace");
            }
        }

        /// <summary>
        /// ArrayList.Remove takes out only the first matching entry.
        /// </summary>
        public void RemoveEntityListener(VFS.EntityListener listener)
        {
            this.listeners.Remove(listener);
        }
        /// <summary>
        /// Duplicates are not checked, so a listener added twice receives every notice twice.
        /// </summary>
        public void AddEntityListener(VFS.EntityListener listener)
        {
            this.listeners.Add(listener);
        }
        public String Language
        {
            get {return this.language;}
        }

		private string OfflineCacheName
		{
			get {return this.Name + offlineCacheSuffix;}
		}

		/// <summary>
		/// Returns null when caching is off or the cache file is missing; otherwise the caller owns
		/// the returned stream.
		/// </summary>
		Stream VFS.PlatformProject.GetReadStream()
		{
			if (UseCache())
			{
				string path = Path.Combine(this.Folder, this.OfflineCacheName);
				if (File.Exists(path))
					return File.OpenRead(path);
			}
			return null;
		}

		/// <summary>
		/// File.Create overwrites any existing cache file. Returns null when caching is off.
		/// </summary>
		Stream VFS.PlatformProject.GetWriteStream()
		{
			if (UseCache())
			{
				string path = Path.Combine(this.Folder, this.OfflineCacheName);
				return File.Create(path);
			}
			return null;
		}

        public IEnumerable AllFileNames
        {
            get
            {
                // The files' names as given, not the cache's lower-cased keys.
                ArrayList names = new ArrayList();
                foreach (PlatformFileImpl file in fileCashe.Values)
                    names.Add(file.FullName);
                return names;
            }
        }

        /// <summary>
        /// The live Hashtable value collection, in no defined order.
        /// </summary>
        public IEnumerable AllPlatformFiles
        {
            get
            {
                return fileCashe.Values;
            }
        }

        /// <summary>
        /// Null because a project has no containing project; Parent returns null as well.
        /// </summary>
        public VFS.PlatformProject Project
        {
            get { return null; }
        }
        public VFS.EntityKind Kind
        {
            get { return VFS.EntityKind.PROJECT; }
        }
        public String FullName
        {
            get { return this.iotaProject.FileName; }
        }
        public String Folder
        {
            get { return Path.GetDirectoryName(this.FullName); }
        }
        /// <summary>
        /// The file name with its last extension removed, cached until a rename resets it; for
        /// example, "C:\p\My.App.dproj" gives "My.App". A leading dot at position 0 is kept, and a
        /// missing file name gives an empty string that is not cached.
        /// </summary>
        public String Name
        {
            get
            {
                if (this.myProjectName == null)
                {
                    String fullName = this.iotaProject.FileName;
                    if ((fullName == null) || (fullName.Length == 0))
                        return String.Empty;
                    FileInfo info = new FileInfo(fullName);
                    fullName = info.Name;
                    this.myProjectName = fullName.LastIndexOf('.') > 0 ? fullName.Substring(0, fullName.LastIndexOf('.')) : fullName;
                }
                return this.myProjectName;
            }
            set
            {
                throw new VFS.VFSCanNotException("Can't change project name"); 
            }
        }

        public VFS.PlatformEntity Parent
        {
            get {return null;}
        }
        public String OldContent
        {
            get { return null; }
        }
        /// <summary>
        /// Finds the model project whose PlatformProject is this object. If there is none and
        /// creation is allowed, it starts the plugins, announces this project and searches again.
        /// Returns null when nothing matches.
        /// </summary>
        public Elrevia.SCI.SciProject GetSciProject(bool createIfNotExists)
        {

            foreach (Elrevia.SCI.SciProject a in Elrevia.SCI.SciModelAccess.Model.Projects())
            {
                if (((Elrevia.SCI.Impl.SciProjectExt)a).PlatformProject == this)
                    return a;
            }

            if (createIfNotExists)                
            {
                PluginManager.LaunchSciPlugins();
                SciGate.Instance.ProjectAdded(this);

                foreach (Elrevia.SCI.SciProject a in Elrevia.SCI.SciModelAccess.Model.Projects())
                {
                    if (((Elrevia.SCI.Impl.SciProjectExt)a).PlatformProject == this)
                        return a;
                }
            }

            return null;
        }

        internal void onSolutionModified(Object sender, EventArgs args)
        {
            this.updateReferences();
        }

        /// <summary>
        /// References are reconciled first. Then each of the three settings is reread and compared
        /// with its previous value, and a property notice is sent only for settings that actually
        /// changed.
        /// </summary>
        private void onModified(Object sender, EventArgs args)
        {
            this.updateReferences();

            if (AreDefinesChanged())
                this.FirePropertyChanged(VFS.PlatformProjectProperty.DEFINES);

            if (AreIncludesChanged())
                this.FirePropertyChanged(VFS.PlatformProjectProperty.INCLUDE_PATH);

            if (IsCmdLineChanged())
                this.FirePropertyChanged(VFS.PlatformProjectProperty.COMMAND_LINE);
        }

        private void onModuleAdded(Object sender, ModuleAddedRemovedEventArgs args)
        {
            DoModuleAdded(args.FileName);
        }

        /// <summary>
        /// Every file of the module gets a cache entry, an external-add notice (dropped while
        /// locked) and a ProjectItemAdded call. The first name is treated as the main file; for
        /// example, ["a.pas","a.dfm"] sets ExtraFiles to ["a.dfm"].
        /// </summary>
        private void DoModuleAdded(string addedFileName)
        {
            string[] wholeFile = Util.getAllFiles(this.IOTAProject,addedFileName);

            foreach (string file in wholeFile)
            {
                PlatformFileImpl pf = this.GetFile(file);
                if (pf != null)
                {
                    this.FireEntityAddedExternaly(pf);
                    Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.ProjectItemAdded(pf.IOTAModule, this.Name, file, file);
                }
            }

            {
                PlatformFileImpl pf = this.GetFile(addedFileName);
                pf.ExtraFiles = withoutHead(wholeFile) ;
            }
        }

        /// <summary>
        /// Inputs with fewer than two names give an empty array.
        /// </summary>
        private string[] withoutHead(string[] orig)
        {
            if (orig.Length < 2)
                return new string[0];

            string[] res = new string[orig.Length - 1];
            Array.Copy(orig, 1, res, 0, res.Length);
            
            return res;
        }

        private void onModuleRemoved(Object sender, ModuleAddedRemovedEventArgs args)
        {
            DoModuleRemoved(args.FileName);
        }

        /// <summary>
        /// Ignored if the main file is not cached. The main file and its ExtraFiles are each
        /// announced as removed and then taken out of the cache; listeners are told before the
        /// entry disappears.
        /// </summary>
        private void DoModuleRemoved(string removedFileName)
        {
            PlatformFileImpl pf = this.GetCashedFile(removedFileName);
            if (pf == null)
                return;

            string[] aFiles = pf.ExtraFiles;
            string[] wholeFile = new string[aFiles.Length + 1];
            wholeFile[0] = removedFileName;
            Array.Copy(aFiles, 0, wholeFile, 1, aFiles.Length);

            foreach (string file in wholeFile)
            {
                PlatformFileImpl rpf = this.GetCashedFile(file);
                if (rpf != null)
                {
                    this.FireEntityRemovedExternaly(rpf);
                    Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.ProjectItemRemoved(rpf.IOTAModule, this.Name, file, file);                    
                    this.RemoveFromCashe(file);
                }
            }
        }

        /// <summary>
        /// Every file of the renamed module keeps its own extension under the new base name; for
        /// example, renaming a.pas to b.pas turns a.dfm into b.dfm.
        /// </summary>
        private void onModuleRenamed(Object sender, ModuleRenamedEventArgs args)
        {
				lock (this)
				{
					IOTAModule m = Util.GetModuleByFilePath(args.OldFileName);

					for (int i = 0; i < m.ModuleFileCount; i++)
					{
						string oldFileName = m.ModuleFileEditors(i).FileName;
						handleRenamedFile(oldFileName, Path.ChangeExtension(args.FileName, Path.GetExtension(oldFileName)));
					}
				}
		}

        /// <summary>
        /// The file's name must be updated before the cache is re-keyed, because
        /// UpdateCasheOnFileRenamed uses pf.FullName as the new key. Uncached files are ignored.
        /// </summary>
        private void handleRenamedFile(string oldFileName, string newFileName)
        {
            PlatformFileImpl pf = this.GetCashedFile(oldFileName);
            if (pf == null)
                return;

            pf.updateCachedFileName(newFileName);
            this.UpdateCasheOnFileRenamed(pf, oldFileName);

            this.FireEntityRenamedExternaly(pf, oldFileName);
            this.FireEntityChangedExternaly(pf);
        }

        /// <summary>
        /// Closes diagram documents under "&lt;project folder&gt;\ModelSupport_&lt;old name&gt;".
        /// Errors are ignored, and the cached name is cleared in finally regardless.
        /// </summary>
        private void onBeforeRename(object sender, RenameNotificationEventArgs args)
        {
            try
            {
                try
                {
                    FileInfo oldfi = new FileInfo(args.OldFileName);
                    FileInfo newfi = new FileInfo(args.NewFileName);
                    string oldname = Path.GetFileNameWithoutExtension(args.OldFileName);
                    string newname = Path.GetFileNameWithoutExtension(args.NewFileName);

                    IDiagramDocumentManager ddm = ServiceProvider.Instance.GetService(typeof(IDiagramDocumentManager)) as IDiagramDocumentManager;


                    string oldMSDir = Path.Combine(Path.GetDirectoryName(this.FullName), GetModelSupportFolder(oldname));
                    ddm.closeDocuments(oldMSDir);
                }
                catch
                {
                }
            }
            finally
            {
                myProjectName = null;
            }
        }

        /// <summary>
        /// Clears the cached name, updates the global cache, and rewrites the model support path
        /// when the file name changed. It then announces the project rename, renames the cached
        /// .dpr entry to the IDE's current .dpr for "delphi", and tells IdeClientService. Any
        /// exception is logged rather than thrown.
        /// </summary>
        private void onAfterRename(object sender, RenameNotificationEventArgs args)
        {
            try
            {
                myProjectName = null;

                string oldFile = args.OldFileName;
                string newFile = args.NewFileName;
                FileInfo oldfi = new FileInfo(oldFile);
                FileInfo newfi = new FileInfo(newFile);
                bool dirChanged = oldfi.DirectoryName != newfi.DirectoryName;
                bool fileChanged = oldfi.Name != newfi.Name;
                string oldname = Path.GetFileNameWithoutExtension(oldFile);
                string newname = Path.GetFileNameWithoutExtension(newFile);

                Cashe.UpdateCasheOnProjectRenamed(this, oldFile);

				if (fileChanged)
				{
					// For example, "C:\p\ModelSupport_Old" becomes "C:\p\ModelSupport_New". A
					// shared "ModelSupport" path does not contain the old folder name, so it is
					// left unchanged.
					updateModelSupportPath(
						Path.GetFileNameWithoutExtension(oldfi.Name),
						Path.GetFileNameWithoutExtension(newfi.Name));
				}

                this.FireProjectRenamed(oldFile);

                if (this.Language == "delphi")
                {
                    string dprName = GetProjectFileName();

                    PlatformFileImpl dprImpl = null;

                    foreach (PlatformFileImpl a in this.AllPlatformFiles)
                    {
                        if (a.FullName.EndsWith(".dpr"))
                        {
                            dprImpl = a;
                            break;
                        }
                    }

                    if (dprImpl != null && dprName != null)
                    {
                        // Returns the old name, which is needed both to re-key the cache and for
                        // the rename notice.
                        string oldFileName = dprImpl.updateCachedFileName(dprName);
                        this.UpdateCasheOnFileRenamed(dprImpl, oldFileName);

                        this.FireEntityRenamedExternaly(dprImpl, oldFileName);
                        this.FireEntityChangedExternaly(dprImpl);
                    }
                }

                Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.ProjectRenamed(this, oldFile);
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("PlatformProjectImpl", this, ex);
            }
        }

        private void onBeforeSave(object sender, EventArgs args)
        {

        }

        private void onAfterSave(object sender, EventArgs args)
        {

        }


        /// <summary>
        /// A single flag rather than a counter, so one UnlockExternalChanges call ends the lock
        /// however many times it was taken.
        /// </summary>
        internal void LockExternalChanges(string filePath)
        {
            this.myLockExternalChanges = true;
            this.myLockingFilePath = filePath;
        }

        /// <summary>
        /// The flag is cleared first so that the replayed FireEntityChangedExternaly calls notify
        /// listeners instead of queueing again. The locking file and files no longer cached are
        /// skipped.
        /// </summary>
        internal void UnlockExternalChanges()
        {
            this.myLockExternalChanges = false;
            foreach (string path in this.myExternallyChangedFiles)
            {
                if (this.myLockingFilePath == path)
                    continue;
                VFS.PlatformFile pf = this.GetCashedFile(path);
                if (pf != null) this.FireEntityChangedExternaly(pf);
            }
            this.myExternallyChangedFiles.Clear();
            this.myLockingFilePath = null;
        }

        internal bool ExternalChangesLocked()
        {
            return this.myLockExternalChanges;
        }

        internal PlatformFileImpl GetFile(string fileName)
        {
            // Keys in fileCashe are always lower-cased paths, so every lookup, insert and removal
            // must lower-case first; a mixed-case key would never be found again. PlatformFileImpl
            // keeps the name as given, so the file's path (audit results, exports) keeps its case.
            string name = fileName;
            fileName = fileName.ToLower();
            PlatformFileImpl pf = this.GetCashedFile(fileName);
            if (pf == null)
            {
                // A file already known to the global external-file cache is moved into this
                // project, and its content is dropped before reuse.
                pf = Cashe.GetCashedExternalFile(fileName);
                if (pf == null)
                {
                    pf = new PlatformFileImpl(name);
                }
                else
                {
                    Cashe.RemoveExternalFile(fileName);
                    pf.DropContent(false);
                }

                this.fileCashe[fileName] = pf;
            }
            return pf;
        }

        internal void RemoveFromCashe(string fileName)
        {
            fileName = fileName.ToLower();
            this.fileCashe.Remove(fileName);
        }

		/// <summary>
		/// pf.FullName must already hold the new name, because it becomes the new key.
		/// </summary>
		internal void UpdateCasheOnFileRenamed(PlatformFileImpl pf, string oldFileName)
		{
            oldFileName = oldFileName.ToLower();
			this.fileCashe.Remove(oldFileName);
			this.fileCashe[pf.FullName.ToLower()] = pf;
		}

		/// <summary>
		/// The Hashtable indexer returns null for a missing key, so an uncached path gives null.
		/// </summary>
		internal PlatformFileImpl GetCashedFile(string fileName)
		{
            fileName = fileName.ToLower();
            PlatformFileImpl platformFile = this.fileCashe[fileName] as PlatformFileImpl;
			return platformFile;
		}

        internal bool Contains(IOTAModule m)
        {
            return Contains(m.FileName);
        }

		/// <summary>
		/// Loads the project files first if needed. An existing directory gets a trailing backslash
		/// so it matches folder keys; for example, "C:\P\Src" is looked up as "c:\p\src\". Null
		/// returns false.
		/// </summary>
		public bool Contains(String fileName)
		{                       
			if(fileName == null)
				return false;
            fileName = fileName.ToLower();

			if (!this.projectLoaded)
				this.Files.GetEnumerator();

			try
			{
				if (Directory.Exists(fileName) && !fileName.EndsWith(@"\"))
					fileName += @"\";
			}
			catch(System.IO.IOException)
			{
			}

			return this.fileCashe.ContainsKey(fileName);
		}

        public object NativeProject
        {
            get { return this.iotaProject; }
        }

        internal IOTAProject IOTAProject
        {
            get { return this.iotaProject; }
        }

        public UMLVersion UMLVersion
        {
            get { return this.myUMLVersion; }
        }

        /// <summary>
        /// Returns this object through its ITGProject interface.
        /// </summary>
        public ITGProject TGProject
        {
            get { return this; }
        }

        /// <summary>
        /// Computed once and then kept; only updateModelSupportPath changes it afterwards.
        /// </summary>
        public string ModelSupportPath
        {
            get
            {
            	if (myModelSupportPath == null)
                    myModelSupportPath = calculateModelSupportPath();

                return myModelSupportPath;
            }
        }

		/// <summary>
		/// Takes the first module whose path contains the folder name (a case-sensitive search) and
		/// cuts the path right after that name; for example, "C:\p\ModelSupport_Proj\d\a.x" gives
		/// "C:\p\ModelSupport_Proj". Without such a module, it falls back to that folder name under
		/// the project's directory.
		/// </summary>
		private string calculateModelSupportPath()
		{
			string modelSupportPath = null;

			ICollection<IOTAModuleInfo> mis = Util.GetProjectModuleInfos(this, false);

			foreach (IOTAModuleInfo mi in mis)
			{
				string fileName = mi.FileName;
				if (fileName != null)
				{
					int folderNameIndex = 0;
					if ((folderNameIndex = fileName.IndexOf(this.ModelSupportFolderName)) != -1)
					{
						int pos = folderNameIndex + this.ModelSupportFolderName.Length;
						modelSupportPath = new DirectoryInfo(fileName.Substring(0, pos)).FullName;
						break;
					}
				}
			}

			if (modelSupportPath == null)
			{
				modelSupportPath = Path.Combine(Path.GetDirectoryName(this.FullName), this.ModelSupportFolderName);
			}

			return modelSupportPath;
		}

        private void updateModelSupportPath(string oldName, string newName)
        {
            if (this.myModelSupportPath != null)
            {
                this.myModelSupportPath = this.myModelSupportPath.Replace(GetModelSupportFolder(oldName), GetModelSupportFolder(newName));
            }
        }

        /// <summary>
        /// Checked on every call. A plain "ModelSupport" folder beside the project file takes
        /// precedence over the per-project name.
        /// </summary>
        public string ModelSupportFolderName
        {
            get 
			{
				//check whether folder is not shared
				string sharedMSDir = Path.Combine(Path.GetDirectoryName(this.IOTAProject.FileName), SUPPORT_FOLDER_PREFIX);
				if (Directory.Exists(sharedMSDir))
					return SUPPORT_FOLDER_PREFIX;

                return GetModelSupportFolder(this.Name);
            }
        }

        /// <summary>
        /// For example, "Proj" gives "ModelSupport_Proj".
        /// </summary>
        public static string GetModelSupportFolder(string projectName)
        {
			return SUPPORT_FOLDER_PREFIX + "_" + projectName;
        }

        public bool IsSaved
        {
            get 
            {
                return iotaProject != null && File.Exists(iotaProject.FileName);
            }
        }

        /// <summary>
        /// "IsDelphiDotNet" compares the personality and gives "True" or "False"; "BDSDIR" gives
        /// the IDE root directory. A leading "!" reads the rest of the name from the environment
        /// options, so "!Foo" reads "Foo". Any other name is a project option. A null value gives
        /// null.
        /// </summary>
        public string GetIDEOption(string name)
        {
            object optionValue;
            if (OPTION_PROJECT_ISDELPHIDOTNET == name)
            {
                optionValue = this.IOTAProject.Personality == OTAIDEPersonalities.sDelphiDotNetPersonality;
            }
            else
                if(name.Equals(OPTION_ENVIRONMENT_BDSDIR))
            {
                optionValue = ElreviaIDE.OTAService.RootDirectory;
            }
            else if(name.StartsWith("!"))
			{
				optionValue = ((IOTAOptions)ElreviaIDE.OTAService.EnvironmentOptions).GetOptionValue(name.Substring(1));
			}
            else
            {
                optionValue = ((IOTAOptions)this.IOTAProject.ProjectOptions).GetOptionValue(name);
            }
            if (optionValue == null)
                return null;
            else
                return optionValue.ToString();
        }

        /// <summary>
        /// Returns null after the project has been closed; otherwise it passes the request to the
        /// IDE project.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (this.iotaProject == null)
                return null;
            return this.iotaProject.GetService(serviceType);           
        }

        public VFS.PlatformFile GetExternalFile(string path)
        {           
            return Cashe.GetCashedExternalFile(path);
        }

		public string[] DefaultImports
		{
			get
			{
				return new string[] {};
			}
		}

		/// <summary>
		/// Parses the "True" or "False" text from GetIDEOption; any failure, including a null
		/// value, gives false.
		/// </summary>
		internal bool IsDelphiDotNet
        {
            get {
				bool isDotNet = false;
				try
				{
					isDotNet = Boolean.Parse(this.GetIDEOption(OPTION_PROJECT_ISDELPHIDOTNET));
				}
				catch
				{
				}
                return isDotNet;
			}
        }

        /// <summary>
        /// Must be set to true before updateReferences will build anything.
        /// </summary>
        internal bool ProjectGroupOpened
        {
            get { return this.groupOpened; }
            set { this.groupOpened = value; }
        }

		#region PlatformProject Members


		/// <summary>
		/// Returns true without doing anything when there is no refactoring engine or the
		/// personality is neither Delphi nor Delphi .NET. Otherwise it builds a rename description,
		/// passes it to the engine's setup and after-refactoring callbacks, and rethrows failures.
		/// </summary>
		bool VFS.PlatformProject.NotifyRename(string filename, 
			string namespaceName, string oldName, string newName, string symbolKind, 
			string typeName, string parentClass, string paramSig, string returnSig)
        {
            try
            {
                IRefactoringEngine e = (IRefactoringEngine)Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(IRefactoringEngine));
                if (e == null)
                    return true;
                String outputName = String.Empty;
                
                String projName =  this.iotaProject.FileName;
                String personality = this.IOTAProject.Personality;
                if (!personality.Equals(OTAIDEPersonalities.sDelphiDotNetPersonality) &&
                    !personality.Equals(OTAIDEPersonalities.sDelphiPersonality))
                    return true;
                    
                
                // XmlConvert.EncodeName escapes characters that are not allowed in XML names, so
                // values with spaces or symbols still give well-formed XML.
                string refactoringXML = String.Format("<Refactorings>\t" +
                        "<Refactoring Kind=\"RenameRefactoringKind\">\t\t" +
                        "<Symbol\t\t\t" +
                        "Namespace=\"{0}\"\t\t\t" +
                        "OldName=\"{1}\"\t\t\t" +
                        "NewName=\"{2}\"\t\t\t" +
                        "Kind=\"{3}\"\t\t\t" +
                        "Type=\"{4}\"           " +
                        "ParentClass=\"{5}\"\t\t\t" +
                        "ParamSignature=\"{6}\"\t\t\t" +
                        "ReturnSignature=\"{7}\">\t\t" +
                        "</Symbol>\t\t" +
                        "<Project\t\t\t" +
                        "Name=\"{8}\"\t\t\t" +
                        "OutputName=\"{9}\"\t\t\t" +
                        "Personality=\"{10}\"/>\t" +
                        "</Refactoring></Refactorings>", 
						XmlConvert.EncodeName(namespaceName), XmlConvert.EncodeName(oldName), XmlConvert.EncodeName(newName), XmlConvert.EncodeName(symbolKind), 
						XmlConvert.EncodeName(typeName), XmlConvert.EncodeName(parentClass), XmlConvert.EncodeName(paramSig), XmlConvert.EncodeName(returnSig), 
						XmlConvert.EncodeName(projName), XmlConvert.EncodeName(outputName), XmlConvert.EncodeName(personality));
                
                XmlDocument d = new XmlDocument();
                d.LoadXml(refactoringXML);

                BufferPositions bufferInfo = new BufferPositions(filename,"Together rename notification");

                // XmlDocument drops whitespace-only text nodes by default, so the tabs between
                // elements do not count and the first child is the Refactoring element.
                XmlNode refNode = (XmlElement)d.DocumentElement.ChildNodes[0];
                IRefactoringUserInterface uiInterface = new FakeUserInterface();
                IRefactoring rename = new TogetherRename();
                e.OnAfterRefactoringSetup(rename,
                    refNode,
                    uiInterface, null, new object[] { bufferInfo });
                e.OnAfterRefactoring(rename,
                    refNode,
                    uiInterface, null, new object[] { bufferInfo });
            }
            catch(Exception ex)
            {
                // The inner exception is rethrown when present; otherwise the original exception
                // is rethrown.
                if (ex.InnerException != null)
                    throw ex.InnerException;
                throw;
            }
            return true;
        }
		#endregion
		#endregion


        /// <summary>
        /// Every member is empty, so any user-interface call from the engine does nothing.
        /// </summary>
        private class FakeUserInterface : IRefactoringUserInterface
        {
            #region IBaseRefactoringUserInterface Members

            void IBaseRefactoringUserInterface.AddChild(IRefactoringNode parent, IRefactoringNode child)
            {

            }

            void IBaseRefactoringUserInterface.InsertChild(IRefactoringNode parent, IRefactoringNode child, NodeInsertType attachMode)
            {

            }

            void IBaseRefactoringUserInterface.RemoveChild(IRefactoringNode child)
            {

            }

            void IBaseRefactoringUserInterface.ClearChildren(IRefactoringNode parent)
            {

            }

            void IBaseRefactoringUserInterface.BeginUpdate()
            {

            }

            void IBaseRefactoringUserInterface.EndUpdate()
            {

            }

            void IBaseRefactoringUserInterface.ExpandNode(IRefactoringNode node)
            {

            }

            void IBaseRefactoringUserInterface.StatusMessage(string message)
            {

            }

            #endregion

            #region IRefactoringUserInterface Members

            void IRefactoringUserInterface.AddRootRefactoringNode(IRefactoringNode node, IRefactoring refactoring)
            {

            }

            #endregion
        }

        /// <summary>
        /// Reports that it can neither refactor nor undo, and its remaining members do nothing. It
        /// only identifies the rename to the engine callbacks.
        /// </summary>
        private class TogetherRename : IRefactoring
        {

            #region IRefactoring Members

            void IRefactoring.DoRefactoring()
            {

            }

            bool IRefactoring.CanRefactor
            {
                get { return false; }
            }

            void IRefactoring.Undo()
            {


            }

            bool IRefactoring.CanUndo
            {
                get { return false; }
            }

            void IRefactoring.Closed()
            {


            }

            #endregion
        }
    }
}
