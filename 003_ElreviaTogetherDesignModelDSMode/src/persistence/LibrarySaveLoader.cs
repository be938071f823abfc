using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DesignModel.DSModel.Impl.persistence
{
	/// <summary>
	/// LibrarySaveLoader is implemented as a workdround of a 
	/// mismatch between old and new model for libarary diagrams.
	/// Because the first one doesn't care of characters case for diagrams
	/// we need to perform an additional search.. 
	/// </summary>
	internal class LibrarySaveLoader : Loader
	{
		/// <summary>
		/// Glue class, which allows to avoid additional
		/// model search.
		/// </summary>		
		private class DiagramInfo
		{
			public string myDiagramPath;
			public string myDiagramName;
			public LibraryDiagramDataLoader myDiagramPersistence;

			public DiagramInfo(string path, string name, LibraryDiagramDataLoader persistence){
				myDiagramPath = path;
				myDiagramName = name;
				myDiagramPersistence = persistence; // Save the extra lookup in ctor
			}
		}

		public LibrarySaveLoader() : base (new LibraryDiagramDataLoader())
		{
		}

		/// <summary>
		/// The resolved DiagramInfo is cached on the storage at the first save, so later saves skip
		/// the path resolution.
		/// </summary>
		public void save(IDSStorage storage){						
			DiagramInfo diag = (DiagramInfo) storage.getData(this);
			if (diag == null){
				diag = resolveDiagram(storage);
				if (diag == null){
					return;
				}
				storage.registerData(this, diag);
			}				
			// If resolveDiagram returned null (a loose package with no default diagram), the save
			// is skipped after the error is logged.
			diag.myDiagramPersistence.save();			
		}

		/// <summary>
		/// Unlike save, a freshly resolved DiagramInfo is not registered here, so the storage keeps
		/// no cache after a delete.
		/// </summary>
		public void delete(IDSStorage storage){
			DiagramInfo diag = (DiagramInfo) storage.getData(this);
			if (diag == null){
				diag = resolveDiagram(storage);
				if (diag == null){
					return;
				}
			}							
			diag.myDiagramPersistence.delete();											
		}

		/// <summary>
		/// Calculate the path of a storage corresponding
		/// library diagram. Also cache a persistence object which is
		/// used for the actual save/load.
		/// </summary>
		/// <param name="storage">Diagram storage, in our case - the model package for a library diagram.</param>
		private DiagramInfo resolveDiagram(IDSStorage storage){		
			// The cast assumes every storage handed in is also a model Element; any other storage
			// throws InvalidCastException.
			Element modelElement = (Element) storage;			
			IDSElement parentElement = storage.Parent;			
			if (parentElement == null){			
				return resolveLooseDiagram(storage);
			}
			IDSStorage parentStorage = (IDSStorage) parentElement;
			DiagramInfo parentDiag = (DiagramInfo) parentStorage.getData(this);
			// Resolution recurses up the parent chain and caches each level on the way, so sibling
			// packages reuse the parent's result.
			if (parentDiag == null){
				// Possible virtual package of a virtual package
				parentDiag = resolveDiagram(parentStorage);
				if (parentDiag == null){
					return null;
				}
				parentStorage.registerData(this, parentDiag);
			}
			// The path nests under the parent, e.g. parent "lib/A" and name "B" give "lib/A/B".
			return new DiagramInfo(parentDiag.myDiagramPath + "/" + modelElement.getName(), modelElement.getName(), createLibraryDataLoader(modelElement.getName(), parentDiag.myDiagramPath));
		}

		/// <summary>
		/// Used for a top-level storage; it returns null when there is no default diagram, after
		/// logging an error.
		/// </summary>
		private DiagramInfo resolveLooseDiagram(IDSStorage storage){
			IDSDiagram defaultDiagram = storage.DefaultDiagram;
			
			if (defaultDiagram == null){
				GlobalLog.Instance.Trace(GlobalLogTraceLevel.Error, TraceResult.Error,
										 "model", this,
										 "LibrarySaveLoader.resolveLooseDiagram",
										 "Attempt to save a loose package without a default diagram at \"{0}\"",
										 storage.GetContainingFile());
				return null;					
			}

			LibraryDiagramDataLoader persistence = (LibraryDiagramDataLoader) PersistenceFactory.createDiagramLoader(storage.GetDiagramFile(defaultDiagram), false);

			return new DiagramInfo(persistence.getFileName(), 
								   defaultDiagram.Name, 
								   persistence);
		}

		private LibraryDiagramDataLoader createLibraryDataLoader(string diagramName, string parentDiagID) {

			ModelSupportFiles modelSupportFiles = 
				ModelSupportFiles.Instance;

			string diagramId = modelSupportFiles.convertToLibDiagramID(diagramName, parentDiagID);

			// The cache lookup is keyed by the child's own diagram ID, so a cached
			// loader for the child is returned as is.
			LibraryDiagramDataLoader pers = (LibraryDiagramDataLoader) PersistenceFactory.getLoaderFromCache(diagramId);
			if (pers != null) {
				return pers;
			}

			LibraryDiagramDataLoader loader = (LibraryDiagramDataLoader) PersistenceFactory.createDiagramLoader(diagramId);
			// Marks the new loader as a library file; a loader taken from the cache above skips
			// this call.
			loader.setLibraryFile(true);
			return loader;
		}		
	}
}
