namespace Elrevia.Together.InternalAPI.Util.Persistence
{
	using System.Collections;
	using System.Collections.Specialized;
	using System.IO;

	/// <summary>
	/// Known model support files. That is files migh be model diagrams, format configuration files, etc.
	/// </summary>
	public class ModelSupportFiles
	{
		/// <summary>
		/// Built lazily by DiagramFileExtensions; it holds the extensions without the leading dot.
		/// </summary>
		private StringCollection myDiagramFileExtensions;

		private static ModelSupportFiles ourInstance;

		// linings between diagram file extensions and metaclasses
		private Hashtable myExt2metaclass = new Hashtable();
		private Hashtable myMetaclass2ext = new Hashtable();
		private Hashset myOtherExtensions = new Hashset();

		/// <summary>
		/// ALL_EXTENSIONS and ALL_DIAGRAM_METACLASSES are paired by index, so both arrays must keep
		/// the same length and order. Hashtable.Add throws on duplicates, so each extension and
		/// each metaclass must appear only once.
		/// </summary>
		private ModelSupportFiles()
		{
			for (int i=0; i<DiagramFileExtension.ALL_EXTENSIONS.Length; i++)
			{
				// FileInfo.Extension includes the dot, so keys are stored as ".txvcls" and not
				// "txvcls".
				myExt2metaclass.Add("." + DiagramFileExtension.ALL_EXTENSIONS[i], DiagramFileExtension.ALL_DIAGRAM_METACLASSES[i]);
				myMetaclass2ext.Add(DiagramFileExtension.ALL_DIAGRAM_METACLASSES[i], "." + DiagramFileExtension.ALL_EXTENSIONS[i]);
			}

			// Format managament				
			myOtherExtensions.Add(".config");
		}

		public static ModelSupportFiles Instance
		{
			get
			{
				// This lazy creation has no lock, so two threads arriving at once could each build
				// an instance.
				if (ourInstance == null)
				{
					ourInstance = new ModelSupportFiles();
				}
				return ourInstance;
			}
		}

		/// <summary>
		/// Determines if the given file is a model diagram file.
		/// IMPORTANT: this methods says if this is includded in model, not its validity.
		/// </summary>
		/// <param name="filePath">the complete file path</param>
		/// <returns>is model diagram file</returns>
		public bool isModelDiagramFile (string filePath)
		{
			bool ok = false;
			try
			{
				// Any path FileInfo rejects is caught, so such a file counts as not a diagram
				// file. Extension matching is case-sensitive, so ".TXVCLS" is not found.
				FileInfo theFileInfo = new FileInfo (filePath);
				string theFileExtension = theFileInfo.Extension;
				if (myExt2metaclass.Contains(theFileExtension))
					ok = true;
			}
			catch {}					
			
			return ok;
		}
		
		/// <summary>
		/// Determines if the given file is a model associate support file (for instance
		/// a model diagram or a model format file).
		/// </summary>
		/// <param name="filePath">the file</param>
		/// <returns>true, if it's a known file, false otherwise</returns>
		public bool isModelSupportFile(string filePath)
		{
			bool ok = isModelDiagramFile(filePath);
			if(!ok)
			{
				// Unlike isModelDiagramFile, this FileInfo call has no try/catch, so an invalid
				// path throws here.
				FileInfo theFileInfo = new FileInfo (filePath);
				string theFileExtension = theFileInfo.Extension;
				if (myOtherExtensions.Contains(theFileExtension))
					ok = true;					
			}
			return ok;
		}

		/// <summary>
		/// Tries to guess diagram's metaclass based on its file extension
		/// </summary>
		/// <param name="filePath">diagram file</param>
		/// <returns>diagram's metaclass</returns>
		public string guessDiagramMetaclass(string filePath)
		{
			FileInfo theFileInfo = new FileInfo(filePath);
			// Returns null for an unknown extension. For "a.txvcls" it returns "Class Diagram".
			return myExt2metaclass[theFileInfo.Extension] as string;
		}

