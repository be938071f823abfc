/*
 * Holds the settings for one documentation run. Most properties read and write a ConfigUtility
 * built from the root entity, while the XSL path, CSS path, scope and context element live only in
 * this object. ExportOptions builds the model-export options once from the visibility settings and
 * the scope, then caches them. GetModelXmlFile exports the root into model.xml in the output
 * folder using those options. isSatisfy, getExportedElements and calculateCounters read the cached
 * options field directly, so ExportOptions must be read or assigned before they are called.
 */
using System.IO;
using System;
using System.Collections;
using System.Xml.XPath;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.XMLExport;

using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.GenDoc {
	public class GenDocOptioner {
		private Entity myRootObject;
		private String myXslFile;
		private String myCssFile;
		private int myScope;
		private Entity myContextElement;
		private ConfigUtility myConfig;
		private ModelExportOptions myModelExportOptions;
		private int myDiagramCount;
		private int myPackagesCount;
		private int myFilesTotalCount;
		private int myModelTreeNodesCount;


		public GenDocOptioner(Entity root) {
			myRootObject = root;
			myConfig = new ConfigUtility(root);
		}

		public Entity GetRootObject() {
			return myRootObject;
		}

		public void SetRootObject(Entity root) {
			myRootObject = root;
		}

		public virtual String GetModelXmlFile() {
			// Reading ExportOptions here builds and caches the options if none exist yet; the file
			// name is fixed, so each call writes over the previous model.xml in OutputFolder.
			String outputFile = Path.Combine(OutputFolder, "model.xml");
			XmlPlugin xmlPlugin = new XmlPlugin();
			xmlPlugin.exportModel(myRootObject, outputFile, ExportOptions);
			return outputFile;
		}

		public virtual String GetModelXmlFile(ExportListener listener) {
			String outputFile = Path.Combine(OutputFolder, "model.xml");
			XmlPlugin xmlPlugin = new XmlPlugin();
			// Same export as the overload above, with the listener passed through to the exporter.
			xmlPlugin.exportModel(myRootObject, outputFile, ExportOptions, listener);
			return outputFile;
		}

		public String WindowTitle {
			get {
				return myConfig.WindowTitle;
			}
		}

		public String DocTitle {
			get {
				return myConfig.DocTitle;
			}
		}

		public String Header {
			get {
				return myConfig.Header;
			}
		}

		public String Footer {
			get {
				return myConfig.Footer;
			}
		}

		public String Bottom {
			get {
				return myConfig.Bottom;
			}
		}

		public bool InternalBrowser {
			get {
				return myConfig.InternalBrowser;
			}
		}

		public NavigationViewType NavViewType {
			get {
				return myConfig.NavViewType;
			}
		}
		public bool GenerateTree {
			get {
				return myConfig.GenerateTree;
			}
		}

		public bool GenerateIndex {
			get {
				return myConfig.GenerateIndex;
			}
		}

		public bool GenerateUse {
			get {
				return myConfig.GenerateUse;
			}
		}

		public bool GenerateHelp {
			get {
				return myConfig.GenerateHelp;
			}
		}

		public bool SplitIndex {
			get {
				// Always false; unlike the neighbouring flags, it is not taken from the
				// configuration.
				return false;
			}
		}

		public bool GenerateNavbar {
			get {
				return myConfig.GenerateNavbar;
			}
		}

		public bool Navigation {
			get {
				return myConfig.IncludeNavTree;
			}
			set {
				myConfig.IncludeNavTree = value;
			}
		}

		public bool GenerateImages {
			get {
				return myConfig.IncludeImages;
			}
			set {
				myConfig.IncludeImages = value;
			}
		}
		public bool LaunchViewer {
			get {
				return myConfig.LaunchBrowser;
			}
			set {
				myConfig.LaunchBrowser = value;
			}
		}

		public String OutputFolder {
			get {
				return myConfig.OutputFolder;
			}
			set {
				myConfig.OutputFolder = value;
			}
		}

		public String XSLTransformation {
			get {
				return myXslFile;
			}
			set {
				myXslFile = value;
			}
		}

		public String CSSPath {
			get {
				return myCssFile;
			}
			set {
				myCssFile = value;
			}
		}

		public const bool notExportMSCoreLib = true;

		public int GenerationScope {
			get {
				return myScope;
			}
			set {
				myScope = value;
			}
		}

		public Entity ContextElement {
			get {
				return myContextElement;
			}
			set {
				myContextElement = value;
			}
		}


		public virtual ModelExportOptions ExportOptions {
			get {
				// Once the options are cached, later changes to the configuration or to
				// GenerationScope do not reach them; only the setter replaces them.
				if (myModelExportOptions != null)
					return myModelExportOptions;

				ModelExportOptions exportOptions = new ModelExportOptions(myRootObject);

				exportOptions.setExportPublicMembers(myConfig.IncludePublic);
				exportOptions.setExportProtectedInternalMembers(myConfig.IncludeProtectedInternal);
				exportOptions.setExportInternalMembers(myConfig.IncludeInternal);
				exportOptions.setExportProtectedMembers(myConfig.IncludeProtected);
				exportOptions.setExportPrivateMembers(myConfig.IncludePrivate);

				// For the current-package and current-diagram scopes, subpackages are left out;
				// other scope values keep the exporter's default.
				if (myScope == Scope.CURRENT_PACKAGE || myScope == Scope.CURRENT_DIAGRAM) {
					exportOptions.setExportSubpackages(false);
				}
				myModelExportOptions = exportOptions;

				return myModelExportOptions;
			}
			set {
				myModelExportOptions = value;
			}
		}


		private bool isSatisfyOptions(Entity entity) {
			return myModelExportOptions.isSatisfyOptions(entity);
		}

		public bool isSatisfy(Entity entity) {
			return myModelExportOptions.isSatisfy(entity);
		}

		private bool isSatisfyScope(Entity modelEntity) {
			return myModelExportOptions.isSatisfyScope(modelEntity);
		}

		public int getDiagramCount() {
			return myDiagramCount;
		}

		public int getPackagesCount() {
			return myPackagesCount;
		}

		public int getFilesTotalCount() {
			return myFilesTotalCount;
		}

		public int getModelTreeNodesCount() {
			return myModelTreeNodesCount;
		}

		public void calculateCounters() {
			myDiagramCount = 0;
			myPackagesCount = 0;
			myFilesTotalCount = 0;
			myModelTreeNodesCount = 0;
			// The null check sits in the loop condition, so without cached options no element is
			// counted and only the six fixed files below are added.
			for (int i = 0; myModelExportOptions != null && i < myModelExportOptions.getInScopeElements().Count; i++) {
				Entity modelEntity = (Entity)myModelExportOptions.getInScopeElements()[i];
				if (ModelUtil.isPackage(modelEntity)) {
					myPackagesCount++;
					// Each package adds four files and one tree node, a diagram one file and one
					// node, and a classifier two files and two nodes. For example, 2 packages, 3
					// diagrams and 5 classifiers give 8+3+10+6 = 27 files and 2+3+10 = 15 nodes.
					myFilesTotalCount += 4;
					myModelTreeNodesCount++;
				} else if (ModelUtil.isDiagram(modelEntity)) {
					myDiagramCount++;
					myFilesTotalCount++;
					myModelTreeNodesCount++;
				} else if (ModelUtil.isClassifier(modelEntity)) {
					myFilesTotalCount += 2;
					myModelTreeNodesCount += 2;
				} else if (!ModelUtil.isLink(modelEntity)) {
					myModelTreeNodesCount++;
				}
			}
			// Six files are counted on top of the per-element totals, even for an empty scope.
			myFilesTotalCount += 6;
		}


		public virtual IEnumerable getExportedElements() {
			return myModelExportOptions.getInScopeElements();
		}
	}
}
