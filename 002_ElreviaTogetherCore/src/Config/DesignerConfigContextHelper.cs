using System.Windows.Forms;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.Core.Config.UI;

namespace Elrevia.Together.Core.Config {
    /// <summary>
    /// Only way the helper is created outside this class; each call builds a fresh helper with
    /// nothing cached.
    /// </summary>
    class DesignerConfigContextHelperFactory {
        static internal DesignerConfigContextHelper createHelper() {
            return new DesignerConfigContextHelper();
        }
    }

    /// <summary>
    /// Customize together preferences dialog.
    /// </summary>
    class DesignerConfigContextHelper {
        /// <summary>
        /// Both infos stay null until first asked for, and stay null if the model is empty or no
        /// project can be found.
        /// </summary>
        private DesignerConfigContextInfo myDiagramInfo;
        private DesignerConfigContextInfo myProjectInfo;

        //construct instance;
        internal DesignerConfigContextHelper() {
        }


        /// <summary>
        /// May return null when no model is loaded or no diagram could be resolved.
        /// </summary>
        internal DesignerConfigContextInfo GetDiagramInfo() {
            if (myDiagramInfo == null) {
                initializeInfo();
            }
            return myDiagramInfo;
        }

        /// <summary>
        /// May return null when no model is loaded or no non-library project exists.
        /// </summary>
        internal DesignerConfigContextInfo GetProjectInfo() {
            if (myProjectInfo == null) {
                initializeInfo();
            }
            return myProjectInfo;
        }

        /// <summary>
        /// Shows project chooser dialog to allow user to select another project for caching.
        /// </summary>
        internal bool ShowProjectChooser() {
            bool updated = false;
            ProjectChooser chooser = new ProjectChooser();
            if (DialogResult.OK == chooser.ShowDialog()) {
                // A selection that is not an Entity leaves both infos unchanged and reports false.
                if (chooser.SelectedElement is Entity) {
                    initializeProjectInfo((Entity)chooser.SelectedElement);
                    // Picking a project also replaces the diagram info with that project's default
                    // class diagram, so both stay paired; if it has none, the old diagram info is
                    // kept.
                    initializeDiagramInfo(ModelSearchHelper.FindDefaultClassDiagram((Entity)chooser.SelectedElement));
                    updated = true;
                }
            }
            return updated;
        }

        /// <summary>
        /// Shows diagram chooser dialog to allow user to select another diagram for caching.
        /// </summary>
        internal bool ShowDiagramChooser() {
            bool updated = false;
            // Requires a project info; the chooser lists diagrams under that project.
            DesignerConfigContextInfo projectInfo = GetProjectInfo();
            if (null == projectInfo) {
                return updated;
            }
            Entity parentProject = projectInfo.ContextElement;
            DiagramChooser chooser = new DiagramChooser(parentProject);
            if (DialogResult.OK == chooser.ShowDialog()) {
                if (chooser.SelectedElement is Entity) {
                    initializeDiagramInfo((Entity)chooser.SelectedElement);
                    updated = true;
                }
            }
            return updated;
        }

        /// <summary>
        /// Picks the context from the current selection first, then falls back to the first
        /// non-library project at the model root.
        /// </summary>
        private void initializeInfo() {
            if (ModelAccess.getInstance() == null) {
                return;//model is empty --> nothing to do
            }
            if (null == myProjectInfo) {
                ISelection sel = SelectionManagerAccess.Manager.Selection;
                if (null != sel)
                {
                    Entity projectEntity = null;
                    Entity diagramEntity = null;
                    // When several elements are selected, the last diagram and the last project
                    // seen win.
                    foreach (int id in sel.SelectedElementIds)
                    {
                        Element elem = ModelAccess.getInstance().findElement(id);
                        if (null != elem)
                        {
                            if (elem is ReferenceCollection) {
                                diagramEntity = (Entity)elem;
                            } else if (elem is Reference) {
                                diagramEntity = ((Reference)elem).getReferenceCollection();
                            } else if (elem is Entity) {
                                // Any other Entity has its enclosing Project looked up.
                                projectEntity = ModelSearchHelper.FindParentByMetaclass((Entity)elem, "Project", true);
                            }
                        }
                    }

                    // A diagram in the selection takes priority over a project, and its own parent
                    // project is used.
                    if (null != diagramEntity) {
                        initializeProjectInfo(ModelSearchHelper.FindParentByMetaclass(diagramEntity, "Project", true));
                        initializeDiagramInfo(diagramEntity);
                    } else if (null != projectEntity) {
                        initializeProjectInfo(projectEntity);
                        initializeDiagramInfo(ModelSearchHelper.FindDefaultClassDiagram(projectEntity));
                    }
                }
                if (myProjectInfo == null) {
                    for (EntityEnumeration projs = ModelAccess.getInstance().childEntities(); projs.hasMoreElements();) {
                        Entity project = projs.next();
                        // Metaclass is compared with == on string, which compares by value in C#.
                        if ("Project" == project.getUniqueName().getMetaclass() &&
                            !LibraryUtils.IsLibraryElement(project)) {
                            initializeProjectInfo(project);
                            initializeDiagramInfo(ModelSearchHelper.FindDefaultClassDiagram(project));
                            break;
                        }
                    }
                }
            } else if (myDiagramInfo == null) {
                // Project already known but diagram missing: the project element itself, looked up
                // again by its uin, is used as the diagram context.
                initializeDiagramInfo((Entity)ModelAccess.getInstance().findElement(myProjectInfo.ContextElement.getUniqueName().getUin()));
            }
        }

        /// <summary>
        /// Null entities are ignored so an existing info is never cleared.
        /// </summary>
        private void initializeProjectInfo(Entity entity) {
            if (entity == null) {
                return;
            }
            // The project config is keyed by the project's name.
            string name = entity.getPropertyValue("$name");
            IDesignerConfig conf = TogetherConfigManagerAccess.Instance.GetConfigForProject(name);
            myProjectInfo = new DesignerConfigContextInfo(entity, name, conf);
        }

        private void initializeDiagramInfo(Entity entity) {
            if (entity == null) {
                return;
            }
            // The display name is the diagram's file, while the config is keyed by the diagram's
            // uin.
            string name = entity.getPropertyValue("$file");
            IDesignerConfig conf = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(entity.getUniqueName().getUin());
            myDiagramInfo = new DesignerConfigContextInfo(entity, name, conf);
        }
    }

    /// <summary>
    /// Immutable pairing of a model element, its display name and its config.
    /// </summary>
    class DesignerConfigContextInfo {
        private Entity myEntity;
        private string myDisplayName;
        private IDesignerConfig myDesignerConfig;

        internal DesignerConfigContextInfo(Entity entity, string displayName, IDesignerConfig designerConfig) {
            myDisplayName = displayName;
            myEntity = entity;
            myDesignerConfig = designerConfig;
        }

        internal string DisplayName {
            get { return myDisplayName; }
        }
        internal IDesignerConfig DesignerConfig {
            get { return myDesignerConfig; }
        }
        internal Entity ContextElement {
            get { return myEntity; }
        }
    }
}
