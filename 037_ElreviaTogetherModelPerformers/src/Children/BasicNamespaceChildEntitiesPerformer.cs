/*
 * Lists the child nodes of a namespace-like model entity: nested namespaces, folders on disk that
 * should become namespaces, and classifier types. Subclasses supply the SCI namespace through
 * GetSciNamespace. GetChildNodes then runs three scans that add unique-name descriptors to one
 * shared set. A second set of qualified namespace names lets the folder scan avoid creating a
 * namespace that already exists. The folder scan may create and paste new SCI namespaces as a side
 * effect. Entities whose $isSourceCode property is Boolean.TrueString bind through the SCI helper;
 * all others bind through the design-model helper.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelPerformers.Children
{
	public abstract class BasicNamespaceChildEntitiesPerformer : SciChildEntitiesPerformer
	{
		/// <summary>
		/// Returning null here means the parent has no backing namespace, and GetChildNodes then
		/// returns null rather than an empty set.
		/// </summary>
		protected abstract SciNamespace GetSciNamespace(Entity parent);
        //**************************************************************
        protected override ICollection GetChildNodes(Entity parent, bool onlyNew)
        {
            SciNamespace sciNamespace = this.GetSciNamespace(parent);
            if (sciNamespace == null)
            {
				return null;
            }
			Hashset undSet = new Hashset();
			Hashset nsQNSet = new Hashset();
			// Must run before ScanForSubfolders because it fills nsQNSet with the qualified name
			// of every existing non-deleted nested namespace, including ones that onlyNew leaves
			// out of undSet, so folders for them are not turned into duplicate namespaces.
			ScanForNamespaces(sciNamespace, undSet, nsQNSet, onlyNew);
			// Parents carrying a $libraryImport property get no folder scan, so no namespaces are
			// ever created for them.
			if (parent.getPropertyValue("$libraryImport") == null)
			{
				ScanForSubfolders(sciNamespace, undSet, nsQNSet);
			}
			ScanForClassifiers(sciNamespace, undSet, onlyNew);
            return undSet;
        }


		protected virtual void ScanForNamespaces(
                    SciNamespace ns, 
                    InternalAPI.Util.Hashset undSet,
					InternalAPI.Util.Hashset nsQNSet,
                    bool onlyNew)
		{
			Entity mnNs = (Entity) SciHelperAccess.SciHelper.FindModelNode(ns);
			foreach (object item in ns.Namespaces)
			{
				SciNamespace sciNsElem = item as SciNamespace;
				if (sciNsElem != null && !sciNsElem.Deleted)
				{
					// The name is recorded before the skip test, so a namespace hidden by onlyNew
					// still blocks folder-based creation of the same name.
					nsQNSet.Add(sciNsElem.QualifiedName);
				}
				if (isSkipRequiredForNode(sciNsElem, onlyNew) || sciNsElem.Deleted)
				{
					continue;
				}
				UniqueNameDescriptor un = SciUtils.CreateUNDescriptor(sciNsElem);
				undSet.Add(un);
			}
		}

		protected virtual void ScanForClassifiers(
			SciNamespace ns, 
			InternalAPI.Util.Hashset undSet,
			bool onlyNew)
		{
			foreach (object item in ns.Objects)
			{
				SciElement sciElem = item as SciElement;
				// Only the six kinds accepted by IsValidSciKind become children; any other object
				// in the namespace is ignored here.
				if (sciElem == null || !IsValidSciKind(sciElem.Kind) || isSkipRequiredForNode(sciElem, onlyNew))
				{
					continue;
				}
				UniqueNameDescriptor un = SciUtils.CreateUNDescriptor(sciElem);
				undSet.Add(un);
				// An association class yields two descriptors: the class node and its link aspect.
				if (SciUtils.IsAssociationClass(sciElem))
				{
					undSet.Add(SciUinDescriptorAdapter.CreateAssociationClassLinkAspectUNDescriptor(sciElem, null));
				}
			}
		}

		protected virtual void ScanForSubfolders(
                SciNamespace ns, 
                InternalAPI.Util.Hashset undSet,
				InternalAPI.Util.Hashset nsQNSet)
		{
			// project model folder
			String projectModelFolder 
				= SciUtils.GetProjectModelFolder(ns);
			// namespace folder
			String modelFolder
				= SciUtils.GetNamespaceModelFolder(ns, projectModelFolder);
			// directory of the model folder
			System.IO.DirectoryInfo modelFolderDir
				= new System.IO.DirectoryInfo(modelFolder);
			// A namespace without a folder on disk has no subfolders to turn into namespaces.
			if (!modelFolderDir.Exists)
			{
				return;
			}
			// subdirectories of the model folder
			System.IO.DirectoryInfo[] modelFolderSubdirs = null;
			try
			{
				modelFolderSubdirs = modelFolderDir.GetDirectories();
			}
			catch (Exception ex)
			{
				// An unreadable directory is logged and treated as having no subdirectories, so
				// the results of the other scans are still returned.
				GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
				modelFolderSubdirs = new System.IO.DirectoryInfo[]{};
			}
			// check derectories on first level
			IIdeProject ideProject = ProjectManagerAccess.Instance.SupportedGroup.GetProject(ns.Project.Name);
			for (int j = 0; j < modelFolderSubdirs.Length; ++j)
			{
				// Only folders that the IDE project lists in its files-and-diagrams set are
				// considered; all other folders are skipped.
				System.IO.DirectoryInfo folderInfo = modelFolderSubdirs[j];
				// get folder name for namespace name
				String nsName = folderInfo.Name;
				// skip any sources
				if (!(DSUtils.FilesAndDiagrams.ContainsFolder(ideProject, folderInfo.FullName)))
				{
					continue;
				}
				// check if such namespace exists in SCI already
				String nsQName = ns.QualifiedName;
				{
					// Builds the child's qualified name. For ns "A.B" and folder "C" it is
					// "A.B.C"; under a namespace whose qualified name is empty it is just "C".
					if (nsQName.Length > 0)
					{
						nsQName = nsQName + "." + nsName;
					}
					else
					{
						nsQName = nsName;
					}
				}
				if (nsQNSet.Contains(nsQName))
				{
					continue;
				}
				// create and add new namespace
				SciNamespace newNs 
					= ns.Project.GetFactory().NewNamesapce();
				if (newNs == null)
				{
					continue;
				}
				// A namespace the parent refuses is dropped silently. If the name cannot be set,
				// the namespace is dropped as well.
				if (!ns.CanPaste(newNs, null, false))
				{
					continue;
				}
				if (!newNs.CanSetName(nsName))
				{
					continue;
				}
				newNs.Name = nsName;
				// Paste returns the namespace actually placed in the tree, and that object is the
				// one described and recorded.
				newNs = (SciNamespace)ns.Paste(newNs, null, false);
				UniqueNameDescriptor un = SciUtils.CreateUNDescriptor(newNs);
				undSet.Add(un);
				// Keeps nsQNSet current with the namespace just created, so the same qualified
				// name is not created again later in this loop.
				nsQNSet.Add(newNs.QualifiedName);
			}
		}

		protected virtual bool IsValidSciKind(SciElementKind kind) 
		{
			switch (kind) 
			{
				case SciElementKind.CLASS:
				case SciElementKind.INTERFACE:
				case SciElementKind.DELEGATE:
				case SciElementKind.ENUM:
				case SciElementKind.STRUCT:
				case SciElementKind.DATA_TYPE:
					return true;
			}
			return false;
		}
        //**************************************************************

        //**************************************************************
        protected override void bindModelElement(Entity entity)
        {
			// Only the source-code value takes the SCI binding; any other value, including a
			// missing property, takes the design-model path.
			if (entity.getPropertyValue("$isSourceCode") == Boolean.TrueString)
			{
				SciUtils.BindNodeWithModel(entity);
			}
			else
			{
				DMPerformerUtil.BindWithModel(entity);
			}
        }
        //**************************************************************
	}
}
