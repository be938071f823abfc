using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    /// <summary>
    /// Performs creation of unbound child reference collections.
    /// Used to provide all diagrams in the package to the BrowserModel
    /// The diagrams are represented as unbound ReferenceCollections.
    /// The class preloads all not opened diagrams in a package storage
    /// </summary>
    public class ChildRefCollectionsPerformer: IPerformer
    {

        /// <summary>
        /// Core method of each performer
        /// </summary>
        /// <param name="nAction">The PerformerAction to be performed. This enummerator value is used to decide which method of the class should be invoked.</param>
        /// <param name="data">Depending on the action, this array can contain different values. In most cases a reference on the concerned/target element</param>
        /// <returns>Returns an objects which result depends on the invoked action.</returns>
        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            ICollection retCollection = null;
            switch(nAction)
            {
                case PerformerAction.GET_CHILD_REFERENCE_COLLECTIONS:
                    retCollection = GetChildReferenceCollections(data[0] as Entity, (bool)data[1]);
                    break;
                case PerformerAction.ABOUT_TO_COMMIT:
                    BeforeCommit(data[0] as Entity);
                    break;
            }
            // Any action other than the two handled yields null, and so does a null collection
            // from the handler; ABOUT_TO_COMMIT always returns null.
            return retCollection != null ? new UniqueNameDescriptorEnumerator(retCollection) : null;
        }

        /// <summary>
        /// The method evaluates all diagrams in the package with path <code>parent</code> based
        /// on the design storage
        /// </summary>
        protected virtual ICollection GetChildReferenceCollections(Entity parent, bool onlyNew)
        {
            Hashset result = new Hashset();
            bool hasDiagram = false;

            // The returned path is discarded, so only side effects of this call matter here.
            DMPerformerUtil.GetProjectPackagePath(parent);

            IDSPackage dsPackage = DesignModelAccess.Model.FindByUid(parent.getUniqueName().getUin()) as IDSPackage;
            // A package with no design storage entry is treated as a library diagram package and
            // its namespace chain is created first, so dsPackage is expected to be non-null below.
            if (dsPackage == null)
            {
                //Library diagram package
                dsPackage = cloneNamespaceStructure(parent);
            }

            // Creates the unique name descriptors for opened diagrams
            foreach (IDSElement dsElement in dsPackage.GetChildElements())
            {
                IDSDiagram dsDiagram = dsElement as IDSDiagram;
                if (dsDiagram != null)
                {
                    // Id -1 marks a diagram that is not opened; opened diagrams only count toward
                    // the default check and are skipped when onlyNew is set.
                    if (dsDiagram.Id != -1)
                    {
                        // Here the marker must equal "True", while below any non-null value
                        // counts, so an opened diagram with a non-"True" marker is still found
                        // when onlyNew is false.
                        if (dsDiagram.getProperty("$defaultDiagram") == bool.TrueString)
                        {
                            hasDiagram = true;
                        }

                        // Skip opened diagrams.
                        if (onlyNew)
                        {
                            continue;
                        }
                    }

                    // Always true at this point, because the enclosing block already checked
                    // dsDiagram for null.
                    if (dsDiagram != null)
                    {
                        DesignUniqueNameDescriptorAdapter descriptor = new DesignUniqueNameDescriptorAdapter(dsDiagram);
                        // A default diagram takes the package's ID as its auto source, tying the
                        // browser entry to the package.
                        if (dsDiagram.getProperty("$defaultDiagram") != null)
                        {
                            descriptor.setAutoSourceId(parent.getUniqueName().getID());
                            hasDiagram = true;
                        }
                        result.Add(descriptor);
                    }
                }
            }

            // Runs only when no default diagram was seen, so a package gets at most one
            // auto-created default diagram per call.
            if (!hasDiagram)
            {
                // If there's no class diagram create one.
                string file = DiagramName.DEFAULT_FILE;

                if (file != null)
                {
                    // The project lookup result is dereferenced without a check, so the parent is
                    // expected to sit below a Project.
                    Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
                    string projectProfile = project.getPropertyValue("$profile");
                    string diagramMetaclass;
                    if (ProjectUtils.IsDesignProject(parent))
                    {
                        // With the "uml20" profile both project kinds get "ClassDiagram20";
                        // otherwise design projects get a class diagram and other projects a
                        // package diagram.
                        diagramMetaclass = projectProfile == "uml20" ? "ClassDiagram20" : "Class Diagram";
                    }
                    else
                    {
                        diagramMetaclass = projectProfile == "uml20" ? "ClassDiagram20" : "Package Diagram";
                    }
                    IDSDiagram newDiagram = DesignModelAccess.Model.CreateDiagram(dsPackage, null, file, diagramMetaclass);
                    if (newDiagram != null)
                    {
                        // Setting this marker makes later calls count this diagram as the default,
                        // so it is not created again.
                        newDiagram.setProperty("$defaultDiagram", bool.TrueString);  // mark it as a default diagram.
                        DesignUniqueNameDescriptorAdapter dscr = new DesignUniqueNameDescriptorAdapter(newDiagram, diagramMetaclass);
                        dscr.setAutoSourceId(parent.getUniqueName().getID());
                        result.Add(dscr);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The method notifies that a new model element is about to be committed.
        /// </summary>
        /// <param name="newEntity">The newly created model element.</param>
        protected virtual void BeforeCommit(Entity newEntity)
        {
            DMPerformerUtil.BindWithModel(newEntity);

            // The cast throws if the uid resolves to something other than a diagram.
            IDSDiagram modelDiagram = (IDSDiagram)DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(newEntity.getUniqueName().getUin()));

            if (modelDiagram != null)
            {
                try
                {
                    DesignModelAccess.Model.SaveStorageFile(modelDiagram);
                    DSUtils.FilesAndDiagrams.IncludeDiagramFileInProject(modelDiagram, true);
                }
                catch (Exception)
                {
                    // If saving or adding the file to the project fails, the diagram is removed so
                    // no half-created diagram stays in the model, and the exception is still
                    // rethrown.
                    modelDiagram.Delete();
                    throw;
                }
            }
        }

        /// <summary>
        /// Walks up from parent until an ancestor with a design package, a "Model" element or the
        /// root is reached, then creates the missing packages top-down and returns the innermost
        /// one.
        /// </summary>
        private IDSPackage cloneNamespaceStructure(Entity parent)
        {
            ArrayList libStack = new ArrayList();
            libStack.Add(parent);           // DiagramPackage
            Entity libPackage = parent.getParent();
            IDSPackage libDsPackage = null;
            // The "Model" element is never pushed, so the outermost created package's parent must
            // already resolve in the design model.
            while (libPackage != null && libPackage.getUniqueName().getMetaclass() != "Model" && libDsPackage == null)
            {
                libDsPackage = (IDSPackage)DesignModelAccess.Model.FindByUid(libPackage.getUniqueName().getUin());
                if (libDsPackage == null)
                {
                    libStack.Add(libPackage);
                    libPackage = libPackage.getParent();
                }
            }

            IDSPackage newDsPackage = null;
            // Reversal puts the outermost missing package first, so each parent exists before its
            // child is created.
            libStack.Reverse();

            System.Collections.IEnumerator enumerator = libStack.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Entity e = (Entity)enumerator.Current;
                string domain = e.getUniqueName().getDomain();
                IDSPackage parentDs = (IDSPackage)DesignModelAccess.Model.FindByUid(e.getParent().getUniqueName().getUin());
                newDsPackage = DesignModelAccess.Model.CreatePackage(parentDs, e.getUniqueName().getName(), e.getUniqueName().getUin(), domain, e.hasProperty("$libraryImport"));
            }

            // Null only when libStack is empty, which cannot happen because parent is always
            // pushed.
            return newDsPackage;
        }
    }
}