		/// <summary>
		/// Gets the file extension for the specified metaclass diagram.
		/// </summary>
		/// <param name="metaclass">the metaclass of the searched diagram</param>
		/// <returns>the extension for the specified metaclass diagram</returns>
		public string getDiagramFileExtension(string metaclass)
		{
			// The returned extension includes the dot, for example ".txvcls" for "Class Diagram";
			// it is null for an unknown metaclass.
			return myMetaclass2ext[metaclass] as string;
		}

		/// <summary>
		/// Gets the supported diagram file extensions.
		/// Caller should _NOT_ modify the list.
		/// </summary>
		public StringCollection DiagramFileExtensions
		{
			get
			{
				if (myDiagramFileExtensions == null)
				{
					myDiagramFileExtensions = new StringCollection();
					myDiagramFileExtensions.AddRange(DiagramFileExtension.ALL_EXTENSIONS);
				}
				return myDiagramFileExtensions;
			}
		}
	}

	/// <summary>
	/// Extension and metaclass tables shared by ModelSupportFiles; positions in the two arrays must
	/// line up.
	/// </summary>
	public struct DiagramFileExtension
	{
		public const string PACKAGE_DIAGRAM = "txvpck";
		public const string CLASS_DIAGRAM = "txvcls";
		public const string ACTIVITY_DIAGRAM = "txvact";
		public const string INTERACTION_DIAGRAM = "txvint";
		public const string COMPONENT_DIAGRAM = "txvcmp";
		public const string DEPLOYMENT_DIAGRAM = "txvdpl";
		public const string STATE_DIAGRAM = "txvstc";
		public const string USE_CASE_DIAGRAM = "txvuse";

		// Diagram extensions for the UML2.0 diagram types
		public const string STATE_DIAGRAM_20 = "txvStateDiagram20";
		public const string ACTIVITY_DIAGRAM_20 = "txvActivityDiagram20";
		public const string COMPONENT_DIAGRAM_20 = "txvComponentDiagram20";
		public const string DEPLOYMENT_DIAGRAM_20 = "txvDeploymentDiagram20";
		public const string COMPOSITE_STRUCTURE_DIAGRAM_20 = "txvCompositeStructureDiagram20";
		public const string USECASE_DIAGRAM_20 = "txvUseCaseDiagram20";
		public const string CLASS_DIAGRAM_20 = "txvClassDiagram20";
		public const string SEQUENCE_DIAGRAM_20 = "txvSequenceDiagram20";
		public const string COMMUNICATION_DIAGRAM_20 = "txvCommunicationDiagram20";

		/// <summary>
		/// Package files are listed together with the diagram kinds, so a package file also counts
		/// as a model diagram file.
		/// </summary>
		public const string PACKAGE = "txaPackage";

		// package should also be included so the setup also handles removal to old packages
		public static string[] ALL_EXTENSIONS = new string[] 
		{
			PACKAGE, PACKAGE_DIAGRAM, CLASS_DIAGRAM, ACTIVITY_DIAGRAM, INTERACTION_DIAGRAM, COMPONENT_DIAGRAM, 
			DEPLOYMENT_DIAGRAM, STATE_DIAGRAM, USE_CASE_DIAGRAM, STATE_DIAGRAM_20, ACTIVITY_DIAGRAM_20, 
			COMPONENT_DIAGRAM_20, DEPLOYMENT_DIAGRAM_20, USECASE_DIAGRAM_20, COMPOSITE_STRUCTURE_DIAGRAM_20, 
			CLASS_DIAGRAM_20, SEQUENCE_DIAGRAM_20, COMMUNICATION_DIAGRAM_20
		};

		// package should also be included so the setup also handles removal to old packages
		public static string[] ALL_DIAGRAM_METACLASSES = new string[] 
		{
			"Package",
			"Package Diagram",
			"Class Diagram",
			"Activity Diagram",
			"Interaction Diagram",
			"Component Diagram",
			"Deployment Diagram",
			"State Diagram",
			"Use Case Diagram",
			"StateDiagram20",
			"ActivityDiagram20",
			"ComponentDiagram20",
			"DeploymentDiagram20",
			"UseCaseDiagram20",
			"CompositeStructureDiagram20",
			"ClassDiagram20",
			"SequenceDiagram20",
			"CommunicationDiagram20"
		};
	}
}
