// Stand-in for the host IDE's modules, projects and project groups (namespace
// Elrevia.Studio.ToolsAPI; these classes are in its .StandIn namespace), opened from real files:
// - a project group is a .groupproj/.bdsgroup file: MSBuild XML with <Projects Include="…"/>
//   items (optional <Dependencies>a.dproj;b.dproj</Dependencies>), or a plain text file with one
//   project path a line;
// - a project is a .dproj/.bdsproj/.cbproj/.bpr/.prj file: MSBuild XML whose DCCReference,
//   Compile and CppCompile items are its units and whose MainSource is its main source (.dpr; an
//   item holding <MainSource> names it by its Include),
//   or a plain text file with one source path a line (a listed .dpr is the main source);
//   paths are relative to the file's folder, and '#' starts a comment line;
// - any other file opens as a source module; a unit's form or header beside it (same name,
//   .dfm/.nfm/.h/.hpp) belongs to it. A file named in another case opens as the file on disk
//   (the IDE's file system ignores case).
// A .NET project (a .csproj, or a project file naming its <Personality>) serves IOTADotNetProject: its
// <Reference> and <ProjectReference> items.
// A unit (.pas) added to or removed from a program's project is listed in or taken out of the .dpr's uses clause;
// a unit renamed through the project gets the new name in its `unit` heading and its .dpr entry.
// PropertyGroup values of an XML project are its project options. Opening, closing and saving
// raise the IDE's file notifications and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Elrevia.Studio.ToolsAPI.StandIn
{
    /// <summary>The open modules: project group, projects and source files.</summary>
    public class ModuleServices : IOTAModuleServices, IOTAProjectManager
    {
        private static readonly string[] groupExtensions = { ".groupproj", ".bdsgroup" };
        private static readonly string[] projectExtensions = { ".dproj", ".bdsproj", ".cbproj", ".bpr", ".prj", ".csproj" };

        private readonly List<Module> modules = new List<Module>();
        private ProjectGroup mainProjectGroup;
        private Module currentModule;
        private IOTAProject selectedProject;

        internal static ModuleServices Instance
        {
            get { return (ModuleServices)ElreviaIDE.ModuleServices; }
        }

        private static OTAService Service
        {
            get { return (OTAService)ElreviaIDE.OTAService; }
        }

        internal static ProjectFileStorage Storage
        {
            get { return (ProjectFileStorage)ElreviaIDE.GetService(typeof(IOTAProjectFileStorage)); }
        }

        /// <summary>A path from a project or group file, relative to its folder ('\\' or '/' separated).</summary>
        internal static string FullPath(string dir, string path)
        {
            path = path.Trim().Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            return Path.GetFullPath(Path.Combine(dir, path));
        }

        internal static bool SameFile(string a, string b)
        {
            return a != null && b != null && string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
        }

        public IOTAModule CurrentModule
        {
            get { return currentModule; }
        }

        internal void SetCurrent(Module module)
        {
            currentModule = module;
        }

        /// <summary>Raised when a file is brought to the front (ShowFileName, an editor's Show): the host shows it.</summary>
        public event Action<string> FileShown;

        internal void Shown(string fileName)
        {
            Action<string> handler = FileShown;
            if (handler != null)
                handler(fileName);
        }

        public IOTAProject ActiveProject
        {
            get { return mainProjectGroup != null ? mainProjectGroup.ActiveProject : null; }
        }

        /// <summary>The project selected in the host's project tree; null when none is.</summary>
        public IOTAProject CurrentSelectionProject
        {
            get { return selectedProject; }
            set { selectedProject = value; }
        }

        public IOTAProjectGroup MainProjectGroup
        {
            get { return mainProjectGroup; }
        }

        public int ModuleCount
        {
            get { lock (modules) return modules.Count; }
        }

        public IOTAModule GetModule(int index)
        {
            lock (modules) return modules[index];
        }

        internal Module[] Modules
        {
            get { lock (modules) return modules.ToArray(); }
        }

        /// <summary>The open module of the file; a program's main source (.dpr) is its project's, as in the IDE.</summary>
        public IOTAModule FindModule(string fileName)
        {
            foreach (Module m in Modules)
                if (SameFile(m.FileName, fileName) || (m is Project && m.Editors.Exists(e => SameFile(e.FileName, fileName))))
                    return m;
            return null;
        }

        public SourceEditor FindEditor(string fileName)
        {
            foreach (Module m in Modules)
                foreach (SourceEditor e in m.Editors)
                    if (SameFile(e.FileName, fileName))
                        return e;
            return null;
        }

        /// <summary>The file's one buffer, as in the IDE: the editor an open module has for it (a program's .dpr is its
        /// project's), else that of the module it opens as.</summary>
        public SourceEditor Buffer(string fileName)
        {
            return FindEditor(fileName) ?? (SourceEditor)OpenModule(fileName).CurrentEditor;
        }

        public IOTAProject FindProjectFromFileNameEntry(string fileName)
        {
            foreach (Module m in Modules)
            {
                Project p = m as Project;
                if (p != null && (SameFile(p.FileName, fileName) || p.FileInProject(fileName)))
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Opens a project group, a project (into the main group, a new one when none is open) or
        /// a source file; an open module is returned as it is.
        /// </summary>
        public IOTAModule OpenModule(string fileName)
        {
            fileName = VirtualFileService.DiskName(Path.GetFullPath(fileName));
            Module module = (Module)FindModule(fileName);
            if (module == null)
            {
                if (!File.Exists(fileName))
                    throw new FileNotFoundException("No such file", fileName);
                string ext = Path.GetExtension(fileName).ToLowerInvariant();
                if (Array.IndexOf(groupExtensions, ext) >= 0)
                    module = OpenGroup(fileName);
                else if (Array.IndexOf(projectExtensions, ext) >= 0)
                    module = OpenProject(fileName);
                else
                    module = Open(new Module(fileName));
            }
            if (!(module is ProjectGroup) && !(module is Project))
                currentModule = module;
            return module;
        }

        private Module Open(Module module)
        {
            Service.Notify(OTAFileNotification.ofnFileOpening, module.FileName);
            lock (modules)
                modules.Add(module);
            Service.Notify(OTAFileNotification.ofnFileOpened, module.FileName);
            return module;
        }

        private ProjectGroup OpenGroup(string fileName)
        {
            if (mainProjectGroup != null)
                mainProjectGroup.Close(true);
            ProjectGroup group = new ProjectGroup(fileName);
            Service.Notify(OTAFileNotification.ofnFileOpening, fileName);
            lock (modules)
                modules.Add(group);
            mainProjectGroup = group;
            foreach (string projectFile in group.ReadProjectFiles())
                if (File.Exists(projectFile))
                    OpenProject(projectFile);
            Service.Notify(OTAFileNotification.ofnFileOpened, fileName);
            return group;
        }

        private Project OpenProject(string fileName)
        {
            if (mainProjectGroup == null)
                Open(mainProjectGroup = new ProjectGroup(Path.Combine(Path.GetDirectoryName(fileName), "ProjectGroup1.groupproj")));
            Project project = new Project(fileName);
            mainProjectGroup.AddProject(project);
            Open(project);
            Storage.Loaded(project);
            return project;
        }

        /// <summary>
        /// What the IDE does when its window is activated again: an open file changed on disk since its buffer
        /// read it is read again (one with unsaved changes when reloadModified says so), and its module tells
        /// its listeners (Modified). Returns the files read again.
        /// </summary>
        public List<string> ReloadChangedFiles(Func<string, bool> reloadModified)
        {
            List<string> reloaded = new List<string>();
            foreach (Module m in Modules)
            {
                if (m is Project || m is ProjectGroup)
                    continue;
                int before = reloaded.Count;
                foreach (SourceEditor e in m.Editors)
                    if (e.ReloadIfChanged(reloadModified))
                        reloaded.Add(e.FileName);
                if (reloaded.Count > before)
                    m.MarkModified();
            }
            return reloaded;
        }

        internal void Closed(Module module)
        {
            lock (modules)
                modules.Remove(module);
            if (currentModule == module)
                currentModule = null;
            if (selectedProject == module)
                selectedProject = null;
            if (mainProjectGroup == module)
                mainProjectGroup = null;
            else if (module is Project && mainProjectGroup != null)
                mainProjectGroup.RemoveProject((Project)module);
        }
    }

    /// <summary>An open file and its editors: the file itself, then its form or header.</summary>
    public class Module : IOTAModule
    {
        private static readonly string[] additionalExtensions = { ".dfm", ".nfm", ".xfm", ".fmx", ".h", ".hpp" };

        private string fileName;
        protected readonly List<SourceEditor> editors = new List<SourceEditor>();
        private readonly Hashtable serviceCache = new Hashtable();

        public event EventHandler Closed;
        public event EventHandler Modified;
        public event RenameNotificationHandler BeforeRename;
        public event RenameNotificationHandler AfterRename;

        internal Module(string fileName)
        {
            this.fileName = Path.GetFullPath(fileName);
            editors.Add(new SourceEditor(this, this.fileName));
            foreach (string extra in AdditionalFilesOf(this.fileName))
                editors.Add(new SourceEditor(this, extra));
        }

        /// <summary>The form or header files beside a unit (same name).</summary>
        internal static List<string> AdditionalFilesOf(string fileName)
        {
            List<string> result = new List<string>();
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (ext == ".pas" || ext == ".cpp" || ext == ".c")
                foreach (string a in additionalExtensions)
                {
                    string candidate = Path.ChangeExtension(fileName, a);
                    if (File.Exists(candidate))
                        result.Add(candidate);
                }
            return result;
        }

        public string FileName { get { return fileName; } }

        internal List<SourceEditor> Editors { get { return editors; } }

        /// <summary>The editor of the file last shown (a project's .dpr once shown), else the first.</summary>
        public IOTAEditor CurrentEditor { get { return shown ?? (editors.Count > 0 ? editors[0] : null); } }

        private SourceEditor shown;

        public int ModuleFileCount { get { return editors.Count; } }

        /// <summary>The editor at index; past the last one null, as the IDE answers (callers walk until null).</summary>
        public IOTAEditor ModuleFileEditors(int index)
        {
            return index >= 0 && index < editors.Count ? editors[index] : null;
        }

        /// <summary>The open projects that hold this file, then the project group for a project.</summary>
        private List<IOTAModule> Owners
        {
            get
            {
                List<IOTAModule> owners = new List<IOTAModule>();
                foreach (Module m in ModuleServices.Instance.Modules)
                {
                    Project p = m as Project;
                    if (p != null && p != this && p.FileInProject(fileName))
                        owners.Add(p);
                    ProjectGroup g = m as ProjectGroup;
                    if (g != null && this is Project && g.Contains((Project)this))
                        owners.Add(g);
                }
                return owners;
            }
        }

        public int OwnerModuleCount { get { return Owners.Count; } }

        public IOTAModule GetOwnerModule(int index)
        {
            return Owners[index];
        }

        public virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof(IOTAModuleServices))
                return ElreviaIDE.ModuleServices;
            return null;
        }

        /// <summary>A project service from ElreviaIDE.ProjectServiceProvider, one per project and type.</summary>
        protected object ProvidedService(Type serviceType)
        {
            lock (serviceCache)
            {
                if (!serviceCache.ContainsKey(serviceType))
                {
                    Func<IOTAProject, Type, object> provider = ElreviaIDE.ProjectServiceProvider;
                    serviceCache[serviceType] = provider != null ? provider((IOTAProject)this, serviceType) : null;
                }
                return serviceCache[serviceType];
            }
        }

        public virtual bool Save(bool changeName, bool forceSave)
        {
            foreach (SourceEditor e in editors)
                if (forceSave || e.IsModified)
                    e.Save();
            return true;
        }

        public virtual bool Close(bool forceClosed)
        {
            ((OTAService)ElreviaIDE.OTAService).Notify(OTAFileNotification.ofnFileClosing, fileName);
            FinishClose();
            return true;
        }

        protected void FinishClose()
        {
            ModuleServices.Instance.Closed(this);
            EventHandler handler = Closed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void MarkModified()
        {
            EventHandler handler = Modified;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Makes this the current module; the host shows the file (a project asked for its own file shows its main source, as in the IDE).</summary>
        public void ShowFileName(string fileName)
        {
            if (this is Project && editors.Count > 1 && ModuleServices.SameFile(fileName, this.fileName))
                fileName = editors[1].FileName;
            shown = editors.Find(e => ModuleServices.SameFile(e.FileName, fileName)) ?? shown;
            ModuleServices.Instance.SetCurrent(this);
            ModuleServices.Instance.Shown(fileName);
        }

        /// <summary>Renames the module's files on disk (the form or header follows the unit).</summary>
        internal void Rename(string newFileName)
        {
            newFileName = Path.GetFullPath(newFileName);
            RenameNotificationEventArgs args = new RenameNotificationEventArgs(fileName, newFileName);
            RenameNotificationHandler before = BeforeRename;
            if (before != null)
                before(this, args);
            foreach (SourceEditor e in editors)
            {
                string target = Path.ChangeExtension(newFileName, Path.GetExtension(e.FileName));
                if (File.Exists(e.FileName))
                    File.Move(e.FileName, target);
                e.Rename(target);
            }
            fileName = newFileName;
            RenameNotificationHandler after = AfterRename;
            if (after != null)
                after(this, args);
        }
    }

    public class ModuleInfo : IOTAModuleInfo
    {
        private string fileName;

        internal ModuleInfo(string fileName)
        {
            this.fileName = fileName;
        }

        public string FileName { get { return fileName; } }

        internal void Rename(string newFileName)
        {
            fileName = newFileName;
        }

        private List<string> Additional { get { return Module.AdditionalFilesOf(fileName); } }

        public int AdditionalFilesCount { get { return Additional.Count; } }

        public string AdditionalFiles(int index)
        {
            return Additional[index];
        }
    }

    /// <summary>A project opened from its project file (see the top of this file).</summary>
    public class Project : Module, IOTAProject, ISilentProjectFileRemove, IOTADotNetProject
    {
        private static readonly string[] itemElements = { "DCCReference", "Compile", "CppCompile" };

        private readonly References references = new References();
        private string personality;

        private readonly List<ModuleInfo> moduleInfos = new List<ModuleInfo>();
        private readonly Options options = new Options();
        private XmlDocument xml;
        private string mainSource;
        private Guid projectGuid;

        public event ModuleAddedRemovedEventHandler ModuleAdded;
        public event ModuleAddedRemovedEventHandler ModuleRemoved;
        public event ModuleRenamedEventHandler ModuleRenamed;

        internal Project(string fileName) : base(fileName)
        {
            editors.RemoveRange(1, editors.Count - 1);
            string dir = Path.GetDirectoryName(FileName);
            string content = File.ReadAllText(FileName);
            if (content.TrimStart().StartsWith("<"))
            {
                xml = new XmlDocument();
                xml.LoadXml(content);
                foreach (XmlElement e in xml.GetElementsByTagName("*"))
                {
                    if (Array.IndexOf(itemElements, e.LocalName) >= 0 && e.HasAttribute("Include"))
                        moduleInfos.Add(new ModuleInfo(ModuleServices.FullPath(dir, e.GetAttribute("Include"))));
                    else if ((e.LocalName == "Reference" || e.LocalName == "ProjectReference") && e.HasAttribute("Include"))
                        references.Add(new Reference(dir, e));
                    else if (e.LocalName == "Personality")
                        personality = e.InnerText.Trim();
                    else if (e.LocalName == "MainSource")
                    {
                        // <DelphiCompile Include="App.dpr"><MainSource>MainSource</MainSource> names it by its item.
                        XmlElement item = (XmlElement)e.ParentNode;
                        mainSource = ModuleServices.FullPath(dir, item.HasAttribute("Include") ? item.GetAttribute("Include") : e.InnerText);
                    }
                    else if (e.ParentNode != null && e.ParentNode.LocalName == "PropertyGroup" && e.ChildNodes.Count == 1 && e.FirstChild is XmlText)
                        options.SetOptionValue(e.LocalName, e.InnerText);
                }
                object guid = options.GetOptionValue("ProjectGuid");
                if (guid != null)
                    projectGuid = new Guid((string)guid);
            }
            else
            {
                foreach (string line in content.Split('\n'))
                {
                    string entry = line.Trim();
                    if (entry.Length == 0 || entry.StartsWith("#"))
                        continue;
                    string path = ModuleServices.FullPath(dir, entry);
                    if (Path.GetExtension(path).ToLowerInvariant() == ".dpr")
                        mainSource = path;
                    else
                        moduleInfos.Add(new ModuleInfo(path));
                }
            }
            if (projectGuid == Guid.Empty)
                using (MD5 md5 = MD5.Create())
                    projectGuid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(FileName.ToLowerInvariant())));
            if (mainSource != null)
                editors.Add(new SourceEditor(this, mainSource));
        }

        /// <summary>
        /// The project file's own (&lt;Personality&gt;); else C# for a .csproj, C++Builder for a
        /// .cbproj/.bpr or a list of C/C++ sources, Delphi otherwise.
        /// </summary>
        public string Personality
        {
            get
            {
                if (personality != null)
                    return personality;
                string ext = Path.GetExtension(FileName).ToLowerInvariant();
                if (ext == ".csproj")
                    return OTAIDEPersonalities.sCSharpPersonality;
                if (ext == ".cbproj" || ext == ".bpr")
                    return OTAIDEPersonalities.sCBuilderPersonality;
                if (xml == null && moduleInfos.Count > 0)
                {
                    string first = Path.GetExtension(moduleInfos[0].FileName).ToLowerInvariant();
                    if (first == ".cpp" || first == ".c" || first == ".h" || first == ".hpp")
                        return OTAIDEPersonalities.sCBuilderPersonality;
                }
                return OTAIDEPersonalities.sDelphiPersonality;
            }
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IOTADotNetProject))
                return Personality == OTAIDEPersonalities.sDelphiDotNetPersonality || Personality == OTAIDEPersonalities.sCSharpPersonality ? this : null;
            object service = base.GetService(serviceType);
            if (service == null && serviceType != typeof(IOTAProjectGroupProjectDependencies))
                service = ProvidedService(serviceType);
            return service;
        }

        /// <summary>A .NET project's &lt;Reference&gt; and &lt;ProjectReference&gt; items.</summary>
        public IOTAReferences References { get { return references; } }

        public int ModuleCount { get { lock (moduleInfos) return moduleInfos.Count; } }

        public IOTAModuleInfo GetModuleInfo(int index)
        {
            lock (moduleInfos) return moduleInfos[index];
        }

        public string GetModuleFileName(int index)
        {
            return GetModuleInfo(index).FileName;
        }

        private ModuleInfo Find(string fileName)
        {
            lock (moduleInfos)
                return moduleInfos.Find(delegate(ModuleInfo mi) { return SameFile(mi.FileName, fileName); });
        }

        private static bool SameFile(string a, string b)
        {
            return ModuleServices.SameFile(a, b);
        }

        public bool FileInProject(string fileName)
        {
            if (SameFile(mainSource, fileName))
                return true;
            lock (moduleInfos)
                foreach (ModuleInfo mi in moduleInfos)
                    if (SameFile(mi.FileName, fileName) || Module.AdditionalFilesOf(mi.FileName).Exists(delegate(string a) { return SameFile(a, fileName); }))
                        return true;
            return false;
        }

        public void AddFile(string fileName)
        {
            fileName = Path.GetFullPath(fileName);
            if (Find(fileName) != null)
                return;
            lock (moduleInfos)
                moduleInfos.Add(new ModuleInfo(fileName));
            if (xml != null)
            {
                XmlElement item = xml.CreateElement(Personality == OTAIDEPersonalities.sCBuilderPersonality ? "CppCompile" : "DCCReference", xml.DocumentElement.NamespaceURI);
                item.SetAttribute("Include", RelativePath(fileName));
                XmlNodeList groups = xml.GetElementsByTagName("ItemGroup");
                XmlNode group = groups.Count > 0 ? groups[0] : xml.DocumentElement.AppendChild(xml.CreateElement("ItemGroup", xml.DocumentElement.NamespaceURI));
                group.AppendChild(item);
            }
            ProgramUses(fileName, true);
            ModuleAddedRemovedEventHandler handler = ModuleAdded;
            if (handler != null)
                handler(this, new ModuleAddedRemovedEventArgs(fileName));
            MarkModified();
        }

        public void AddFile(string fileName, bool isUnitOrForm)
        {
            AddFile(fileName);
        }

        public void AddFile(string fileName, string parentPath)
        {
            AddFile(fileName);
        }

        /// <summary>
        /// Drops the file from the unit list without a question; the project's ModuleRemoved is raised as for
        /// any removal (032 drops the file from its cache there, and its callers lock or mute what it fires).
        /// </summary>
        public void SilentRemoveFile(string fileName)
        {
            ModuleInfo mi = Find(fileName);
            if (mi == null)
                return;
            lock (moduleInfos)
                moduleInfos.Remove(mi);
            XmlElement item = XmlItem(mi.FileName);
            if (item != null)
                item.ParentNode.RemoveChild(item);
            ProgramUses(mi.FileName, false);
            ModuleAddedRemovedEventHandler handler = ModuleRemoved;
            if (handler != null)
                handler(this, new ModuleAddedRemovedEventArgs(mi.FileName));
        }

        /// <summary>
        /// A unit added to a Delphi program is listed in its main source's (.dpr) uses clause as
        /// <c>Name in 'relative\path.pas'</c> (a clause is made after the program heading when there is none),
        /// and taken out of it when the unit is removed, as the IDE does; the .dpr buffer is written when the
        /// project is saved. Comments and strings are skipped when the clause is looked for.
        /// </summary>
        /// <param name="renamedTo">when given, the unit's name and path in its entry are written for its new file (the IDE's rename)</param>
        private void ProgramUses(string fileName, bool add, string renamedTo = null)
        {
            if (mainSource == null || !mainSource.EndsWith(".dpr", StringComparison.OrdinalIgnoreCase) || !fileName.EndsWith(".pas", StringComparison.OrdinalIgnoreCase))
                return;
            SourceEditor program = editors[1];
            string text = program.Text;
            string code = CodeOnly(text);
            string name = Path.GetFileNameWithoutExtension(fileName), nl = text.Contains("\r\n") ? "\r\n" : "\n";
            Match uses = Regex.Match(code, @"\buses\b([^;]*);", RegexOptions.IgnoreCase);
            int list = uses.Groups[1].Index;
            List<Match> entries = Regex.Matches(uses.Groups[1].Value, "[^,]+").Cast<Match>().ToList();
            int k = entries.FindIndex(e => string.Equals(Regex.Match(e.Value, @"[\w.]+").Value, name, StringComparison.OrdinalIgnoreCase));
            if (renamedTo != null && k >= 0)
            {
                int at = list + entries[k].Index + Regex.Match(entries[k].Value, @"[\w.]+").Index;
                Match unit = new Regex(@"\G[\w.]+(\s+in\s+'[^']*')?", RegexOptions.IgnoreCase).Match(text, at);
                program.SetText(text.Remove(at, unit.Length).Insert(at, UsesEntry(renamedTo)));
            }
            else if (add && k < 0)
            {
                string entry = UsesEntry(fileName);
                Match heading = Regex.Match(code, @"\bprogram\b[^;]*;", RegexOptions.IgnoreCase);
                if (uses.Success)
                    program.SetText(text.Insert(list + uses.Groups[1].Length, "," + nl + "  " + entry));
                else if (heading.Success)
                    program.SetText(text.Insert(heading.Index + heading.Length, nl + nl + "uses" + nl + "  " + entry + ";"));
            }
            else if (!add && k >= 0)
            {
                Func<Match, int> first = e => list + e.Index + e.Length - e.Value.TrimStart().Length;
                if (entries.Count == 1)
                    program.SetText(text.Remove(uses.Index, uses.Length));
                else if (k > 0)
                    program.SetText(text.Remove(list + entries[k].Index - 1, entries[k].Length + 1));
                else
                    program.SetText(text.Remove(first(entries[0]), first(entries[1]) - first(entries[0])));
            }
        }

        /// <summary>The text with its comments and strings blanked out (positions kept).</summary>
        private static string CodeOnly(string text)
        {
            return Regex.Replace(text, @"\{[^}]*\}|\(\*[\s\S]*?\*\)|//[^\n]*|'[^']*'", m => new string(' ', m.Length));
        }

        /// <summary>A unit's entry in the program's uses clause: <c>Name in 'relative\path.pas'</c>.</summary>
        private string UsesEntry(string fileName)
        {
            return Path.GetFileNameWithoutExtension(fileName) + " in '" + RelativePath(fileName).Replace('/', '\\') + "'";
        }

        public void RemoveFile(string fileName)
        {
            ModuleInfo mi = Find(fileName);
            if (mi == null)
                return;
            SilentRemoveFile(fileName);
            MarkModified();
        }

        /// <summary>Renames a unit of the project (with its open module and files on disk), or the project itself; the new name may be written with the IDE's '\' separators.</summary>
        public void Rename(string oldFileName, string newFileName)
        {
            newFileName = Path.GetFullPath(newFileName.Replace('\\', Path.DirectorySeparatorChar));
            if (SameFile(oldFileName, FileName))
            {
                base.Rename(newFileName);
                if (mainSource != null)
                    mainSource = editors[1].FileName;
                return;
            }
            ModuleInfo mi = Find(oldFileName);
            if (mi == null)
                throw new ArgumentException("Not in the project: " + oldFileName, "oldFileName");
            string old = mi.FileName;
            // the unit is opened and the listener told before its files move: it finds the module and its files by their old names
            Module open = (Module)(ElreviaIDE.ModuleServices.FindModule(old) ?? ElreviaIDE.ModuleServices.OpenModule(old));
            ModuleRenamedEventHandler handler = ModuleRenamed;
            if (handler != null)
                handler(this, new ModuleRenamedEventArgs(old, newFileName));
            if (open != null)
                open.Rename(newFileName);
            else
            {
                foreach (string extra in Module.AdditionalFilesOf(old))
                    File.Move(extra, Path.ChangeExtension(newFileName, Path.GetExtension(extra)));
                File.Move(old, newFileName);
            }
            mi.Rename(newFileName);
            // as the IDE does, a Delphi unit's heading and the program's uses entry take its new name
            if (open != null && newFileName.EndsWith(".pas", StringComparison.OrdinalIgnoreCase))
            {
                SourceEditor unit = open.Editors[0];
                Group name = Regex.Match(CodeOnly(unit.Text), @"\bunit\s+([\w.]+)", RegexOptions.IgnoreCase).Groups[1];
                if (name.Success)
                    unit.SetText(unit.Text.Remove(name.Index, name.Length).Insert(name.Index, Path.GetFileNameWithoutExtension(newFileName)));
            }
            ProgramUses(old, false, newFileName);
            XmlElement item = XmlItem(old);
            if (item != null)
                item.SetAttribute("Include", RelativePath(newFileName));
            MarkModified();
        }

        private XmlElement XmlItem(string fileName)
        {
            if (xml == null)
                return null;
            string dir = Path.GetDirectoryName(FileName);
            foreach (XmlElement e in xml.GetElementsByTagName("*"))
                if (Array.IndexOf(itemElements, e.LocalName) >= 0 && SameFile(ModuleServices.FullPath(dir, e.GetAttribute("Include")), fileName))
                    return e;
            return null;
        }

        private string RelativePath(string fileName)
        {
            Uri dir = new Uri(Path.GetDirectoryName(FileName) + Path.DirectorySeparatorChar);
            return Uri.UnescapeDataString(dir.MakeRelativeUri(new Uri(fileName)).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>The text of a node under the project file's ProjectExtensions (a storage notifier's data); null when absent.</summary>
        internal string GetExtension(string name)
        {
            if (xml == null)
                return null;
            foreach (XmlElement e in xml.GetElementsByTagName(name))
                if (e.ParentNode != null && e.ParentNode.LocalName == "ProjectExtensions")
                    return e.InnerText;
            return null;
        }

        /// <summary>Sets (null: removes) a node under the project file's ProjectExtensions; written with the project.</summary>
        internal void SetExtension(string name, string value)
        {
            if (xml == null)
                return;
            string ns = xml.DocumentElement.NamespaceURI;
            XmlNodeList found = xml.GetElementsByTagName("ProjectExtensions");
            XmlNode extensions = found.Count > 0 ? found[0] : null;
            if (extensions == null && value == null)
                return;
            if (extensions == null)
                extensions = xml.DocumentElement.AppendChild(xml.CreateElement("ProjectExtensions", ns));
            XmlNode node = null;
            foreach (XmlNode n in extensions.ChildNodes)
                if (n.LocalName == name)
                    node = n;
            if (value == null)
            {
                if (node != null)
                    extensions.RemoveChild(node);
                return;
            }
            if (node == null)
                node = extensions.AppendChild(xml.CreateElement(name, ns));
            node.InnerText = value;
        }

        public Guid ProjectGUID { get { return projectGuid; } }

        public IOTAProjectOptions ProjectOptions { get { return options; } }

        /// <summary>Writes the project file (its unit list) and the main source.</summary>
        public override bool Save(bool changeName, bool forceSave)
        {
            ModuleServices.Storage.Saving(this);
            if (xml != null)
                xml.Save(FileName);
            else
            {
                StringBuilder list = new StringBuilder();
                if (mainSource != null)
                    list.AppendLine(RelativePath(mainSource));
                lock (moduleInfos)
                    foreach (ModuleInfo mi in moduleInfos)
                        list.AppendLine(RelativePath(mi.FileName));
                File.WriteAllText(FileName, list.ToString());
            }
            editors[0].Reload();
            for (int i = 1; i < editors.Count; i++)
                if (forceSave || editors[i].IsModified)
                    editors[i].Save();
            return true;
        }

        /// <summary>Closes the project's open files, then the project.</summary>
        public override bool Close(bool forceClosed)
        {
            foreach (Module m in ModuleServices.Instance.Modules)
                if (!(m is Project) && !(m is ProjectGroup) && FileInProject(m.FileName))
                    m.Close(forceClosed);
            ModuleServices.Storage.Closing(this);
            return base.Close(forceClosed);
        }
    }

    /// <summary>
    /// An assembly a .NET project references: &lt;Reference Include="System.Xml, Version=…"&gt; (its HintPath the
    /// path), or another project: &lt;ProjectReference Include="..\B\B.csproj"&gt; (its &lt;Project&gt; the GUID).
    /// </summary>
    public class Reference : IOTAReference
    {
        private readonly string name;
        private readonly string path = string.Empty;
        private readonly Guid projectGuid;

        internal Reference(string dir, XmlElement item)
        {
            string include = item.GetAttribute("Include");
            foreach (XmlElement child in item.ChildNodes.OfType<XmlElement>())
                if (child.LocalName == "HintPath")
                    path = ModuleServices.FullPath(dir, child.InnerText);
                else if (child.LocalName == "Project")
                    projectGuid = new Guid(child.InnerText.Trim());
            if (item.LocalName == "ProjectReference")
            {
                path = ModuleServices.FullPath(dir, include);
                name = System.IO.Path.GetFileNameWithoutExtension(path);
            }
            else
                name = include.Split(',')[0].Trim();
        }

        public string Name { get { return name; } }
        public string Path { get { return path; } }
        public Guid ProjectGUID { get { return projectGuid; } }
        public bool Replace { get { return false; } }
    }

    public class References : IOTAReferences
    {
        private readonly List<Reference> items = new List<Reference>();

        internal void Add(Reference reference)
        {
            items.Add(reference);
        }

        public int Count { get { return items.Count; } }
        public IOTAReference this[int index] { get { return items[index]; } }
    }

    public class ProjectList : IOTAProjectDependenciesList
    {
        private readonly List<IOTAProject> projects;

        internal ProjectList(List<IOTAProject> projects)
        {
            this.projects = projects;
        }

        public int ProjectCount { get { return projects.Count; } }
        public IOTAProject this[int index] { get { return projects[index]; } }
    }

    /// <summary>A project group opened from its file, or the unsaved group a lone project opens in.</summary>
    public class ProjectGroup : Module, IOTAProjectGroup, IOTAProjectGroupProjectDependencies
    {
        private readonly List<Project> projects = new List<Project>();
        private readonly Hashtable dependencies = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private Project activeProject;

        internal ProjectGroup(string fileName) : base(fileName)
        {
        }

        /// <summary>The project files the group file lists, and their dependencies.</summary>
        internal List<string> ReadProjectFiles()
        {
            List<string> files = new List<string>();
            string dir = Path.GetDirectoryName(FileName);
            string content = File.ReadAllText(FileName);
            if (content.TrimStart().StartsWith("<"))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(content);
                foreach (XmlElement e in doc.GetElementsByTagName("*"))
                {
                    if (e.LocalName != "Projects" || !e.HasAttribute("Include"))
                        continue;
                    string file = ModuleServices.FullPath(dir, e.GetAttribute("Include"));
                    files.Add(file);
                    List<string> deps = new List<string>();
                    foreach (XmlNode d in e.ChildNodes)
                        if (d.LocalName == "Dependencies")
                            foreach (string dep in d.InnerText.Split(';'))
                                if (dep.Trim().Length > 0)
                                    deps.Add(ModuleServices.FullPath(dir, dep));
                    dependencies[file] = deps;
                }
            }
            else
            {
                foreach (string line in content.Split('\n'))
                    if (line.Trim().Length > 0 && !line.Trim().StartsWith("#"))
                        files.Add(ModuleServices.FullPath(dir, line));
            }
            return files;
        }

        internal void AddProject(Project project)
        {
            lock (projects)
                projects.Add(project);
            if (activeProject == null)
                activeProject = project;
            MarkModified();
        }

        internal void RemoveProject(Project project)
        {
            lock (projects)
                projects.Remove(project);
            if (activeProject == project)
                activeProject = projects.Count > 0 ? projects[0] : null;
            MarkModified();
        }

        internal bool Contains(Project project)
        {
            lock (projects)
                return projects.Contains(project);
        }

        public IOTAProject ActiveProject { get { return activeProject; } }

        public int ProjectCount { get { lock (projects) return projects.Count; } }

        public IOTAProjectDependenciesList GetProjectDependencies(IOTAProject project)
        {
            List<IOTAProject> result = new List<IOTAProject>();
            List<string> deps = (List<string>)dependencies[project.FileName];
            if (deps != null)
                lock (projects)
                    foreach (Project p in projects)
                        if (deps.Exists(delegate(string d) { return SameFile(d, p.FileName); }))
                            result.Add(p);
            return new ProjectList(result);
        }

        private static bool SameFile(string a, string b)
        {
            return ModuleServices.SameFile(a, b);
        }

        /// <summary>Closes the group's projects, then the group.</summary>
        public override bool Close(bool forceClosed)
        {
            ((OTAService)ElreviaIDE.OTAService).Notify(OTAFileNotification.ofnFileClosing, FileName);
            Project[] current;
            lock (projects)
                current = projects.ToArray();
            foreach (Project p in current)
                p.Close(forceClosed);
            FinishClose();
            return true;
        }

        /// <summary>Writes the group file: one project a line, or the MSBuild form for a .groupproj.</summary>
        public override bool Save(bool changeName, bool forceSave)
        {
            StringBuilder content = new StringBuilder();
            Uri dir = new Uri(Path.GetDirectoryName(FileName) + Path.DirectorySeparatorChar);
            bool msbuild = Path.GetExtension(FileName).ToLowerInvariant() == ".groupproj";
            if (msbuild)
                content.AppendLine("<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">").AppendLine("  <ItemGroup>");
            lock (projects)
                foreach (Project p in projects)
                {
                    string rel = Uri.UnescapeDataString(dir.MakeRelativeUri(new Uri(p.FileName)).ToString()).Replace('/', Path.DirectorySeparatorChar);
                    content.AppendLine(msbuild ? "    <Projects Include=\"" + System.Security.SecurityElement.Escape(rel) + "\" />" : rel);
                }
            if (msbuild)
                content.AppendLine("  </ItemGroup>").AppendLine("</Project>");
            File.WriteAllText(FileName, content.ToString());
            return true;
        }
    }
}
