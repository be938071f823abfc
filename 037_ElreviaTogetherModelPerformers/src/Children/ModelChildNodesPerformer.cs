/*
 * Builds the top-level child list of the model from the SCI model's projects. Each supported
 * project with a live root namespace becomes a project node. Its SCI-kind dependencies are added
 * as well when the model holds no project for them or marks that project as a library import. For
 * each such dependency, a design-model package is created under its unique id if none exists.
 * Errors are caught and logged per project.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Children
{
	/// <summary>
	/// Summary description for ModelChildNodesPerformer.
	/// </summary>
    public class ModelChildNodesPerformer : SciChildEntitiesPerformer
    {
		//**************************************************************
        protected override ICollection GetChildNodes(Entity parent, bool onlyNew)
        {
            SciModel superModel = SciModelAccess.Model;
            if (superModel == null)
            {
                // With no SCI model the method returns null rather than an empty list.
                return null;
            }
            ArrayList undSet = new ArrayList();
            foreach (object item in superModel.Projects())
            {
				// Catching inside the loop lets one failing project be logged while the rest are
				// still listed; descriptors already added for the failing project stay in the
				// list.
				try
				{
					SciProject project = (SciProject) item;
					if (isProjectIgnored(project))
					{
						continue;
					}
					// add project itself to model
					UniqueNameDescriptor curUn =
						 SciUinDescriptorAdapter.CreateProjectUNDescriptor(project);
					undSet.Add(curUn);
					// add dependent projects, if namespaces are not deleted
					foreach (SciProject dependency
                        in superModel.GetDependencies(project))
					{
					    // Only SCI-kind projects count as dependencies; null entries and all other
					    // kinds are skipped.
					    if (dependency == null ||
					        dependency.Kind != SciProjectKind.SCI_PROJECT)
					    {
					        continue;
					    }
						Entity modelProject = findModelProject(dependency);
						// A dependency that is itself a full model project is left to its own
						// entry; only missing or library-import projects are listed here.
						if (modelProject == null ||
							modelProject.getPropertyValue("$libraryImport") != null)
						{
							if (dependency.RootNamespace == null ||
								dependency.RootNamespace.Deleted)
							{
								continue;
							}
							UniqueNameDescriptor reUn =
								 SciUinDescriptorAdapter.CreateProjectUNDescriptor(dependency);
							// Makes sure a design-model package with the dependency's uin exists
							// before its descriptor is returned, creating one named after the
							// project.
							if (DesignModel.DSModel.DesignModelAccess.Model.FindByUid(reUn.getUin()) == null)
							{
								DesignModel.DSModel.DesignModelAccess.Model.CreatePackage(null, dependency.Name, reUn.getUin(), dependency.Name, true);
							}
							// undSet is a list, so a dependency shared by two projects is added
							// once for each project that depends on it.
							undSet.Add(reUn);
						}
					}
                }
				catch (Exception ex)
				{
					GlobalLog.Instance.TraceException(
						"ModelPerformers", this, ex);
				}
            }
            return undSet;
        }
        //**************************************************************

        //**************************************************************
        protected override void bindModelElement(Entity entity)
        {
			SciUtils.BindNodeWithModel(entity);
        }
        //**************************************************************

        //**************************************************************
		private Entity findModelProject(SciProject project)
		{
			Entity entity = ModelAccess.getInstance().findElement(
                SciHelperAccess.SciHelper.getUin(project)) as Entity;
			return entity;
		}

		private bool isProjectIgnored(SciProject sciProject)
		{
			// A project is skipped when it is null, has a null or deleted root namespace, has no
			// name, or is not supported by the project manager.
			return (
				sciProject == null ||
				sciProject.RootNamespace == null ||
				sciProject.RootNamespace.Deleted ||
				sciProject.Name == null ||
				!ProjectManagerAccess.Instance.IsSupported(sciProject.Name));
		}
		//**************************************************************
    }
}
