/*
 * Supplies the child packages of a package node by merging two sources: packages the design model
 * already holds under the parent, and namespaces the source code model reports under the same
 * element. Perform dispatches on the action. Child detection returns the merged list wrapped in a
 * UniqueNameDescriptorEnumerator. The commit action binds the new entity, registers its folder
 * with FolderWatcher and returns null. Entries from both sources meet in one list of Result
 * records, and their pass flag decides whether library packages survive the final filter.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using System.Collections;

    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
    using Elrevia.Together.OpenAPI3.SCI;
    using Elrevia.SCI;

    /// <summary>
    /// Find child packages for the specified parent package.
    /// </summary>
    public class ChildPackagesPerformer : IPerformer
    {
        #region IPerformer Members

        /// <see cref="Elrevia.Together.OpenAPI3.Model.Extension.Performers.IPerformer.Perform"/>
        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            ICollection nChildPackages = null;
            switch (nAction)
            {
                case PerformerAction.DETECT_CHILD_NODES:
                    {
                        // The data array is read by position: the first item as the parent entity
                        // and the second as a boxed bool, so any other type there throws when
                        // unboxed.
                        nChildPackages = this.GetChildPackages(data[0] as Entity, (bool) data[1]);
                    }
                    break;
                case PerformerAction.BEFORE_COMMIT:
                    {
                        this.BeforeCommit(data[0] as Entity);
                    }
                    break;
            }

            if (nChildPackages != null)
            {
                return new UniqueNameDescriptorEnumerator(nChildPackages);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Builds the result in three passes. Design model children go in first as unconfirmed.
        /// Source namespaces then confirm or add entries. A final filter keeps every non-library
        /// entry but only the library entries marked as passed. Example: a design library package
        /// Ext with no namespace named Ext is dropped, while a non-library Docs package stays even
        /// without a namespace.
        /// </summary>
        protected virtual ICollection GetChildPackages(Entity parent, bool onlyNew)
        {
            System.Collections.Generic.List<Result> nExceptedList = new System.Collections.Generic.List<Result>();

            IDSPackage nPack = DesignModelAccess.Model.FindByUid(parent.getUniqueName().getUin()) as IDSPackage;
            if (nPack != null)
            {
                foreach (IDSElement eDSElement in nPack.GetChildElements())
                {
                    IDSPackage nSubPack = eDSElement as IDSPackage;
                    if (nSubPack != null)
                    {
                        if (DesignModelAccess.Model.FindByUid(nSubPack.Uid) != null)
                        {
                            UniqueNameDescriptor nDescriptor = new DesignUniqueNameDescriptorAdapter(nSubPack, "Package");
                            // Entries from this pass start with pass false, so a library package
                            // found here survives only if a namespace with the same name confirms
                            // it below.
                            nExceptedList.Add(new Result(nDescriptor.getName(), nSubPack.IsLibrary, nDescriptor, false));
                        }
                    }
                }
            }

            SciElement nSCIPackage = SciHelperAccess.SciHelper.FindSciElement(parent);
            if (nSCIPackage != null)
            {
                foreach (SciNamespace eNamespace in ((SciNamespace) nSCIPackage).Namespaces)
                {
                    bool nIsLibrary = eNamespace.Project.Kind == SciProjectKind.INetLibrary;
                    // Library projects map to the lib root and others to src, so the same
                    // namespace yields different uins in the two kinds of project.
                    string nQualifiedTypeRoot = nIsLibrary ? "lib" : "src";
                    string nUin = UniqueNameUtil.buildPackagePUIN(eNamespace.Project.Name, eNamespace.QualifiedName, nQualifiedTypeRoot);
                    string nSimpleNName = eNamespace.Name;
                    //check that element has been created
                    IDSPackage nSubPack = DesignModelAccess.Model.FindByUid(nUin) as IDSPackage;
                    if (nSubPack == null)
                    {
                        //create new Package with proper root and add it to map
                        nSubPack = DesignModelAccess.Model.CreatePackage(nPack, nSimpleNName, nUin,
                            eNamespace.Project.Name, nIsLibrary);
                    }
                    else
                    {
                        // Matching is by simple name against the first entry with that name, not
                        // by uin; a hit marks the entry passed and skips adding a second entry.
                        Result nResult =
                            nExceptedList.Find(delegate(Result r) { return r.name == nSimpleNName; });

                        if (nResult != null)
                        {
                            nResult.pass = true;
                            continue;
                        }
                    }

                    if (nSubPack != null)
                    {
                        UniqueNameDescriptor nDescriptor =
                            new DesignUniqueNameDescriptorAdapter(nSubPack, "Package");

                        nExceptedList.Add(new Result(nDescriptor.getName(), nIsLibrary, nDescriptor, true));
                    }
                }
            }
System.Collections.Generic.List<Result> nPackages = nExceptedList.FindAll(delegate(Result r) { return r.isLibrary ? r.pass : true; });
System.Collections.Generic.List<UniqueNameDescriptor> nResultList = nPackages.ConvertAll<UniqueNameDescriptor>(delegate(Result r) { return r.descriptor; });
return new ArrayList(nResultList.ToArray());
}

/// <summary>
/// Binds the new entity, then registers its design package folder with FolderWatcher so a later
/// deletion of that folder can find the entity. FolderWatcher.registerSelf must have run first,
/// since Instance is null until then.
/// </summary>
protected virtual void BeforeCommit(Entity newEntity)
{
DMPerformerUtil.BindWithModel(newEntity);

IDSPackage nPack = (IDSPackage) DMPerformerUtil.FindDSElement(newEntity);

FolderWatcher.Instance.addFolder(nPack.Path, newEntity);
}

#region Nested Types

/// <summary>
/// Working record for one candidate child; pass is true once a source namespace confirms the entry
/// or the entry was created from a namespace.
/// </summary>
private class Result
{
public string name;

public bool isLibrary;

public UniqueNameDescriptor descriptor;

public bool pass;

public Result(string name, bool isLibrary, UniqueNameDescriptor descriptor, bool pass)
{
this.name = name;
this.isLibrary = isLibrary;
this.descriptor = descriptor;
this.pass = pass;
}
}

#endregion
}
}
