namespace Elrevia.Together.DesignModel.DSModel {
	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;
	using System.Text;

	using Elrevia.Together.OpenAPI3.Config;
	using Elrevia.Together.OpenAPI3.IDECore;
	using Elrevia.Together.OpenAPI3.IDECore.Project;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
	using Elrevia.Together.OpenAPI3.Utils;

	using Elrevia.Together.InternalAPI.Diagnostics;
	using Elrevia.Together.InternalAPI.Util.Persistence;

	using Elrevia.Together.DesignModel.DSModel.Impl;
	using Elrevia.Together.DesignModel.DSModel.Impl.unified;
	using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;

	/// <summary>
	/// This class contains service, conversion and utility methods, but <b>NO</b> business logic.
	/// </summary>
	public class DSUtils {
		internal const String UIN_PREFIX_SOURCE = "source:";
		internal const String UIN_PREFIX_DESIGN = "design:";
		internal const String UIN_REFERENCE_DESIGNATOR = "ref:";

		internal const String UIN_PREFIX_SD20_MESSAGE = "sd20_message";

		private const char UIN_SEPARATOR_CHAR = ':';
		private const String UIN_SEPARATOR_STRING = ":";
		//  visibility in subpackages
		private const char UIN_PARENT_DELIMITER_CHAR = '#';

		public const String ENTITY_TYPE_VIEW = "view";
		public const String ENTITY_TYPE_NODE = "node";
		public const String ENTITY_TYPE_LINK = "link";
		public const String ENTITY_TYPE_PROPERTYREF = "property-reference";

		private static char[] UIN_SEPARATOR_ARRAY = new char[] { UIN_SEPARATOR_CHAR };

		private static char[] TRIM_CHARS = new char[] { '\\', '/', ' ' };

		private static readonly String DEFAULT_TXAPACKAGE;

		static DSUtils() {
			// Built once in the static constructor; ContainsFolder relies on it to test whether a
			// folder is part of a project, via the default package file inside that folder.
			DEFAULT_TXAPACKAGE = DiagramName.DEFAULT_FILE + FilesAndDiagrams.GetDiagramFileExtension("Package");
			// Must run before any FilesAndDiagrams validation call: validateFilename and
			// validatePathname call IndexOfAny on arrays that stay null until initialize() fills
			// them.
			DSUtils.FilesAndDiagrams.initialize();
			DSUtils.UinHelper.initialize();
		}

		/// <summary>
		/// Does the given element belong to a read-only diagram?
		/// </summary>
		public static bool IsElementReadOnly(IDSElement dsElement) {
			IDSDiagram dsDiagram = getDiagram(dsElement);
			// A missing diagram also counts as read-only, so elements that are not in a diagram,
			// or that cannot be traced to one, are treated as unmodifiable.
			return dsDiagram == null || dsDiagram.IsReadonly;
		}

		public static bool IsResolved(IDSElement dsElement) {
			bool result = false;
			if (dsElement != null) {
				// An Id of -1 marks an element that is not bound to a model element yet; a null
				// element also counts as unresolved.
				result = !(dsElement.Id == -1);
			}
			return result;
		}

		/// <summary>
		/// Combines two paths into a new full path.
		/// </summary>
		/// <param name="sPath">the already existing base path</param>
		/// <param name="sFolder">the new path component</param>
		/// <returns>combination of the paths</returns>
		public static String CombinePaths(String sPath, String sFolder) {
			String sReturn = null;
			String sFolderName; 
			// Strip off leading '\'...
			if ((sFolder.Length > 0) && (sFolder[0].Equals(Path.DirectorySeparatorChar))) {
				sFolderName = sFolder.Substring(1);
			} else {
				sFolderName = sFolder;
			}
			// Append the new path component to the path...
			try {
				// A null base path gives null rather than an exception; invalid path characters
				// are logged, and null is returned.
				if (sPath != null) {
					sReturn = Path.Combine(sPath, sFolderName);
				}
			} catch (Exception e) {
				GlobalLog.Instance.TraceException("DSModel", "DSUtils", e);
			}
			return sReturn;
		}

		/// <summary>
		/// Generates a new model element name.
		/// </summary>
		/// <param name="dsElement">the model element in whose context the new name has to be unique</param>
		public static string GenerateNewDSElementName(IDSElement dsElement, string metaclass) {
			ArrayList collNames = new ArrayList();
			//  collect all names, then generate a name not among them
			if (dsElement != null) {
				IDSDiagramElement diagramElement;
				foreach (IDSElement dsDiagramElement in dsElement.GetChildElements()) {
					diagramElement = dsDiagramElement as IDSDiagramElement;
					if (diagramElement != null) {
						CollectElementNames(diagramElement, collNames, metaclass);
					}
				}
			}
			// Names are matched against every $name in the subtree, so the result is unique across
			// nested elements as well as direct children.
			return GenerateSimpleElementName(metaclass, collNames);
		}

		/// <summary>
		/// Generates a new model element name.
		/// </summary>
		/// <param name="dsElement">the model element in whose context the new name has to be unique</param>
		/// <param name="sShapetype"/>
		public static string GenerateNameForMember(IDSElement dsElement, string sShapetype) {
			ArrayList collNames = new ArrayList();
			//  collect all names, then generate a name not among them
			foreach (IDSDiagramElement dsDiagramElement in dsElement.GetChildElements()) {
				CollectElementNames(dsDiagramElement, collNames, sShapetype);
			}
			return GenerateSimpleElementName(sShapetype, collNames);
		}

		/// <summary>
		/// Produces a up to date property enumeration.
		/// </summary>
		/// <param name="propName">returns all properties if null or included only matching non-null property</param>
		/// <param name="element">the modelel element from the Core world whose property is being observed</param>
		/// <param name="dsElement">the design model element providing the property mapping</param>
		/// <returns>a new up to date property enumeration</returns>
		public static PropertyEnumeration GenerateDSProperties(string propName, Element element, IDSElement dsElement) {
			ArrayList propertyColl = new ArrayList();
			if (dsElement != null) {
				IEnumerable propEnum = null;
				// A null propName means all properties; otherwise only those
				// GetProperties(propName) returns are wrapped.
				if (propName == null) {
					propEnum = dsElement.GetProperties();
				} else {
					propEnum = dsElement.GetProperties(propName);
				}

				Property prop;
				foreach (IDSProperty dsProperty in propEnum) {
					prop = new Impl.ModelPropertyAdapter(dsProperty, element);
					propertyColl.Add(prop);
				}
			}
			return EnumerationConverter.CreatePropertyEnumeration(propertyColl);
		}

		/// <summary>
		/// Searches design model property names.
		/// </summary>
		/// <param name="dsElement">the design model element providing the property names</param>
		public static ICollection GetDSPropertyNames(IDSElement dsElement) {
			ArrayList propertyNames = new ArrayList();
			if (dsElement != null) {
				IEnumerable props = dsElement.GetProperties();
				foreach(IDSProperty prop in props) {
					propertyNames.Add(prop.Name);
				}
			}
			return propertyNames;
		}

		public static Property CreateProperty(IDSProperty dsProperty, Element element) {
			return new Impl.ModelPropertyAdapter(dsProperty, element);
		}

		public static EntityEnumeration findLinksWithParticipant(String participantUin) {
			LinksearchVisitorImpl visitor = new LinksearchVisitorImpl(DSUtils.UinHelper.getUid(participantUin));
			DesignModelAccess.Model.accept(visitor);
			return EnumerationConverter.CreateEntityEnumeration((ArrayList)visitor.getResult());
		}

		/// <summary>
		/// Searches for design model links with the given participant.
		/// </summary>
		/// <param name="participant">the participant name or UIN</param>
		/// <param name="partialName">should matching include substrings or request to match exactly?</param>
		/// <returns>an enumeration of IDSDiagramElements that link the given participant</returns>
		public static IEnumerable findDSLinksWithParticipant(String participant, bool partialName) {
			LinksearchDSVisitorImpl visitor = new LinksearchDSVisitorImpl(participant, partialName);
			DSModelImpl.Instance.accept(visitor);
			return visitor.getResult();
		}

