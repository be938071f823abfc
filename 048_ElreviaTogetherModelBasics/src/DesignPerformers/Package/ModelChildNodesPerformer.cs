/*
 * Supplies the top-level packages of the design model as child nodes, and on commit copies an
 * entity's numeric ID onto its design package. GetChildPackages first walks the projects of the
 * IDE's supported group, finding or creating a root package keyed by each project's unique name.
 * It then adds any other design-model roots that no project produced. A set of Uids shared by both
 * loops keeps any package from being listed twice.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using VFS;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
public class ModelChildNodesPerformer : ChildPackagesPerformer
{
    /// <summary>
    /// The parent and onlyNew arguments are not read, so every call builds the same list of
    /// descriptors labelled "Project".
    /// </summary>
    protected override ICollection GetChildPackages(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, bool onlyNew)
    {
        ArrayList result = new ArrayList();
        
        Elrevia.Together.InternalAPI.Util.Hashset projectPackages = new Elrevia.Together.InternalAPI.Util.Hashset();
        IIdeProjectEnumerator projectEnumerator = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.SupportedGroup.ProjectEnumerator;
        while (projectEnumerator.MoveNext())
        {
            IIdeProject project = projectEnumerator.CurrentProject;
            string projectPUIN = UniqueNameUtil.buildProjectPUIN(project.Name, false);
            
            Elrevia.Together.DesignModel.DSModel.IDSPackage ns = DesignModelAccess.Model.FindByUid(projectPUIN) as IDSPackage;
            if (ns == null)
            {
                // A project with no package yet gets a new root package (null parent) named after
                // the project, so each listed project has a backing package.
                ns = DesignModelAccess.Model.CreatePackage(null, project.Name, projectPUIN, project.Name, false);
            }
            
            result.Add(new DesignUniqueNameDescriptorAdapter(ns, "Project", project.Name, null));
            projectPackages.Add(ns.Uid);
        }
        
        foreach (Elrevia.Together.DesignModel.DSModel.IDSPackage package in DesignModelAccess.Model.GetRoots())
        {
            // Roots already added for a project are skipped. For example, with projects A and B
            // and roots A, B and C, only C is added here, labelled with its own Project value.
            if (!projectPackages.Contains(package.Uid))
            {
                result.Add(new DesignUniqueNameDescriptorAdapter(package, "Project", package.Project, null));
                projectPackages.Add(package.Uid);
            }
        }
        return result;   
    }
    
    protected override void BeforeCommit(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
    {
        // The direct cast throws if the element found is not an IDSPackage; a missing package is
        // simply ignored.
        Elrevia.Together.DesignModel.DSModel.IDSPackage compartment = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
        if (compartment != null)
        {
            compartment.Id = entity.getUniqueName().getID();
        }
    }
    
    
    private Elrevia.Together.OpenAPI3.Model.Elements.Entity findModelProject(Elrevia.SCI.SciProject project){
    	return Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.getUin(project)) as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
    }
}
}
