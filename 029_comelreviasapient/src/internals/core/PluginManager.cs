/*
 * Discovers plugins on disk and builds the registry of extensions, code inspectors and their
 * analyzer trees and parameters. Each plugin path entry is either a directory whose subdirectories
 * each hold a sapient.xml manifest, or a single manifest path. Each manifest is parsed into a
 * Plugin: description, requirements, deployment, then extensions, then inspectors. Every inspector
 * is stored in both the inspector list and the extension list, so id lookups and duplicate checks
 * on extensions also cover inspectors. After all manifests are read, a final pass gives each
 * extension without a run class the run class of a default inspector in the same category.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.IDEInterop;
using com.elrevia.sapient.core;
using com.elrevia.sapient.util;
using System.Globalization;
using ArrayList = System.Collections.ArrayList;
using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using System.IO;

namespace com.elrevia.sapient.internals.core
{
	public class PluginManager
	{
        /// <summary>
        /// Each plugin subdirectory must contain a manifest with this file name to be loaded.
        /// </summary>
        private const System.String PLUGIN_MANIFEST = "sapient.xml";
        private const System.String PLUGIN_PROPERTIES = "sapient";
        /// <summary>
        /// Query path for the first extension element; later siblings are reached by tag in
        /// readExtensions.
        /// </summary>
        private const System.String EXTENSION_PATH = "/plugin/extension";
        private const System.String EXTENSION_TAG = "extension";
        private const System.String INSPECTOR_PATH = "/plugin/inspector";
        private const System.String INSPECTOR_TAG = "inspector";
        private const System.String PARAMETER = "parameter";


        //parameter:
        private const System.String ATTR_CATEGORY = "category";
        private const System.String ATTR_RUNCLASS = "runclass";
        private const System.String ATTR_DEFAULT = "default";
        private const System.String ATTR_ID = "id";
        private const System.String ATTR_NAME = "name";
        private const System.String ATTR_VERSION = "version";
        private const System.String ATTR_MIN_VALUE = "minvalue";
        private const System.String ATTR_MAX_VALUE = "maxvalue";
        private const System.String ATTR_TYPE = "type";
        private const System.String ATTR_VALUE = "value";

        /// <summary>
        /// One entry per plugin root; propResNames and, when not null, loaders are indexed in
        /// parallel with it, so they need at least as many entries.
        /// </summary>
        private System.String[] pluginPath;

        private System.String[] propResNames;

        private PluginLoader[] loaders;

        /// <summary>
        /// Plugins in load order; shutdown visits them in this order.
        /// </summary>
        private SafeArrayList plugins = new SafeArrayList();

        /// <summary>
        /// Holds plain extensions and code inspectors together; inspectors are added here as well
        /// as to the inspectors list.
        /// </summary>
        private SafeArrayList extensions = new SafeArrayList();

        private SafeArrayList inspectors = new SafeArrayList();

        /// <summary>
        /// Stores the arguments only; nothing is loaded until init is called.
        /// </summary>
        internal PluginManager(System.String[] pluginPath, System.String[] propResNames, PluginLoader[] loaders)
        {
            this.pluginPath = pluginPath;
            this.propResNames = propResNames;
            this.loaders = loaders;
        }

        /// <summary>
        /// Computed from the IDE's current culture on first read and cached in a static field for
        /// later reads, so a later culture change is not seen.
        /// </summary>
        public static System.String ElreviaLanguage
        {
            get
            {
                if (elreviaLanguage == null)
                {
                    elreviaLanguage = IdeService.Instance.CurrentCulture.TwoLetterISOLanguageName;
                }
                return elreviaLanguage;
            }
            
        }
        /// <summary>
        /// Built on first read from the cached two-letter language, for example "de" gives the
        /// neutral German culture, and cached like the language.
        /// </summary>
        public static CultureInfo ElreviaLocale
        {
            get
            {
                if (elreviaLocale == null)
                {
                    elreviaLocale = new CultureInfo(ElreviaLanguage);
                }
                return elreviaLocale;
            }
            
        }
        /// <summary>
        /// With no plugin path given, falls back to the single boot path and returns false without
        /// loading anything if that is also null. In the fallback case propResNames[0] must still
        /// exist, because loadPlugins indexes it in step with the path.
        /// </summary>
        internal System.Boolean init()
        {
            if (pluginPath == null)
            {
                System.String path = PluginLoader.BootPath;
                if (path == null)
                {
                    return false;
                }
                pluginPath = new System.String[] { path };
            }
            loadPlugins();
            return true;
        }

		
        /// <summary>
        /// Linear search by exact id. Inspectors are in this list too, so an inspector id is found
        /// here as well; returns null when nothing matches.
        /// </summary>
        internal Extension getExtension(System.String name)
        {
            for (System.Int32 i = 0; i < extensions.size(); i++)
            {
                Extension ext = (Extension) extensions.getItem(i);
                if (ext.Id.Equals(name))
                {
                    return ext;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search of the inspector list only; returns null when no inspector has that id.
        /// </summary>
        internal CodeInspector getCodeInspector(System.String name)
        {
            for (System.Int32 i = 0; i < inspectors.size(); i++)
            {
                CodeInspector inspector = (CodeInspector) inspectors.getItem(i);
                if (inspector.Id.Equals(name))
                {
                    return inspector;
                }
            }
            return null;
        }

        /// <summary>
        /// Each read builds a new array from the current list, so callers can change it without
        /// touching the registry. It contains inspectors as well as plain extensions.
        /// </summary>
        internal IExtensionDescriptor[] Extensions
        {
            get
            {
                IExtensionDescriptor[] result = new IExtensionDescriptor[extensions.size()];
                extensions.toArray(result);
                return result;
            }
            
        }
        internal ICodeInspectorDescriptor[] CodeInspectors
        {
            get
            {
                ICodeInspectorDescriptor[] result = new ICodeInspectorDescriptor[inspectors.size()];
                inspectors.toArray(result);
                return result;
            }
            
        }
        /// <summary>
        /// Shuts plugins down in the order they were loaded.
        /// </summary>
        internal void  shutdown()
        {
            for (System.Int32 i = 0; i < numPlugins(); i++)
            {
                getPlugin(i).shutdown();
            }
        }

        private System.Int32 numPlugins()
        {
            return plugins.size();
        }

        private Plugin getPlugin(System.Int32 i)
        {
            return (Plugin) plugins.getItem(i);
        }

        /// <summary>
        /// One parser object is reused for every manifest; each parse replaces its content before
        /// it is queried.
        /// </summary>
        private void  loadPlugins()
        {
            XMLParser parser = new XMLParser();
            for (System.Int32 i = 0; i < pluginPath.Length; i++)
            {
                FileInfo dir = new FileInfo(pluginPath[i]);
                // A single property loader per path entry is shared by every plugin found under
                // that entry.
                PropertyLoader propLoader = new PropertyLoader(this, propResNames[i]);
                // A path that is a directory is scanned one level deep: only subdirectories are
                // considered, and plain files directly inside it are ignored.
                if (Directory.Exists(dir.FullName))
                {
                    System.String[] contents = Directory.GetFileSystemEntries(dir.FullName);
                    if (contents != null)
                    {
                        for (System.Int32 j = 0; j < contents.Length; j++)
                        {
                            FileInfo file = new FileInfo(contents[j]);
                            if (Directory.Exists(file.FullName))
                            {
                                // The manifest path is built with a backslash separator.
                                FileInfo manifest = new FileInfo(file.FullName + '\\' + PLUGIN_MANIFEST);
                                if (File.Exists(manifest.FullName) || Directory.Exists(manifest.FullName))
                                {
                                    processManifestFile(parser, getClassLoader(i), manifest, propLoader);
                                }
                            }
                        }
                    }
                }
                else if (File.Exists(dir.FullName) || Directory.Exists(dir.FullName))
                {
                    processManifestFile(parser, getClassLoader(i), dir, propLoader);
                }
            }
            // default runClass handling
            for (System.Int32 i = 0; i < extensions.size(); i++)
            {
                Extension prop = (Extension) extensions.getItem(i);
                if (prop.RunClass == null)
                {
                    // Category is never null here, because readExtensions skips entries without
                    // one.
                    System.String defaultRuntimeClass = getDefaultRuntimeClass(prop.Category);
                    if (defaultRuntimeClass != null)
                    {
                        prop.RunClass = defaultRuntimeClass;
                    }
                    else
                    {
                        // error
                        StaticAnalyzer.Instance.log(3, "PluginManager.16", new System.Object[]{ATTR_RUNCLASS, prop.Id});
                    }
                }
            }
        }

        /// <summary>
        /// Returns the run class of the first default inspector, in load order, whose category
        /// matches and that has a run class; returns null if none does.
        /// </summary>
        private System.String getDefaultRuntimeClass(System.String category)
        {
            for (System.Int32 i = 0; i < inspectors.size(); i++)
            {
                CodeInspector entryPoint = (CodeInspector) inspectors.getItem(i);
                if (entryPoint.Default && category.Equals(entryPoint.Category) && entryPoint.RunClass != null)
                {
                    return entryPoint.RunClass;
                }
            }
            return null;
        }

        /// <summary>
        /// When no loaders array was given, every plugin gets a null loader.
        /// </summary>
        private PluginLoader getClassLoader(System.Int32 i)
        {
            return loaders != null?loaders[i]:null;
        }

        /// <summary>
        /// A manifest that fails to parse, or an I/O error, is logged and that plugin is skipped;
        /// loading continues with the next manifest.
        /// </summary>
        private void  processManifestFile(XMLParser parser, PluginLoader loader, FileInfo manifest, PropertyLoader propLoader)
        {
            try
            {
                StaticAnalyzer.Instance.log(2, "PluginManager.2", new System.Object[]{manifest.FullName});
                if (!parser.parse(manifest))
                {
                    StaticAnalyzer.Instance.log(3, "PluginManager.3", new System.Object[]{manifest.FullName});
                    return ;
                }

                // The plugin location is the URL of the directory containing the manifest, not of
                // the manifest file.
                parsePlugin(URLCoder.fileToURL(new FileInfo(manifest.DirectoryName)), propLoader, parser, loader);
            }
            catch (System.IO.IOException e)
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.3", new System.Object[]{manifest.FullName}, e);
            }
        }

        /// <summary>
        /// Reads description, requires and deployment, creates and registers the Plugin, then reads
        /// its extensions followed by its inspectors. Returns null and registers nothing when a
        /// required description or deployment attribute is empty or its element is missing.
        /// </summary>
        private Plugin parsePlugin(System.Uri location, PropertyLoader propLoader, XMLParser parser, PluginLoader loader)
        {
            // parse description
            System.String id;
            System.String name;
            System.String version;
            System.String library;
            System.String runClass;
            // Stays null when the manifest has no requires element, and becomes an empty list when
            // the element is present but has no valid entries.
            System.Collections.ArrayList required = null;
            XMLParser.Element root = parser.getElement("/plugin/description");
            if (root == null)
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.4", new System.Object[]{location});
                return null;
            }
            id = root.getAttribute(ATTR_ID);
            if (id.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.5", new System.Object[]{location});
                return null;
            }
            name = root.getAttribute(ATTR_NAME);
            if (name.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.6", new System.Object[]{location});
                return null;
            }
            version = root.getAttribute(ATTR_VERSION);
            if (version.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.7", new System.Object[]{location});
                return null;
            }

            // parse requires
            XMLParser.Element reqRoot = parser.getElement("/plugin/requires");
            if (reqRoot != null)
            {
                required = new System.Collections.ArrayList();
                // Walks sibling extension elements under requires; an entry with an empty id is
                // logged and left out, and the rest are still read.
                for (XMLParser.Element extEl = reqRoot.getFirstElement(EXTENSION_TAG); extEl != null; extEl = extEl.getNextElement(EXTENSION_TAG))
                {
                    System.String extId = extEl.getAttribute(ATTR_ID);
                    if (extId.Equals(""))
                    {
                        StaticAnalyzer.Instance.log(3, "PluginManager.8", new System.Object[]{location});
                    }
                    else
                        required.Add(extId);
                }
            }

            // parse deploy
            XMLParser.Element deploy = parser.getElement("/plugin/deployment");
            if (deploy == null)
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.9", new System.Object[]{location});
                return null;
            }
            library = deploy.getAttribute("library");
            if (library.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.10", new System.Object[]{location});
                return null;
            }
            // An empty run class becomes null, so the extension pass can later fill it from a
            // default inspector.
            runClass = deploy.getAttribute(ATTR_RUNCLASS);
            if (runClass.Equals(""))
            {
                runClass = null;
            }

            System.Uri libFile = null;

            Plugin ret = new Plugin(this, location, libFile, id, name, version, library, runClass, required, loader, propLoader);
            // The plugin is registered before its extensions are read, so it is shut down later
            // even if every extension in it is rejected.
            plugins.add(ret);

            // parse analyzers
            readExtensions(parser, ret, false);
            // Inspectors are read after extensions, so an extension id later reused by an
            // inspector is caught by getCodeInspector only if another inspector already has that
            // id.
            readExtensions(parser, ret, true);

            return ret;
        }

        /// <summary>
        /// Reads extension or inspector elements as chosen by readInspectors and registers those
        /// that pass the checks. An entry is skipped when its id is empty or already taken, when
        /// its category is missing, or, for an entry marked default, when its run class is missing
        /// too. A duplicate inspector id is checked only against inspectors, while a duplicate
        /// extension id is checked against the extension list, which also holds inspectors.
        /// </summary>
        private void  readExtensions(XMLParser parser, Plugin plugin, System.Boolean readInspectors)
        {
            System.String path;
            System.String tag;
            if (readInspectors)
            {
                path = INSPECTOR_PATH;
                tag = INSPECTOR_TAG;
            }
            else
            {
                path = EXTENSION_PATH;
                tag = EXTENSION_TAG;
            }
            // Starts at the first matching element and follows siblings with the same tag, so
            // every extension or inspector element in the manifest is visited.
            for (XMLParser.Element root = parser.getElement(path); root != null; root = root.getNextElement(tag))
            {
                System.String id = root.getAttribute(ATTR_ID);
                if (id.Equals(""))
                {
                    StaticAnalyzer.Instance.log(3, "PluginManager.13", new System.Object[]{plugin.Id});
                    continue;
                }
                else
                {
                    if (readInspectors)
                    {
                        CodeInspector old = getCodeInspector(id);
                        if (old != null)
                        {
                            StaticAnalyzer.Instance.log(3, "PluginManager.14", new System.Object[]{id, plugin.Id, old.Plugin.Id});
                            continue;
                        }
                    }
                    else
                    {
                        Extension prop = getExtension(id);
                        if (prop != null)
                        {
                            StaticAnalyzer.Instance.log(3, "PluginManager.15", new System.Object[]{id, plugin.Id, prop.Plugin.Id});
                            continue;
                        }
                    }
                }

                // Only the exact attribute text "true" marks a default; any other value, including
                // "TRUE", counts as false.
                System.Boolean isDefault = "true".Equals(root.getAttribute(ATTR_DEFAULT));
                System.String name = root.getAttribute(ATTR_NAME);
                // A missing display name falls back to the id before localization.
                if (name.Equals(""))
                {
                    name = id;
                }
                // readValue logs when the category is missing, so the skip below needs no message
                // of its own for that case.
                System.String category = readValue(root, ATTR_CATEGORY, id);
                System.String runClass = root.getAttribute(ATTR_RUNCLASS);
                if (runClass.Equals(""))
                {
                    runClass = null;
                }
                if (isDefault)
                {
                    if (category == null || runClass == null)
                    {
                        // values are already missing, they'd be logged already
                        readValue(root, ATTR_RUNCLASS, id);
                        continue; // skip incomplete defaults
                    }
                }
                else
                {
                    if (category == null)
                    {
                        continue; // skip incomplete extensions
                    }
                }
                // The name is passed through the plugin's localized-string lookup; parameters
                // below are read with this localized name as their context in messages.
                name = plugin.getLocalizedString(name);

                ParameterRegistry parameters = readParameters(plugin, name, root);
                if (readInspectors)
                {
                    AnalyzerRegistry registry = new AnalyzerRegistry();
                    CodeInspector inspector = new CodeInspector(id, name, category, parameters, runClass, plugin, registry, isDefault);
                    // Fills the new registry from this inspector element's analyzer and category
                    // children, starting at the top level with no parent category.
                    readRegistry(plugin, registry, inspector, root, null, false);
                    inspectors.add(inspector);
                    extensions.add(inspector);
                    plugin.addExtension(inspector);
                }
                else
                {
                    Extension ext = new Extension(id, name, category, parameters, runClass, plugin);
                    extensions.add(ext);
                    plugin.addExtension(ext);
                }
            }
        }

        private static System.String readValue(XMLParser.Element el, System.String attr, System.String id)
        {
            System.String str = el.getAttribute(attr);
            if (str.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.16", new System.Object[]{attr, id});
                return null;
            }
            return str;
        }

        /// <summary>
        /// Recursively reads analyzer and category children of root into the registry: all
        /// analyzers at one level first, then each category, which is created and then searched for
        /// its own children with itself as parent. An analyzer id must be unique among analyzers
        /// and a category id unique among categories. A clash between an analyzer id and a category
        /// id is logged, but the item is still added. Malformed entries are logged and skipped
        /// while their siblings are still read.
        /// </summary>
        private void  readRegistry(Plugin plugin, AnalyzerRegistry registry, ICodeInspectorDescriptor inspector, XMLParser.Element root, AnalyzerCategory cat, System.Boolean isAddon)
        {
            // set descriptors
            XMLParser.Element descRoot = root.getFirstElement("analyzer");
            while (descRoot != null)
            {
                System.String descId = descRoot.getAttribute(ATTR_ID);
                if (descId.Equals(""))
                {
                    error(descRoot, "PluginManager.24", null);
                }
                else if (registry.getDescriptor(descId) != null)
                {
                    error(descRoot, "PluginManager.25", descId);
                }
                else
                {
                    // An analyzer whose id is already a category id is logged, and the code goes
                    // on to add it.
                    if (registry.getCategory(descId) != null)
                    {
                        error(descRoot, "PluginManager.26", descId);
                    }
                    System.String name = descRoot.getAttribute(ATTR_NAME);
                    if (name.Equals(""))
                    {
                        error(descRoot, "PluginManager.27", null);
                    }
                    else
                    {
                        name = plugin.getLocalizedString(name);
                        System.String impl = descRoot.getAttribute("implementation");
                        if (impl.Equals(""))
                        {
                            error(descRoot, "PluginManager.28", null);
                        }
                        else
                        {
                            // The library attribute may be empty; unlike the implementation
                            // attribute, it is not checked.
                            System.String lib = descRoot.getAttribute("library");
                            ParameterRegistry parameters = readParameters(plugin, inspector.Name, descRoot);
                            AnalyzerDescriptor descriptor = new AnalyzerDescriptor(descId, name, impl, lib, parameters, cat, inspector, plugin);
                            registry.addDescriptor(descriptor);
                            // Nested analyzers are also attached to their parent category, as well
                            // as to the flat registry.
                            if (cat != null)
                            {
                                cat.addDescriptor(descriptor);
                            }
                        }
                    }
                }
                descRoot = descRoot.getNextElement("analyzer");
            }
            // set categories
            descRoot = root.getFirstElement("category");
            while (descRoot != null)
            {
                System.String descId = descRoot.getAttribute(ATTR_ID);
                if (descId.Equals(""))
                {
                    error(descRoot, "PluginManager.24", null);
                }
                else
                {
                    AnalyzerCategory category;
                    // In add-on mode an existing category is reused and extended instead of
                    // created; a category id that is not present yet is logged and skipped.
                    if (isAddon)
                    {
                        category = (AnalyzerCategory) registry.getCategory(descId);
                        if (category == null)
                        {
                            error(descRoot, "PluginManager.29", descId);
                            descRoot = descRoot.getNextElement("category");
                            continue;
                        }
                    }
                    else
                    {
                        if (registry.getCategory(descId) != null)
                        {
                            error(descRoot, "PluginManager.30", descId);
                            descRoot = descRoot.getNextElement("category");
                            continue;
                        }
                        if (registry.getDescriptor(descId) != null)
                        {
                            error(descRoot, "PluginManager.31", descId);
                        }
                        System.String name = descRoot.getAttribute(ATTR_NAME);
                        if (name.Equals(""))
                        {
                            error(descRoot, "PluginManager.27", null);
                            descRoot = descRoot.getNextElement("category");
                            continue;
                        }
                        name = plugin.getLocalizedString(name);
                        category = new AnalyzerCategory(descId, name, cat);
                        registry.addCategory(category);
                        if (cat != null)
                        {
                            cat.addCategory(category);
                        }
                    }
                    // Recurses into the category element with this category as the parent, so
                    // nested analyzers and categories are attached to it.
                    readRegistry(plugin, registry, inspector, descRoot, category, isAddon);
                }
                descRoot = descRoot.getNextElement("category");
            }
        }


        /// <summary>
        /// Builds a registry from the direct parameter children of root. When two parameters share
        /// an id, the first is kept and the later one is logged and dropped. The extension argument
        /// is used only in that log message.
        /// </summary>
        private ParameterRegistry readParameters(Plugin plugin, System.String extension, XMLParser.Element root)
        {
            ParameterRegistry reg = new ParameterRegistry();
            for (XMLParser.Element paramRoot = root.getFirstElement(PARAMETER); paramRoot != null; paramRoot = paramRoot.getNextElement(PARAMETER))
            {
                Parameter param = parseParameter(plugin, paramRoot);
                if (param != null)
                {
                    if (reg.getParameter(param.Id) != null)
                    {
                        StaticAnalyzer.Instance.log(3, "PluginManager.18", new System.Object[]{param.Id, extension});
                        continue;
                    }
                    else
                        reg.addParameter(param);
                }
            }
            return reg;
        }

        /// <summary>
        /// Builds one typed parameter from an element, or returns null after logging when required
        /// attributes are missing, the type is unknown, or a constructor rejects its value with an
        /// ArgumentException. Attribute strings are interned. An empty value is allowed only for
        /// the string and list types.
        /// </summary>
        private Parameter parseParameter(Plugin plugin, XMLParser.Element el)
        {
            System.String id = System.String.Intern(el.getAttribute(ATTR_ID));
            if (id.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.19", null);
                return null;
            }
            System.String name = System.String.Intern(el.getAttribute(ATTR_NAME));
            // The display name is optional; only a non-empty name goes through localization, so
            // messages below may show an empty name.
            if (!name.Equals(""))
            {
                name = plugin.getLocalizedString(name);
            }
            System.String type = System.String.Intern(el.getAttribute(ATTR_TYPE));
            if (type.Equals(""))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.20", new System.Object[]{name});
                return null;
            }
            System.String lang = System.String.Intern(el.getAttribute("lang"));
            System.String platform = System.String.Intern(el.getAttribute("platform"));
            System.String val = System.String.Intern(el.getAttribute(ATTR_VALUE));
            if (val.Equals("") && !type.Equals("string") && !type.Equals("list"))
            {
                StaticAnalyzer.Instance.log(3, "PluginManager.21", new System.Object[]{name});
                return null;
            }
            // The value also goes through localization, which happens before it is parsed as a
            // number or an index.
            val = plugin.getLocalizedString(val);
            try
            {
                if (type.Equals("integer"))
                {
                    // An invalid number in the value or a bound reaches the ArgumentException
                    // handler below, as RealParameter shows for reals.
                    return new IntegerParameter(id, name, val, el.getAttribute(ATTR_MIN_VALUE), el.getAttribute(ATTR_MAX_VALUE), lang);
                }
                else if (type.Equals("boolean"))
                {
                    return new BooleanParameter(id, name, val, lang);
                }
                else if (type.Equals("string"))
                {
                    return new StringParameter(id, name, val, lang, platform);
                }
                else if (type.Equals("real"))
                {
                    return new RealParameter(id, name, val, el.getAttribute(ATTR_MIN_VALUE), el.getAttribute(ATTR_MAX_VALUE), lang);
                }
                else if (type.Equals("enum"))
                {
                    // Enum choices are the nested parameter elements of type string; other types
                    // or empty values are logged and left out, and the remaining choices keep
                    // their document order.
                    SafeArrayList enums = new SafeArrayList();
                    for (XMLParser.Element enumEl = el.getFirstElement(PARAMETER); enumEl != null; enumEl = enumEl.getNextElement(PARAMETER))
                    {
                        if (!enumEl.getAttribute(ATTR_TYPE).Equals("string"))
                        {
                            StaticAnalyzer.Instance.log(3, "PluginManager.23", new System.Object[]{name});
                        }
                        else 
                        {
                            System.String v = System.String.Intern(enumEl.getAttribute(ATTR_VALUE));
                            if ("".Equals(v))
                            {
                                StaticAnalyzer.Instance.log(3, "PluginManager.21", new System.Object[]{name});
                            }
                            else
                                enums.add(plugin.getLocalizedString(System.String.Intern(enumEl.getAttribute(ATTR_VALUE))));
                        }
                    }
                    EnumParameter p = new EnumParameter(id, name, (System.String[]) enums.toArray(new System.String[enums.size()]), lang);
                    // The value attribute is an index into the choices, for example choices "low",
                    // "mid", "high" with value "1" select "mid". If setValue rejects the index,
                    // the parameter is logged and dropped.
                    System.Int32 index = System.Int32.Parse(val);
                    if (!p.setValue(index))
                    {
                        StaticAnalyzer.Instance.log(3, "PluginManager.22", new System.Object[]{name});
                        return null;
                    }
                    return p;
                }
                else if (type.Equals("list"))
                {
                    SafeArrayList elements = new SafeArrayList();
                    // List items are parsed recursively with the same rules, so lists can nest,
                    // and an item that fails is left out without rejecting the whole list.
                    for (XMLParser.Element elem = el.getFirstElement(PARAMETER); elem != null; elem = elem.getNextElement(PARAMETER))
                    {
                        IParameter nethod = parseParameter(plugin, elem);
                        if (nethod != null)
                        {
                            elements.add(nethod);
                        }
                    }
                    return new ListParameter(id, name, (IParameter[]) elements.toArray(new IParameter[elements.size()]), lang);
                }
                else
                {
                    StaticAnalyzer.Instance.log(3, "PluginManager.23", new System.Object[]{name});
                    return null;
                }
            }
            catch (System.ArgumentException e)
            {
                // Logs the exception's own message through a pass-through key, with the exception
                // attached.
                StaticAnalyzer.Instance.log(3, "%s", new System.Object[]{e.Message}, e);
                return null;
            }
        }

        /// <summary>
        /// Logs at severity 3 with the element's node name as the first value, followed by val when
        /// it is not null.
        /// </summary>
        private static void  error(XMLParser.Element el, System.String message, System.Object val)
        {
            System.Object[] values;
            if (val == null)
            {
                values = new System.Object[]{el.NodeName};
            }
            else
            {
                values = new System.Object[]{el.NodeName, val};
            }
            StaticAnalyzer.Instance.log(3, message, values);
        }

        private static CultureInfo elreviaLocale = null;
        private static System.String elreviaLanguage = null;
	}
}