		/// <summary>
		/// Renames all diagrams that are referenced by the diagram that is being renamed.
		/// </summary>
		/// <param name="oldPuin">the UIN of the diagram being renamed or moved that is potentially being referenced by other direagrams</param>
		/// <param name="newPuin">the new UIN of the diagram being renamed or moved</param>
		public static void ReplaceReferences(String oldPuin, String newPuin) {
			String searchString = oldPuin;
			String replacement = newPuin;
			// Project renames are delegated entirely to the model, and no text replacement in
			// diagram files takes place.
			if (UniqueNameUtil.isProjectPUIN(oldPuin)) {
				String oldProjectName;
				String newProjectName;
				UniqueNameUtil.convertUin2Qualified(oldPuin, out oldProjectName);
				UniqueNameUtil.convertUin2Qualified(newPuin, out newProjectName);
				DSModelImpl.Instance.RenameProjectReferences(oldProjectName, newProjectName);
				return;
			}
			String project, projectNew;
			String qname = UniqueNameUtil.convertUin2Qualified(oldPuin, out project);
			String qnameNew = UniqueNameUtil.convertUin2Qualified(newPuin, out projectNew);
			if (UniqueNameUtil.isUmlPackagePUIN(oldPuin)) {        // regular package
				String projectName;
				String pkgUmlName = UniqueNameUtil.convertUin2Qualified(oldPuin, out projectName);
				// The pattern is ":<externalProject>:<qualifiedName>.", so the trailing dot
				// matches only members of the package. Without it, a package "a.b" would also
				// match "a.bc".
				searchString = ":" + UniqueNameUtil.getExternalProjectName(projectName) + ":" + pkgUmlName + ".";
				String pkgUmlNameNew = UniqueNameUtil.convertUin2Qualified(newPuin, out projectName);
				replacement = ":" + UniqueNameUtil.getExternalProjectName(projectName) + ":" + pkgUmlNameNew + ".";


				foreach (String dsUid in CacheManager.ReferenceCache.allReferences()) {
					IDSElement dsElement = DSModelImpl.Instance.FindByUid(dsUid);
					if (dsElement == null) {
						continue;
					}
					// Only references whose origin is itself a package UIN are rewritten here;
					// references to other elements are handled by the text replacement below.
					if (!UniqueNameUtil.isUmlPackagePUIN(dsElement.OriginUid)) {							// reference to packages for relation etc
						continue;
					}
					// The trailing dot keeps sibling packages with a common prefix from being
					// rewritten. Renaming "p.A" must not touch "p.AB.x", only "p.A.x" and "p.A"
					// itself, which the exact-match branch below handles.
					String oldPkgSafePuin = oldPuin + ".";
					String newPkgSafePuin = newPuin + ".";
					if (dsElement.OriginUid.StartsWith(oldPkgSafePuin)) {
						dsElement.OriginUid = dsElement.OriginUid.Replace(oldPkgSafePuin, newPkgSafePuin);
						DSModelImpl.Instance.registerChanged(dsElement, false);
					} else {
						if (dsElement.OriginUid.Equals(oldPuin)) {
							dsElement.OriginUid = newPuin;
							DSModelImpl.Instance.registerChanged(dsElement, false);
						}
					}
				}
			} else {
				// For non-package UINs the dot likewise restricts matches to nested names and
				// excludes bare prefix matches. A source code element's nested names are those of
				// its members of any kind, so for it the pattern begins at the project, as a
				// package's does.
				searchString = qname == null ? searchString + '.' : ":" + UniqueNameUtil.getExternalProjectName(project) + ":" + qname + ".";
				replacement = qname == null ? replacement + '.' : ":" + UniqueNameUtil.getExternalProjectName(projectNew) + ":" + qnameNew + ".";
			}
			ReplaceReferencesDry(searchString, replacement);
			// The package search string is a reformatted name rather than the raw UIN, so UINs
			// quoted inside properties are replaced in a second pass. The closing quote bounds the
			// match.
			if (searchString != oldPuin) {
				// ok, though allowed in properties, references cannot contain " (double quote)
				ReplaceReferencesDry(oldPuin + "\"", newPuin + "\"");	// replace uml refs in properties with quotes after
			}
			// A link's UIN ends with its target's qualified name, after its source's and with no
			// project (UniqueNameUtil.buildLinkPUIN), so the patterns above miss it: that last part
			// is rewritten where it names the element or one in it, in a link of the element's project.
			if (qname != null) {
				ReplaceReferencesDry(":" + qname, qnameNew, new System.Text.RegularExpressions.Regex(
					"(?<=:l_\\w+:\\w+:" + System.Text.RegularExpressions.Regex.Escape(UniqueNameUtil.getExternalProjectName(project)) + ":[^:\"]+:)" + System.Text.RegularExpressions.Regex.Escape(qname) + "(?=[.\"]|$)"));
				// A link from the element names it as its source part, after its project and before a colon.
				ReplaceReferencesDry(":" + UniqueNameUtil.getExternalProjectName(project) + ":" + qname + ":", ":" + UniqueNameUtil.getExternalProjectName(projectNew) + ":" + qnameNew + ":");
			}

		}

		private static void ReplaceReferencesDry(String searchString, String replacement, System.Text.RegularExpressions.Regex pattern = null) {
			// allReferringFiles !can! be null
			ICollection allReferringFiles;
			IEnumerable allReferringDiagrams = DSModelImpl.Instance.FindDiagramsWithString(searchString, out allReferringFiles);

			// A null file list ends the pass with nothing replaced, including in open diagrams.
			if (allReferringFiles == null) {
				return;
			}
			// This records the Uids of diagrams that are loaded and processed in memory; the files
			// of those diagrams are written from memory in the on-disk pass below, not patched as
			// text.
			Elrevia.Together.InternalAPI.Util.Hashset collectedByID = new Elrevia.Together.InternalAPI.Util.Hashset();

			Hashtable collected = new Hashtable();  // key: DSElement; value: parent IDSElement

			foreach (String dsUid in allReferringDiagrams) {
				IDSDiagram dsDiagram = DSModelImpl.Instance.FindByUid(dsUid) as IDSDiagram;
				if (dsDiagram != null) {
					collectedByID.Add(dsDiagram.Uid);
					CollectChildrenRecursively(dsDiagram, collected);
				}
			}
			IDictionaryEnumerator iter = collected.GetEnumerator();
			while (iter.MoveNext()) {
				IDSDiagramElement element = iter.Key as IDSDiagramElement;
				// Only reference elements carry an OriginUid that points elsewhere, so only they
				// are rewritten.
				if (element == null || !element.IsReference) {
					continue;
				}
				String originUid = element.OriginUid;
				int index = originUid.IndexOf(searchString);
				// The replacement is skipped when the origin already equals the replacement, or
				// when the replacement already sits at the same index as the search string. This
				// keeps a second run from appending the new suffix again, for example when the new
				// name extends the old one.
				if (originUid != null && index != -1 &&
					(originUid != replacement) && (originUid.IndexOf(replacement) != originUid.IndexOf(searchString))) {
					// replace it
					String newOriginUid = pattern == null ? originUid.Replace(searchString, replacement) : pattern.Replace(originUid, m => replacement);

					element.OriginUid = newOriginUid;
				}
			}
			// and now we need to handle the case when the diagram is closed
			// we have to handle all unopened diagrams
			foreach (string fileName in allReferringFiles) {
				UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoaderByPath(fileName);
				// A diagram with no loader, or whose loader's diagram was not handled in memory,
				// is patched as plain text in its file.
				if (loader == null || !collectedByID.Contains(loader.getUid())) {
					TextReplacer.replaceTextInDiagram(fileName, searchString, replacement, pattern);
				} else {
					DSModelImpl.Instance.SaveStorage(DSModelImpl.Instance.FindByUid(loader.getUid()) as IDSStorage);
				}
			}
		}

		/// <summary>
		/// Registers a TXA diagram as being changed.
		/// </summary>
		/// <param name="diagram">the diagram that is to put to the delta</param>
		public static void PutDiagramToChanged(IDSDiagram diagram) {
			DSModelImpl.Instance.registerChanged(diagram, false);
		}

		/// <summary>
		/// Registers a TXA diagram element as being changed.
		/// </summary>
		/// <param name="element">the element to put to the delta</param>
		public static void PutElementToChanged(IDSElement element) {
			DSModelImpl.Instance.registerChanged(element, false);
		}

		private static void CollectChildrenRecursively(IDSElement dsElement, Hashtable collected) {
			foreach (DSBaseElement child in dsElement.GetChildElements()) {
				// The key is the element and the value is its parent, so callers can re-attach
				// handlers with the correct parent.
				collected[child] = child.Parent;
				CollectChildrenRecursively(child, collected);
			}
		}

		/// <summary>
		/// Determines the parent diagram of any model element.
		/// </summary>
		/// <param name="dsElement">the model element</param>
		public static IDSDiagram getDiagram(IDSElement dsElement) {
			IDSDiagram result = null;
			if (dsElement is IDSDiagram) {
				result = (IDSDiagram)dsElement;
			} else if (dsElement is IDSDiagramElement && dsElement.IsReference) {
				result = (IDSDiagram)((IDSDiagramElement)dsElement).Storage;
			}
			return result;
		}

		/// <summary>
		/// Determines the parent model package of any model element.
		/// </summary>
		/// <param name="dsElement">the model element</param>
		public static IDSPackage getPackage(IDSElement dsElement) {
			IDSPackage result = null;
			if (dsElement is IDSPackage) {
				result = (IDSPackage)dsElement;
			} else if (dsElement is IDSDiagram) {
				result = (IDSPackage)dsElement.Parent;
			} else if (dsElement is IDSDiagramElement) {
				IDSStorage storage = ((IDSDiagramElement)dsElement).Storage;
				// Elements stored directly in a package file get that package; elements inside a
				// diagram get the diagram's parent package.
				result = (IDSPackage)(storage is IDSPackage ? storage : storage.Parent);
			}
			return result; 
		}

		/// <summary>
		/// Determines the parent diagram of a diagram element, or the diagram holding packages
		/// of model packages.
		/// </summary>
		/// <param name="dsElement">the model element</param>
		public static IDSStorage getStorage(IDSElement dsElement) {
			if (dsElement is IDSStorage) {
				return ((IDSStorage)dsElement);
			} else if (dsElement is IDSDiagramElement) {
				return ((IDSDiagramElement)dsElement).Storage;
			} else {
				return getPackage(dsElement);  
			}
		}

		/// <summary>
		/// Determines the name of the given model element and all of its children recursively and adds it to a given collection.
		/// </summary>
		/// <param name="dsDiagramElement">the model element to be analyzed</param>
		/// <param name="namesCollection">the collection into which to put all element names</param>
		/// <param name="newName">name substring stating the kind of the new element to create</param>
		private static void CollectElementNames(IDSDiagramElement dsDiagramElement, ArrayList namesCollection, string newName) {
			namesCollection.Add(dsDiagramElement.getProperty("$name"));
			foreach (IDSDiagramElement childElement in dsDiagramElement.GetChildElements()) {
				CollectElementNames(childElement, namesCollection, newName);
			}
		}

		/// <summary>
		/// Returns an element name that differs from all element names in the prohibit collection.
		/// </summary>
		/// <param name="sBasis">name substring stating the kind of the new element to create</param>
		/// <param name="arrProhibitNames">collection of all prohibited names</param>
		private static string GenerateSimpleElementName(string sBasis, ArrayList arrProhibitNames) {
			String sRetVal;
			int count = 1; 
			do {
				// Counting starts at 1, so the first free name is e.g. "Class1"; if "Class1" and
				// "Class2" exist, "Class3" is returned. The list lookup is linear, so the cost
				// grows with names times attempts.
				sRetVal = sBasis + Convert.ToString(count++);
			} while (arrProhibitNames.IndexOf(sRetVal) >= 0);
			return sRetVal;
		}

		internal static bool GetConfigBool(String projectName, String itemName, bool defaultValue) {
			bool enableSaving = defaultValue;
			try {
				IDesignerConfig designerConfig = TogetherConfigManagerAccess.Instance.GetConfigForProject(projectName);
				if (designerConfig == null) {
					// When there is no project configuration, the solution configuration is used.
					designerConfig = TogetherConfigManagerAccess.Instance.GetConfigForSolution();
				}
				IDesignerConfigItem configItem = designerConfig.Items[itemName];
				if (configItem != null) {
					// Any failure, including a missing solution config or a value that is not a
					// bool, silently falls back to defaultValue.
					enableSaving = (bool)configItem.Value;
				}
			} catch (Exception) {
			}
			return enableSaving;
		}

		public static IDSElement Find(IDSElement root, Predicate<IDSElement> p) {
			IDSElement result = null;
			// This is a depth-first pre-order search: a child is tested before its own subtree,
			// and the first match in that order wins.
			foreach (IDSElement child in root.GetChildElements()) {
				if (p.Invoke(child)) {
					result = child;
					break;
				}
				if ((result = Find(child, p)) != null) {
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Converts between design model and platform-specific file I/O filenames and pathnames.
		/// </summary>
		public abstract class FilesAndDiagrams {

			// careful! these two declarations must happen before initialize() is called
			private static char[] ourInvalidFilenameChars;
			private static char[] ourInvalidPathnameChars;

			internal static void UnlinkDiagrams(IList diagrams, bool packagesToo) {
				foreach (IDSStorage storage in diagrams) {
					if (storage != null) {
						// Package storages are skipped unless packagesToo is set, because the
						// caller deletes them separately.
						if (!(storage is IDSPackage) || packagesToo) {               // diagram packages will be deleted further down
							String fileName = storage.GetDataFile();
							storage.Unlink();
							// Eliminate FP from cache
							FileRegistry reg = FileRegistry.Instance;
							FileProxy fp = reg.getFileProxy(fileName);
							// The cached proxy is reset after unlinking so the registry does not
							// keep stale content for a path that is about to move.
							fp.reset();
							CacheManager.LoaderCache.unregisterLoader(storage);
						}
					}
				}
			}

			internal static IList HandleFolderExcluded(String ownUin, String path, IList filesToDelete) {
				ArrayList result = new ArrayList();

				foreach (String file in Directory.GetFiles(path)) {
					// Storages are collected before the subfolder recursion, so the result list
					// holds this folder's diagrams first and then those of its subfolders.
					result.Add(HandleDiagramExcluded(file, filesToDelete));
				}

				foreach (String dir in Directory.GetDirectories(path)) {
					result.AddRange(HandleFolderExcluded(UniqueNameUtil.buildChildPackagePUIN(ownUin, new DirectoryInfo(dir).Name), dir, filesToDelete));
				}
				FileRegistry fileRegistry = FileRegistry.Instance;
				fileRegistry.getFileChanges().registerDeletedFile(fileRegistry.getDirectoryProxy(path));
				IDSPackage package = DSModelImpl.Instance.FindByUid(ownUin) as IDSPackage;
				// The project root package is never registered as deleted; only subpackages are.
				if (package != null && !package.IsProject) {
					DSModelImpl.Instance.registerDeleted(package, true);
				}
				return result;
			}

			/*
			 * Converts a resource into an IDSStorage instance if possible.
			 */
			private static IDSStorage HandleDiagramExcluded(String file, IList filesToDelete) {
				FileProxy fileProxy = FileRegistry.Instance.getFileProxy(file);
				if(fileProxy == null) {
					fileProxy = FileRegistry.Instance.createFileProxy(file);
				}
				if (fileProxy != null) {
					// Content is read before the file is queued for deletion, so the proxy still
					// holds the data after the folder has moved away.
					fileProxy.GetContent();
					filesToDelete.Add(fileProxy);
				}
				IDSStorage dsStorage = null;
				UnifiedDiagramDataLoader ld = CacheManager.LoaderCache.getLoaderByPath(file);                      // package diagrams will be handled from the additional InsertPackage call
				if (ld != null) {
					String diagramUid = ld.getUid();
					dsStorage = (FileStorage)DesignModelAccess.Model.FindByUid(diagramUid);
					if (dsStorage != null) {
						// The storage is saved before it is registered as deleted, so pending
						// edits reach the file first.
						DSModelImpl.Instance.SaveStorageFile(dsStorage);
						DSModelImpl.Instance.registerDeleted(dsStorage, true);
					}
				}
				return dsStorage;
			}

			[Obsolete]
			internal static void HandleFolderAdded(String path, bool quiet) {
				foreach (String file in Directory.GetFiles(path)) {
					HandleDiagramAdded(file, quiet);
				}

				foreach (String dir in Directory.GetDirectories(path)) {
					HandleFolderAdded(dir, quiet);
				}
				FileRegistry fileRegistry = FileRegistry.Instance;
				FileProxy dirProxy = fileRegistry.getDirectoryProxy(path);
				if (dirProxy == null) {
					dirProxy = fileRegistry.createDirectoryProxy(path);
				}
				fileRegistry.getFileChanges().registerNewFile(dirProxy);
				bool library;
				String projectName = null;
				String qualifiedName = DSUtils.PathConversion.packagePathToQualifiedName(path, ref projectName, out library);
				String correctUid;
				// An empty qualified name means the folder is the project or library root itself,
				// which gets a project PUIN instead of a package PUIN.
				if (qualifiedName == string.Empty)
				{
					correctUid = UniqueNameUtil.buildProjectPUIN(projectName, library);                   
				}
				else
				{
					correctUid = UniqueNameUtil.buildPackagePUIN(projectName, qualifiedName, library ? "lib" : "src");
				}
				IDSPackage package = DSModelImpl.Instance.FindByUid(correctUid) as IDSPackage;
				if (package != null && !package.IsProject) {
					DSModelImpl.Instance.registerCreated(package);
				}

			}

			private static void HandleDiagramAdded(String fileName, bool forMove) {
				FileProxy fp = FileRegistry.Instance.getFileProxy(fileName);
				if (fp == null) {
					fp = FileRegistry.Instance.createFileProxy(fileName);
				}
				if (fp != null) {
					fp.GetContent();
					FileRegistry.Instance.getFileChanges().registerNewFile(fp);
				}
				// Every file gets a proxy, but only model diagram files are loaded into the model.
				if (ModelSupportFiles.Instance.isModelDiagramFile(fileName)) {
					UnifiedDiagramDataLoader ld = CacheManager.LoaderCache.getLoaderByPath(fileName);
					if (ld == null) {
						ld = PersistenceFactory.createDiagramLoader(fileName);
						String loaderUid = ld.getUid();
						if (loaderUid == null) {
							return;
						}
						DSDiagram storedDiagram = DesignModelAccess.Model.FindByUid(loaderUid) as DSDiagram;
						if (storedDiagram != null) {
							String path = storedDiagram.CachedFullPath;
							// When a diagram with this Uid already lives at another path, the file
							// is treated as a copy and is not loaded, which avoids two diagrams
							// sharing one Uid.
							if (!fileName.Equals(path)) {
								return;
							}
						}
					}
					String diagramUid = ld.getUid();
					String Uin = UinHelper.getUin(diagramUid, ENTITY_TYPE_VIEW);
					// diagram data parse here
					DSModelImpl.Instance.LoadDiagramBranchByPath(fileName, forMove);
					IDSDiagram diagram = DesignModelAccess.Model.FindByUid(diagramUid) as IDSDiagram;
					if (diagram != null) {
						((DSDiagram)diagram).CachedFullPath = DSUtils.FilesAndDiagrams.GetDiagramDataFile(diagram);
						DSModelImpl.Instance.registerCreated(diagram);
						// The model keeps its diagram (a moved folder's): the one read again takes its id, and the
						// references the model read from the one that went are read again from it.
						Element view = ModelAccess.getInstance().findElement(Uin);
						if (view != null) {
							diagram.Id = view.getUniqueName().getID();
							((ReferenceCollection)view).Unload();
						}
					}
				}
			}

			/// <summary>
			/// Makes sure that we can actually create a new file with the given name, taking into consideration
			/// read-only status of the filesystem it's supposed to be created on (if any), automounters and networked filesystems,
			/// not having proper rights, etc.
			/// </summary>
			/// <param name="fileName">the fully qualified name (path+name+extension) of the file to create</param>
			/// <returns>true if we can really create it, false else</returns>
			/// <remarks>Make sure there are no leaks with the unmanaged resources FileStream, close it if nobody, definitely nobody does it</remarks>
			public static bool checkCanCreateNewFile(string fileName) {
				bool result = true;
				FileStream fileStream;
				// The lock serialises the probe so that two callers cannot both create and delete
				// the same temporary file at once.
				lock (myFileCreateLock) {
					try {
						if (File.Exists(fileName)) {
							// can't do it if it exists already
							result = false;
						} else {
							fileStream = File.Open(fileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
							fileStream.Close();
							// The probe file is removed at once; success here only means creation
							// was possible at this moment.
							File.Delete(fileName);
						}
					} catch (DirectoryNotFoundException) {
						// A missing directory is reported as creatable, because the directory can
						// be created later along with the file.
						result = true;
					} catch (Exception) {
						result = false;
					}
				}
				return result;
			}


			public static bool validateFilename(String shortName) {
				bool result = true;

				char[] name = shortName.ToCharArray();
				// Any of the reserved characters, or any control character in the range 0 to 31,
				// rejects the name.
				if (shortName.IndexOfAny(ourInvalidFilenameChars) != -1) {
					result = false;
				}

				// Symbols of Unicode category OtherSymbol are also rejected. The loop stops at the
				// first rejected character.
				for (int i = name.Length - 1; i >= 0 && result != false; i--) {
					char c = name[i];
					UnicodeCategory cat = Char.GetUnicodeCategory(c);
					result &= (cat != UnicodeCategory.OtherSymbol);
				}

				return result;
			}

			public static bool validatePathname(String pathName) {
				bool result = true;

				char[] name = pathName.ToCharArray();
				// This is the same test as validateFilename, except that slashes, backslashes and
				// colons are allowed so that full paths pass.
				if (pathName.IndexOfAny(ourInvalidPathnameChars) != -1) {
					result = false;
				}

				for (int i = name.Length - 1; i >= 0 && result != false; i--) {
					char c = name[i];
					UnicodeCategory cat = Char.GetUnicodeCategory(c);
					result &= (cat != UnicodeCategory.OtherSymbol);
				}

				return result;
			}

			/// <summary>
			/// (Re-)names a diagram file of the design model at os file level with SCC support.
			/// </summary>
			/// <param name="diagram">the diagram to rename</param>
			/// <param name="oldPath">the old diagram path</param>
			/// <param name="newName">the new diagram path</param>
			public static void RenameDiagramFileInProject(IDSDiagram diagram, String oldPath, String newName) {
				IIdeProject project = GetProjectForStorage(diagram);
				String oldConfigFileName = TogetherConfigManagerAccess.Instance.GetConfigFileForDiagramFile(oldPath);
				// The model's notification listener is switched off so that this rename is not
				// handled again as an external file change; the finally block re-enables it.
				DSModelImpl.Instance.disableNotificationListener();
				try {
					// Files that belong to the project are renamed through the project; other
					// files are moved directly on disk.
					if (project.Contains(oldPath)) {
						project.RenameFile(oldPath, newName);
					} else {
						if (File.Exists(oldPath)) {
							File.Move(oldPath, newName);
						}
					}
					// The new name is resolved against the old directory, so this computes the
					// renamed diagram's config file in the same folder.
					String absoluteDiagramName = Path.Combine(Path.GetDirectoryName(oldPath), newName);
					String newConfigFileName = TogetherConfigManagerAccess.Instance.GetConfigFileForDiagramFile(absoluteDiagramName);
					TogetherConfigManagerAccess.Instance.RenameConfig(oldConfigFileName, newConfigFileName);
					// Deleting the old config file is best effort; a missing file or a cancelled
					// check-out is ignored.
					try {
						project.DeleteFile(oldConfigFileName);
					} catch (Exception) {
					}
				} finally {
					DSModelImpl.Instance.enableNotificationListener();
				}
			}

			public static IIdeProject GetProjectForStorage(IDSStorage storage) {
				IIdeProject project = null;
				if (storage != null) {
					// The storage is taken as its own package if it is one, otherwise its parent,
					// which must then be a package or this cast throws.
					IDSPackage package = storage is IDSPackage ? (IDSPackage)storage : (IDSPackage)storage.Parent;					
					project = IdeCoreAccess.ProjectManager.IdeGroup.GetProject(package.Project);
				}
				return project;
			}

			public static String GetProjectNameForElement(IDSElement element) {
				if (element is IDSPackage) {
					return ((IDSPackage)element).Project;
				}
				if (element is IDSDiagram) {
					return ((IDSPackage)element.Parent).Project;
				}
				if (element is IDSDiagramElement) {
					return GetProjectNameForElement(((IDSDiagramElement)element).Storage);
				}
				return null;
			}

			public static bool ContainsFolder(IIdeProject project, String directory) {
				// A folder counts as part of the project exactly when its default package diagram
				// file is in the project.
				String file = Path.Combine(directory, DEFAULT_TXAPACKAGE);
				return project.Contains(file);
			}

			public static void IncludeDiagramFileInProject(IDSStorage storage, bool checkIfIncluded) {
				if (storage == null) {
					return;
				}
				String dataFile = storage.GetDataFile();
				try {
					IIdeProject project = GetProjectForStorage(storage);
					if (project != null) {
						// With checkIfIncluded set, files that are already in the project are not
						// included again.
						if (!checkIfIncluded || !project.Contains(dataFile)) {
							if (File.Exists(dataFile)) {
								try {
									// Notifications for this file are suspended while it is
									// included, so the include does not come back as a file-added
									// event.
									Impl.NotificationListener.Instance.disableNotifications(dataFile);
									project.IncludeFile(dataFile);
								} finally {
									Impl.NotificationListener.Instance.enableNotifications(dataFile);
								}
							}
						}
					}
				} catch (IOException) {
				} catch (Exception e) {
					GlobalLog.Instance.Trace(TraceLevel.L5, "Info", "DSModel", "DSUtils.IncludeDiagramFileInProject", "User canceled out of check out dialog", e.Message);
				}
			}

			public static void IncludeConfigFileInProject(IDSDiagram parent, String configFileName) {
				// Config files are added to the project only when the
				// General.IncludeDiagramConfigs setting is on; it defaults to off.
				bool showConfig = GetConfigBool(GetProjectNameForElement(parent), "General.IncludeDiagramConfigs", false);
				if (showConfig) {
					IIdeProject project = GetProjectForStorage(parent);
					if (project != null && !project.Contains(configFileName)) {
						if (File.Exists(configFileName)) {
							try {
								// The config file is included as a dependent of the diagram data
								// file.
								project.IncludeFile(GetDiagramDataFile(parent), configFileName);
							} catch (IOException) {
							} catch (Exception e) {
								GlobalLog.Instance.Trace(TraceLevel.L5, "Info", "DSModel", "DSUtils.IncludeConfigFileInProject", "User canceled out of check out dialog", e.Message);
							}
						}
					}
				}
			}

			/// <summary>
			/// Removes the physical diagram file, delegates to removal in parent package
			/// </summary>
			public static void ExcludeDiagramFileFromProject(IDSDiagram diagram) {
				if (diagram == null) {
					return;
				}
				IDSPackage parentPackage = (IDSPackage)diagram.Parent;
                ExcludeFileFromProject(parentPackage.Project, GetDiagramDataFile(diagram));
			}

			public static void ExcludeFolderFromProject(IIdeProject ideProject, String folder) {
				try {
					DesignModelAccess.Model.disableNotificationListener();
					ideProject.ExcludeFolder(folder);
				} finally {
					DesignModelAccess.Model.enableNotificationListener();
				}
			}

			public static void DeleteFolderFromProject(IIdeProject ideProject, String folder) {
				try {
					DesignModelAccess.Model.disableNotificationListener();
					ideProject.DeleteFolder(folder);
				} finally {
					DesignModelAccess.Model.enableNotificationListener();
				}
			}

			private static void ExcludeFileFromProject(String project, String file) {
				IIdeProject ideProject = IdeCoreAccess.ProjectManager.IdeGroup.GetProject(project);
				if (ideProject != null) {
					try {
						// Both the per-file and the model-wide notifications are suspended, and
						// they are restored in reverse order.
						Impl.NotificationListener.Instance.disableNotifications(file);
						DesignModelAccess.Model.disableNotificationListener();
						ideProject.ExcludeFile(file);
					} finally {
						DesignModelAccess.Model.enableNotificationListener();
						Impl.NotificationListener.Instance.enableNotifications(file);
					}
				}
			}

			/// <summary>
			/// Returns the OS path where this diagram's data is (to be) stored.
			/// </summary>
			/// <param name="diagramUid">the diagram uid</param>
			public static String GetDiagramDataFile(String diagramUid) {
				String filePath = null;
				IDSDiagram diagram = DesignModelAccess.Model.FindByUid(diagramUid) as IDSDiagram;
				if (diagram != null) {
					filePath = GetDiagramDataFile(diagram);
				}
				return filePath;
			}

			public static String GetDiagramDataFile(int nId) {
				String filePath = null;
				IDSDiagram diagram = DesignModelAccess.Model.FindById(nId) as IDSDiagram;
				if (diagram != null) {
					filePath = GetDiagramDataFile(diagram);
				}
				return filePath;
			}

			/// <summary>
			/// Returns the OS path where this diagram's data is (to be) stored.
			/// </summary>
			/// <param name="diagram">the diagram proxy to query</param>
			public static String GetDiagramDataFile(IDSDiagram diagram) {
				return GetDiagramFile((FileStorage)diagram, GetDiagramFileExtension(diagram));
			}

			public static String GetDiagramDataFile(IDSPackage package) {
				return GetDiagramFile((FileStorage)package, GetDiagramFileExtension(package));
			}

			/// <summary>
			/// Returns the file extension for this diagram's data file.
			/// </summary>
			/// <param name="diagram">the diagram proxy to query</param>
			public static String GetDiagramFileExtension(IDSDiagram diagram) {
				String diagramMetaclass = diagram.getProperty("$metaclass");
				return GetDiagramFileExtension(diagramMetaclass);
			}

			public static String GetDiagramFileExtension(IDSPackage package) {
				return ModelSupportFiles.Instance.getDiagramFileExtension("Package");
			}

			/// <summary>
			/// Returns the file extension for diagram data files of the given metaclass.
			/// </summary>
			public static String GetDiagramFileExtension(String diagramMetaclass) {
				String sFileExt = ModelSupportFiles.Instance.getDiagramFileExtension(diagramMetaclass);
				return sFileExt;
			}


			private static String GetDiagramFile(FileStorage storage, String sFileExt) {
				String path = null;
				if (storage != null) {
					IDSPackage package = storage is IDSPackage ? (IDSPackage)storage : (IDSPackage)storage.Parent;
					// The path is the package folder plus the storage FileName plus the extension;
					// for a package storage, its own folder is used.
					path = DSUtils.CombinePaths(package.Path, storage.FileName + sFileExt);
				}
				return path;
			}

			/// <summary>
			/// Initializes the characters that are invalid in file names and path names.
			/// <remarks>Must be called once before use</remarks>
			/// </summary>
			internal static void initialize() {
				char[] invalidFilenameChars = "/\\*?:;".ToCharArray();

				// The first entries are the reserved characters; the rest hold the 32 control
				// characters 0 to 31.
				ourInvalidFilenameChars = new char[32 + invalidFilenameChars.Length];

				Array.Copy(invalidFilenameChars, 0, ourInvalidFilenameChars, 0, invalidFilenameChars.Length);
				for (int i = invalidFilenameChars.Length;
					 i < ourInvalidFilenameChars.Length; i++) {
					// Index i maps to the control character i minus the number of reserved
					// characters, so the tail runs from 0 to 31.
					ourInvalidFilenameChars[i] = Convert.ToChar(i - invalidFilenameChars.Length);
				}

				// slash and backslash allowed
				invalidFilenameChars = "*?;".ToCharArray();

				ourInvalidPathnameChars = new char[32 + invalidFilenameChars.Length];

				Array.Copy(invalidFilenameChars, 0, ourInvalidPathnameChars, 0, invalidFilenameChars.Length);
				for (int i = invalidFilenameChars.Length;
					 i < ourInvalidPathnameChars.Length; i++) {
					ourInvalidPathnameChars[i] = Convert.ToChar(i - invalidFilenameChars.Length);
				}

			}

			// to avoid instance creation

			protected FilesAndDiagrams() {
			}

			private static object myFileCreateLock = new object();

		} // end class FilesAndDiagrams


		/// <summary>
		/// Converts between the design model UIN including file I/O paths for QualifiedName (names separated
		/// by a dot). 
		/// </summary>
		public sealed class PathConversion {
			internal static String pathToNamespace(String path, String projectName, bool isLibrary) {
				String projectLocation = "";
				if (projectName != null) {
					if (isLibrary) {
						projectLocation = DSUtils.CombinePaths(IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath(), projectName);
					} else if (projectName != null) {
						IIdeProject ideProject = IdeCoreAccess.ProjectManager.IdeGroup.GetProject(projectName);
						if (ideProject != null) {
							projectLocation = ideProject.ModelSupportPath;
						}
					}
				}
				// With no known project location, the location is "", which every path starts
				// with, so the whole path is converted.
				if (!path.StartsWith(projectLocation) || (projectLocation.Length > 0 && path.Length > projectLocation.Length
					&& !projectLocation.EndsWith(Path.DirectorySeparatorChar.ToString()) && path[projectLocation.Length] != Path.DirectorySeparatorChar)) {
					return null;
				}

				String newspace = path.Substring(projectLocation.Length);
				// Trailing separators are removed so the last segment is not empty; a leading
				// separator would still give an empty first segment.
				newspace = newspace.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				String[] names = newspace.Split(Path.DirectorySeparatorChar);
				StringBuilder result = new StringBuilder();
				for (int i = 0; i < names.Length; i++) {
					result.Append(names[i]);
					// A dot is added only after non-empty content, so a leading empty segment adds
					// no dot. For example "\\a\\b" becomes "a.b".
					if ((i < names.Length - 1) && (result.Length > 0)) {
						result.Append('.');
					}
				}
				return result.ToString();
			}

			public static String packagePathToQualifiedName(String path, ref String projectName, out bool isLibrary) {
				String result = null;
				isLibrary = false;
				String librariesPathWithTrailingDelimiter = IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath();
				// Paths under the libraries folder are libraries; the first folder below it is the
				// library's project name.
				if ((librariesPathWithTrailingDelimiter != null) && path.StartsWith(librariesPathWithTrailingDelimiter)) {
					String relativeName = path.Substring(librariesPathWithTrailingDelimiter.Length).Trim(Path.DirectorySeparatorChar);
					String[] names = relativeName.Split(Path.DirectorySeparatorChar);
					projectName = names[0];
					result = pathToNamespace(path, projectName, true);
					isLibrary = true;
				} else if (projectName == null) {
					// When no project name is given, it is found by trying each supported project
					// until one contains the path.
					IEnumerator projects = IdeCoreAccess.ProjectManager.SupportedGroup.ProjectEnumerator;
					while (projects.MoveNext()) {
						IIdeProject ideProject = projects.Current as IIdeProject;
						result = pathToNamespace(path, ideProject.Name, false);
						if (result != null) {
							projectName = ideProject.Name;
							break;
						}
					}
				} else {
					result = pathToNamespace(path, projectName, false);
				}
				return result;
			}

			public static IDSPackage getPackageByDataFile(String filePath) {
				String path = Path.GetDirectoryName(filePath);
				return getPackageByPath(path);
			}

			public static IDSPackage getPackageByPath(String path) {
				IDSPackage result = null;
				String pathWithTrailingDelimiter = IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath();
				String srcOrLibrary;
				if (path.StartsWith(pathWithTrailingDelimiter)) {
					srcOrLibrary = "lib";
				} else {
					srcOrLibrary = "src";
				}
				String projectName = null;
				bool library;
				String qualifiedName = packagePathToQualifiedName(path, ref projectName, out library);
				if (qualifiedName != null && projectName != null) {
					// An empty qualified name means the project root, which gets a project PUIN.
					String packageUin = (qualifiedName.Length > 0) ? UniqueNameUtil.buildPackagePUIN(projectName, qualifiedName, srcOrLibrary) : UniqueNameUtil.buildProjectPUIN(projectName, library);
					result = DesignModelAccess.Model.FindByUid(packageUin) as IDSPackage;
				}
				return result;
			}

			/// <summary>
			/// Converts a diagram file name and path to a qualified package name.
			/// </summary>
			/// <param name="diagram">the diagram</param>
			/// <param name="projectName">the name of the IDE project the diagram belongs to (OUT)</param>
			public static String diagramPathToNamespace(IDSDiagram diagram, ref String projectName) {
				String diagramFileName = (diagram as DSDiagram).CachedFullPath;
				String path = null;
				IEnumerator projects = IdeCoreAccess.ProjectManager.SupportedGroup.ProjectEnumerator;
				while (projects.MoveNext()) {
					IIdeProject ideProject = projects.Current as IIdeProject;
					// The diagram is matched to its project by the project folder; the namespace
					// is then taken relative to that project's model support path.
					if (diagramFileName.StartsWith(ideProject.Folder)) {
						projectName = ideProject.Name;
						// The model support folder is going to be None if Design Model support is deactivated
						path = ideProject.ModelSupportPath;
						break;
					}
				}
				return diagramPathToNamespace(diagramFileName, path);
			}

			public static String diagramPathToNamespace(String diagramFileName, String projectPath) {
				if (projectPath == null || !diagramFileName.StartsWith(projectPath)) {
					return null;
				}

				String relativeName = diagramFileName.Substring(projectPath.Length);
				// Leading and trailing separators and spaces are removed before the directory is
				// taken, so the namespace has no empty first segment.
				String dirName = Path.GetDirectoryName(relativeName.Trim(DSUtils.TRIM_CHARS));
				return pathToNamespace(dirName, null, false);
			}

			public static String diagramPathToLibraryNamespace(String diagramFileName, String projectPath) {
				String dirName = null;
				try {
					// The +1 skips the separator after projectPath; a path that is too short, or a
					// null projectPath, gives null.
					dirName = diagramFileName.Substring(projectPath.Length + 1);
				} catch (Exception) {
					return null;
				}
				String result = pathToNamespace(dirName, null, false);
				// The last two dot segments are dropped, so only the leading library part remains.
				// For "lib.x.y" the result is "lib", and with fewer than two dots the result is
				// "".
				int rightparIndex = result.LastIndexOf('.');
				rightparIndex = rightparIndex > 0 ? result.LastIndexOf('.', rightparIndex - 1, rightparIndex) : -1;
				if (rightparIndex == -1) {
					rightparIndex = 0;
				}
				String library = result.Substring(0, rightparIndex);
				return library;
			}

			public static String relativeSolutionPathToAbsoluteModelPath(String projectPath) {
				if (projectPath == null) {
					return null;
				}
				String projectModelFolderPath = null;
				// The first segment of the relative path is taken as the project name, and the
				// rest is appended to that project's model support folder.
				int index = projectPath.IndexOf(Path.DirectorySeparatorChar);
				String projectName = index != -1 ? projectPath.Substring(0, index) : projectPath;
				IIdeProject ideProject = IdeCoreAccess.ProjectManager.IdeGroup.GetProject(projectName);
				if (ideProject != null) {
					projectModelFolderPath = ideProject.ModelSupportPath;
				}
				if (index != -1 && projectModelFolderPath != null) {
					projectModelFolderPath = DSUtils.CombinePaths(projectModelFolderPath, projectPath.Substring(index));
				}
				return projectModelFolderPath;
			}

			public static String diagramPathToLibraryName(String fullDiagramPath) {
				String pathWithTrailingDelimiter = IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath();
				if (pathWithTrailingDelimiter == null || !fullDiagramPath.StartsWith(pathWithTrailingDelimiter)) {
					return null;
				}

				String rest = fullDiagramPath.Substring(pathWithTrailingDelimiter.Length).Trim(DSUtils.TRIM_CHARS);
				// This needs at least one separator after the library name; a file directly in the
				// libraries root throws.
				String libname = rest.Substring(0, rest.IndexOf(Path.DirectorySeparatorChar));
				return libname;
			}
		} // end class PathConversion

		public sealed class Move {
			/// <summary>
			/// Moves a diagram element into another diagram element.
			/// Careful, no actual argument checkup is done.
			/// </summary>
			/// <param name="element">the moving element</param>
			/// <param name="parent">the new parent</param>
			/// <param name="referencedUin">the new referenced UIN</param>
			public static bool MoveElement(IDSElement element, IDSElement parent, String referencedUin) {
				return MoveElement(element, parent, referencedUin, null, true);
			}

			/// <summary>
			/// Moves a diagram element into another diagram element.
			/// </summary>
			/// <param name="element">the moving element</param>
			/// <param name="parent">the new parent</param>
			/// <param name="referencedUin">the new referenced UIN</param>
			/// <param name="dsAnchor">an element which will become a sibling of the moved element</param>
			/// <param name="anchorBefore">defines the position of the moved element relative to the anchor</param>
			public static bool MoveElement(IDSElement element, IDSElement parent, String referencedUin, IDSElement dsAnchor, bool anchorBefore) {
				bool result = true;
				// Moving a package into a package takes a separate path that moves the folder on
				// disk.
				if ((element is DSPackage) && (parent is DSPackage)) {
					return MovePackage((DSPackage)parent, (DSPackage)element);
				}
				DSBaseElement dsNewParent = parent as DSBaseElement;
				DSBaseElement dsOldParent = element.Parent as DSBaseElement;
				// Top-level diagram elements have no element parent, so their storage is taken as
				// the old parent.
				if (dsOldParent == null) {
					dsOldParent = DSUtils.getStorage(element) as DSBaseElement;
				}
				IDSStorage riz = DSUtils.getStorage(dsNewParent);
				if (element.IsReference) {
					foreach (String refUid in DesignModelAccess.Model.FindReferencesByOrigin(element.OriginUid)) {
						IDSDiagramElement reference = (IDSDiagramElement)DesignModelAccess.Model.FindByUid(refUid);

						// Only references in the old parent are re-pointed, and their old cache
						// entry is removed first so that the reference cache does not keep a stale
						// origin.
						if (reference != null && (reference.Parent == dsOldParent || reference.Storage == dsOldParent)) {
							String correctOriginUid = UinHelper.getUid(referencedUin);
							if (reference.OriginUid != correctOriginUid) {
								CacheManager.ReferenceCache.remove(reference.OriginUid, reference.Uid);
								reference.OriginUid = correctOriginUid;
							}
						}
					}
				}
				// The element is removed before it is added so that the cache maps see a clean
				// transfer.
				dsOldParent.RemoveChild((DSBaseElement)element);						// this ensures that all cache maps are updated properly
				dsNewParent.AddChild((DSBaseElement)element, dsAnchor, anchorBefore);	// but does not update the UIN => bring it into synch below
				((DSBaseElement)element).setParent(dsNewParent);

				if (element is DSDiagramElement) {
					((FileStorage)riz).AttachElementHandlers((DSDiagramElement)element,
						(dsNewParent is IDSDiagramElement) ? ((IDSDiagramElement)dsNewParent) : null);
					((DSDiagramElement)element).Storage = DSUtils.getStorage(dsNewParent);
					Hashtable collected = new Hashtable();  // key: DSElement; value: parent IDSElement
					// The whole subtree gets handlers from the new storage, not just the moved
					// element.
					DSUtils.CollectChildrenRecursively(element, collected);
					IDictionaryEnumerator iter = collected.GetEnumerator();
					while (iter.MoveNext()) {
						((FileStorage)riz).AttachElementHandlers(iter.Key as DSDiagramElement, iter.Value as IDSDiagramElement);
					}
				}

				DSModelImpl.Instance.registerChanged(dsOldParent, false);
				DSModelImpl.Instance.registerChanged(parent, false);
				return result;
			}

			public static void MoveDiagram(IDSDiagram diagram, Entity parent) {
				String newPath = null;
				try {
					String parentType = parent.getUniqueName().getMetaclass();
					if ((!"Package".Equals(parentType)) && (!"Project".Equals(parentType))) {
						return;
					}
					int idNewParent = parent.getUniqueName().getID();
					IDSPackage dsNewParent = (DSPackage)DesignModelAccess.Model.FindById(idNewParent);
					String uin = UinHelper.getUin((IDSElement)diagram);
					FileProxy oldFile = DSModelImpl.Instance.getFileProxy(diagram);
					// The content is read before the file is deleted, because it is rewritten at
					// the new location below.
					String content = oldFile.GetContent();
					newPath = oldFile.FilePath;
					Impl.NotificationListener.Instance.disableNotifications(newPath);
					FilesAndDiagrams.ExcludeDiagramFileFromProject(diagram);
					Impl.NotificationListener.Instance.enableNotifications(newPath);


					// The old file is deleted and the diagram reparented before the new file name
					// is computed, because GetDiagramDataFile derives the path from the new parent
					// package.
					oldFile.DeleteInternal();
					DSModelImpl.Instance.registerDeleted(diagram, false);
					((DSPackage)(diagram.Parent)).RemoveChild((DSDiagram)diagram);
					((DSPackage)dsNewParent).AddChild((DSDiagram)diagram, null, false);
					((DSDiagram)diagram).setParent((DSPackage)dsNewParent);
					String newFileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(diagram);
					String projectName = DSUtils.FilesAndDiagrams.GetProjectForStorage(diagram).Name;
					oldFile = FileRegistry.Instance.createFileProxy(newFileName);
					oldFile.createFile();
					oldFile.setContentSilent(content);
					oldFile.flush();
					// The file is left marked dirty so that the rewritten content is saved.
					oldFile.setDirty(true);
					((DSDiagram)diagram).CachedFullPath = null;
					newPath = oldFile.FilePath;
					Impl.NotificationListener.Instance.disableNotifications(newPath);
					FilesAndDiagrams.IncludeDiagramFileInProject(diagram, false);
					Impl.NotificationListener.Instance.enableNotifications(newPath);

					// The id cache is rehashed and the loader re-registered, because both are
					// keyed to the old path.
					CacheManager.DoubleCache.rehash(diagram.Id);
					CacheManager.LoaderCache.unregisterLoader((DSDiagram)diagram);
					UnifiedDiagramDataLoader ldr = new UnifiedDiagramDataLoader(newFileName);
					CacheManager.LoaderCache.registerLoader(uin, ldr);
					// fire drag n drop
					DSModelImpl.Instance.registerCreated(diagram);
				} finally {
					// newPath may still be null here if the method fails early.
					Impl.NotificationListener.Instance.enableNotifications(newPath);
				}
			}

			public static bool CanMovePackage(IDSPackage package, IDSPackage container) {
				bool result = true;
				String newName = System.IO.Path.Combine(container.Path, ((DSPackage)package).Name);

				try {
					if (System.IO.Directory.Exists(newName)) {
						result = false;
					}
				} catch (Exception) {
					result = false;
				}
				return result;
			}

			public static bool MovePackage(IDSPackage parentPackage, IDSPackage childPackage) {
				bool result = true;
				IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(((DSPackage)parentPackage).Project);

				IDSPackage old = (IDSPackage)childPackage.Parent;
				String oldPath = childPackage.Path;
				String oldFile = childPackage.GetDataFile();
				String newName = Path.Combine(parentPackage.Path, ((DSPackage)childPackage).Name);

				try {
					// An existing target folder makes the move fail without any file changes.
					if (System.IO.Directory.Exists(newName)) {
						result = false;
					}
				} catch (Exception) {
					result = false;
				}
				ArrayList deletedFiles = new ArrayList();
				IList diagrams = null;
				if (result) {
					// The files are collected and their deletion recorded before the folder is
					// moved, because they must still be readable at the old location.
					diagrams = FilesAndDiagrams.HandleFolderExcluded(childPackage.Uid, oldPath, deletedFiles);
					try {
						DesignModelAccess.Model.disableNotificationListener();
						project.ExcludeFolder(oldPath);
						FilesAndDiagrams.UnlinkDiagrams(diagrams, false);
						Directory.Move(oldPath, newName);
						project.IncludeFolder(newName);
						CacheManager.Uin2fileCache.buildMergeIndex(parentPackage.Project, parentPackage.Path);
						((DSPackage)childPackage).setParent((DSPackage)parentPackage);
						((DSPackage)childPackage).revive();
						CacheManager.DoubleCache.rehash(childPackage.Id);
					} catch (IOException e) {
						GlobalLog.Instance.TraceException("DSModel", "DSUtils.MovePackage", e);
						// moving directories can fail  e.g. if they are already existent		
						project.IncludeFolder(oldPath);
						CacheManager.Uin2fileCache.buildMergeIndex(parentPackage.Project, oldPath);
						FilesAndDiagrams.HandleFolderAdded(oldPath, true);
						result = false;
					} catch (Exception e) {
						GlobalLog.Instance.TraceException("DSModel", "DSUtils.MovePackage", e);
						result = false;
					} finally {
						DSModelImpl.Instance.enableNotificationListener();
					}
				}
				if (result) {
					if (old != null) {
						((DSPackage)old).RemoveChild((DSBaseElement)childPackage);
						((DSPackage)parentPackage).AddChild((DSBaseElement)childPackage, null, false);
					}

					((DSPackage)parentPackage).revive();
					AddDeletedFilesToDelta(deletedFiles);
					// The moved folder is then scanned as newly added, so its diagrams load from
					// the new location.
					FilesAndDiagrams.HandleFolderAdded(newName, false);
					DSModelImpl.Instance.registerChanged(childPackage, false);
					DSModelImpl.Instance.registerChanged(parentPackage, false);
					FileRegistry fileRegistry = FileRegistry.Instance;
					fileRegistry.getFileChanges().registerDeletedFile(fileRegistry.getFileProxy(oldFile));
					fileRegistry.getFileChanges().registerNewFile(fileRegistry.getFileProxy(childPackage.GetDataFile())); 
				}

				return result;
			}

			internal static void AddDeletedFilesToDelta(IList proxies) {
				FileChanges changes = FileRegistry.Instance.getFileChanges();
				foreach (FileProxy proxy in proxies) {
					changes.registerDeletedFile(proxy);
				}
			}
		}

		public sealed class UinHelper {
			private const String UID_SUFFIX_VIEW = "_v";
			private const String UID_SUFFIX_NODE = "_n";
			private const String UID_SUFFIX_LINK = "_l";
			private const String UID_SUFFIX_REFERENCE = "_rr";

			/// <summary>
			/// This table has 37 entries because "0" appears twice, so the index maps to those
			/// characters as they stand.
			/// </summary>
			private static char[] ourRadixLookup = ("01234567890abcdefghijklmnopqrstuvwxyz").ToCharArray();
			/// <summary>
			/// The random generator is seeded from the clock, so ids created in different runs
			/// differ.
			/// </summary>
			private static Random ourRandom = new Random((int)DateTime.Now.Ticks);
			private static Hashtable ourUinDomains = new Hashtable();

			/*
			 * Converts a given UID to a UIN.
			 */
			public static String getUin(String uid) {
				// UINs that are already external — source, package, project, reference or message
				// — are returned unchanged.
				if (UniqueNameUtil.isSourceCodePUIN(uid) || UniqueNameUtil.isUmlPackagePUIN(uid) ||
					uid.StartsWith("project") ||
					uid.StartsWith(UIN_PREFIX_SOURCE) || uid.StartsWith(UIN_REFERENCE_DESIGNATOR) ||
					uid.StartsWith(UIN_PREFIX_SD20_MESSAGE)) {
					return uid;
				}
				return getUin(uid, getEntityTypeString(uid));
			}

			public static String getUin(IDSElement element) {
				if (element.IsReference) {
					return element.Uid;                 // already uin
				}
				if (element is IDSDiagram) {
					return getUin(element.Uid, ENTITY_TYPE_VIEW);
				}
				if (element is IDSPackage) {
					return element.Uid;
				}
				if (!element.IsLink) {
					return getUin(element.Uid, ENTITY_TYPE_NODE);
				} else {
					return getUin(element.Uid, ENTITY_TYPE_LINK);
				}
			}

			public static String getUin(String uid, String entityType) {
				if (UniqueNameUtil.isSourceCodePUIN(uid)) {
					return uid;
				}
				if (entityType == ENTITY_TYPE_PROPERTYREF) {
					return UniqueNameUtil.getPropertyReferenceOrigin(uid);
				}

				StringBuilder sb = new StringBuilder(UIN_PREFIX_DESIGN);
				sb.Append(entityType);
				sb.Append(UIN_SEPARATOR_STRING);
				// Three separators leave fields 2 and 3 empty, so the uid is field 4. For
				// "design:node:::abc" that is "abc", which getUid reads back.
				sb.Append(UIN_SEPARATOR_STRING);
				sb.Append(UIN_SEPARATOR_STRING);
				sb.Append(uid);
				return sb.ToString();
			}

			public static String getUid(String givenUin) {
				String dummy;
				return getUid(givenUin, out dummy);
			}

			public static String getUid(String givenUin, out String entityType) {
				entityType = null;
				String uid = null;
				if (givenUin == null) {
					return null;
				}
				bool isReference = false;

				// Reference UINs are rejected, so isReference below always stays false.
				if (givenUin.StartsWith(UIN_REFERENCE_DESIGNATOR)) {
					throw new ArgumentException("Given UIN starts with ref:");
				}

				uid = givenUin;

				// Any value without the design prefix is taken as a uid already, except that
				// property-reference PUINs are unwrapped.
				if (!uid.StartsWith(UIN_PREFIX_DESIGN)) {
					String resultUid = givenUin;
					if (UniqueNameUtil.isPropertyReferencePUIN(uid)) {
						entityType = ENTITY_TYPE_PROPERTYREF;
						resultUid = UniqueNameUtil.stripPropertyReferencePUIN(givenUin);
					}
					return resultUid;
				}
				int separatorIndex = uid.LastIndexOf(UIN_SEPARATOR_CHAR);
				String[] elements = uid.Split(UIN_SEPARATOR_ARRAY);
				// With fewer than five fields the failure is only logged, and elements[4] below
				// then throws.
				if (elements.Length < 5) {
					GlobalLog.Instance.Trace(TraceLevel.L90, "Logic error", "DSUtils", "DSUtils.getUid()", "Broken UIN in model", "[DSUtils.getUid(String)] Broken UIN: {0}; Violent exception ensues.", givenUin);
				}
				// The entity type is interned so that callers can compare it by reference, as
				// getUin does with ENTITY_TYPE_PROPERTYREF.
				entityType = String.Intern(elements[1]);
				String result = elements[4];
				if (!isReference) {
					return result;
				} else {
					return UIN_REFERENCE_DESIGNATOR + result;
				}
			}

			/// <summary>
			/// Returns the original UID of the element referenced by the reference.
			/// </summary>
			/// <param name="reference">the reference</param>
			/// <returns>the UID of the element pointed to by the reference</returns>
			public static String getElementUidByReference(IDSElement reference) {
				String originalUid = reference.OriginUid;
				return originalUid;
			}

			/// <summary>
			/// Returns the original UIN of the element referenced by the reference.
			/// </summary>
			/// <param name="reference">the reference</param>
			/// <returns>the UIN of the element pointed to by the reference</returns>
			public static String getExternalizedReferencedUin(IDSElement reference) {
				String refUin = getReferencedUin(reference); // /project:main:pkg.Pkg1:Class1/XY
				if (reference is IDSDiagram || UniqueNameUtil.isUmlPackagePUIN(refUin) || UniqueNameUtil.isProjectPUIN(refUin)) {
					return refUin;
				}
				StringBuilder sb = new StringBuilder(refUin);   // project:package:Class1/X/
				// Parent uids are appended only for resolvable references or for non-references; a
				// dangling reference keeps its bare UIN.
				if ((reference.IsReference && DesignModelAccess.Model.FindByUid(reference.OriginUid) != null) || !reference.IsReference) {
					// Parent uids are appended, each after a separator, from the innermost parent
					// outward, stopping at the storage.
					for (IDSElement parent = reference.Parent; parent != null && !(parent is IDSStorage); parent = parent.Parent) {
						String parentUid;
						if (parent.IsReference) {
							parentUid = DSUtils.UinHelper.getElementUidByReference(parent);
							if (UniqueNameUtil.isUmlPackagePUIN(parentUid)) {  // the current parent is a project or package
								break;
							}
							if (DesignModelAccess.Model.FindByUid(parentUid) == null) {
								break;  // broken reference in unresolved diagram
							}
						} else {
							parentUid = parent.Uid;
						}
						sb.Append(UIN_SEPARATOR_CHAR);
						sb.Append(parentUid);
					}
				}
				return sb.ToString();
			}

			/// <summary>
			/// Returns the original UIN of the element referenced by the reference.
			/// </summary>
			/// <param name="reference">the reference</param>
			/// <returns>the UIN of the element pointed to by the reference</returns>
			public static String getReferencedUin(IDSElement reference) {
				String referencedUin = null;
				if (reference.IsReference) {
					// A live core reference gives the entity's current UIN; otherwise the UIN is
					// rebuilt from the stored OriginUid.
					if (DSUtils.IsResolved(reference)) {
						Reference dsReference = ModelAccess.getInstance().findElement(reference.Id) as Reference;
						if (dsReference != null) {
							if (!dsReference.isDeleted()) {
								Entity entity = dsReference.getEntity();
								if (entity != null) {
									referencedUin = entity.getUniqueName().getUin();
								} else {
									referencedUin = null;   // safe
								}
							} else {
								// Model elements can be deleted (and undeleted) without UIN propagation.
								// For these cases the IDSReference's Core mapping is rehashed here.
								referencedUin = getUin(reference.OriginUid, ((IDSDiagramElement)reference).getReferencedEntityType());
							}
						} else {
							referencedUin = getUin(reference.OriginUid, ((IDSDiagramElement)reference).getReferencedEntityType());
						}
					} else {
						referencedUin = getUin(reference.OriginUid, ((IDSDiagramElement)reference).getReferencedEntityType());
					}
				} else {
					referencedUin = getUin(reference.Uid);
				}
				return referencedUin;
			}

			private static String getReferencedUinFallback(IDSElement reference) {
				String uin = reference.Uid;
				String referencedUin = null;
				if (uin.StartsWith(UIN_REFERENCE_DESIGNATOR)) {
					referencedUin = getUin(uin.Substring(UIN_REFERENCE_DESIGNATOR.Length));
				}
				return referencedUin;
			}

			public static String createUid(Object fqn) {
				if (fqn == null) {
					fqn = new Object();
				}
				StringBuilder uid = new StringBuilder();
				// toBigRadix returns "" for zero or negative values, so a negative hash or a
				// negative truncated tick count adds nothing here.
				String suffix1 = toBigRadix(fqn.GetHashCode());
				String suffix2 = toBigRadix((int)DateTime.Now.Ticks);
				// The random part lies between 1073741822 and 2147483644, so it is always positive
				// and never empty.
				String suffix3 = toBigRadix(ourRandom.Next(1073741823) + 1073741822);
				String hashCode = suffix1 + suffix2 + suffix3;

				uid.Append(hashCode);
				if (fqn is IDSDiagram) {
					uid.Append(UID_SUFFIX_VIEW);
				} else if (fqn is IDSDiagramElement && ((IDSDiagramElement)fqn).IsReference) {
					uid.Append(UID_SUFFIX_REFERENCE);
				} else if (fqn is IDSDiagramElement && ((IDSDiagramElement)fqn).IsLink) {
					uid.Append(UID_SUFFIX_LINK);
				} else if (fqn is String) {
					String s = (String)fqn;
					int underscoreIndex = s.LastIndexOf('_');
					// For a string argument, the text from the last underscore onward is kept, so
					// type suffixes such as "_n" carry over to the new uid.
					String sub = underscoreIndex >= 0 ? s.Substring(underscoreIndex) : null;
					if (sub != null) {
						uid.Append(sub);
					}
				} else {
					uid.Append(UID_SUFFIX_NODE);
				}
				return uid.ToString();
			}

			/// <summary>
			/// Builds an reference Uid for a given origin element directly related to a given parent element.
			/// </summary>
			/// <param name="originUid">the Uid of the original</param>
			/// <param name="parentUid">the parent</param>
			/// <returns>the new reference Uid</returns>
			public static String getRuntimeReferenceUid(String originUid, String parentUid) {
				StringBuilder buf = new StringBuilder(UIN_REFERENCE_DESIGNATOR);
				IDSElement parentElement = DesignModelAccess.Model.FindByUid(parentUid);
				// Parent ids are joined with '#' from the nearest parent up to the diagram, then
				// ':' and the origin are added. For example "ref:7#3:uid". The parent must exist,
				// or this throws.
				do {
					buf.Append(parentElement.Id);
					if (parentElement is IDSDiagram) {
						parentElement = null;
					} else {
						parentElement = ((IDSDiagramElement)parentElement).Parent;
						if (parentElement != null) {
							buf.Append(UIN_PARENT_DELIMITER_CHAR);
						}
					}
				} while (parentElement != null);

				buf.Append(UIN_SEPARATOR_CHAR);
				buf.Append(originUid);
				return buf.ToString();
			}

			public static String getEntityTypeString(String uid) {
				// Unknown uids default to a node.
				String entityType = ENTITY_TYPE_NODE;
				IDSElement element = DesignModelAccess.Model.FindByUid(uid);
				if (element != null) {
					if (element is IDSDiagram) {
						entityType = ENTITY_TYPE_VIEW;
					} else if (element is IDSDiagramElement) {
						// An element with neither a source nor a destination is a node; any
						// endpoint makes it a link.
						if (((IDSDiagramElement)element).getSource() == null
							&& ((IDSDiagramElement)element).getDestination() == null) {
							entityType = ENTITY_TYPE_NODE;
						} else {
							entityType = ENTITY_TYPE_LINK;
						}
					}
				}
				return entityType;
			}

			public static String getEntityTypeString(IDSElement dsElement) {
				String entityType = null;
				if (dsElement is IDSDiagram) {
					entityType = ENTITY_TYPE_VIEW;
				} else if (dsElement is IDSDiagramElement) {
					if (((IDSDiagramElement)dsElement).getSource() == null
						&& ((IDSDiagramElement)dsElement).getDestination() == null) {
						entityType = ENTITY_TYPE_NODE;
					} else {
						entityType = ENTITY_TYPE_LINK;
					}
				}
				return entityType;
			}

			public static String getQualifiedName(IDSElement element) {
				StringBuilder result = new StringBuilder(element.getProperty("$name"));
				IDSElement parent;
				for (IDSElement current = element; current.Parent != null; current = parent) {
					parent = current.Parent;
					// Names are built up to the nearest package; an empty package name means the
					// root, where no prefix or dot is added.
					if (parent is IDSPackage) {
						String path = ((IDSPackage)parent).QualifiedName;
						if (!path.Equals(string.Empty)) {
							result.Insert(0, '.');
							result.Insert(0, path);
						}
						break;
					} else {
						result.Insert(0, '.');
						result.Insert(0, parent.getProperty("$name"));
					}
				}
				String metaclass = element.getProperty("$metaclass");
				if ("Operation".Equals(metaclass) || "Operation20".Equals(metaclass)) {
					result.Append('(');
					ArrayList children = new ArrayList(element.GetChildElements());
					for (int i = 0; i < children.Count; i++) {
						IDSElement child = (IDSElement)children[i];
						if ("Parameter".Equals(child.getProperty("$metaclass"))) {
							result.Append(child.getProperty("$typeName"));
							// The comma test uses the child index, so a trailing non-parameter
							// child can leave a dangling comma.
							if (i < children.Count - 1) {
								result.Append(',');
							}
						}
					}
					result.Append(')');
				}
				return result.ToString();
			}

			private static String toBigRadix(int value) {
				StringBuilder buf = new StringBuilder();
				while (value > 0) {
					int digit = value % ourRadixLookup.Length;
					value = value / ourRadixLookup.Length;
					// Digits are appended least significant first, so the string is reversed. For
					// example 37 becomes "10" in a plain radix-37 reading.
					buf.Append(ourRadixLookup[digit]);
				}
				return buf.ToString();
			}

			internal static void initialize() {
				// The trailing colon is removed, so "node" and "link" are stored as keys and
				// values.
				String node = "node:".Substring(0, "node:".Length - 1);
				String link = "link:".Substring(0, "link:".Length - 1);

				ourUinDomains.Add(node, node);
				ourUinDomains.Add(link, link);
			}
		} // end class UinHelper
	} // end class DSUtils
}
