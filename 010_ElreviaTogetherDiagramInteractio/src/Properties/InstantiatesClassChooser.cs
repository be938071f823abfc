/*
 * Presents a model tree rooted at the source element and lets the user pick only elements that an
 * object may instantiate. The constructor builds the tree over a nested TreeModel and keeps the
 * source's entity; CanSelectElement then filters candidates by the base rule, an equal profile
 * with the source, and the instantiation and reference checks. The TreeModel shows referenced DLLs
 * and narrows which referenced projects count.
 */
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DiagramClass.Util;

namespace Elrevia.Together.DiagramInteraction.Properties {
    class InstantiatesClassChooser : Elrevia.Together.InternalAPI.UI.Choosers.ElementChooser {
        public InstantiatesClassChooser(Element element, Element source, string title, int help)
            : base((ElementTreeView) new ModelTreeView(new TreeModel(source), false)) {
            Text = title;
            this.HelpKeyword = help;
            mySource = ModelSearchHelper.GetEntity(source);
        }

        protected override bool CanSelectElement(Element element) {
            bool ret = false;
            if (base.CanSelectElement(element)) {
                string myProfile = ProjectUtils.GetProfile(mySource);
                string elProfile = ProjectUtils.GetProfile(element);
                // An element whose project profile differs from the source's stays unselectable,
                // whatever the other checks would say.
                if (myProfile == elProfile) {
                    ret = ActionUtil.CanBeInstantiateByObject(element) && ActionUtils.CanBeReferenced(mySource, ModelSearchHelper.GetEntity(element));
                }
            }
            return ret;
        }

        private class TreeModel : ModelViewTreeModel {
            public TreeModel(Element element) : base(true, element) {
                Entity source = ModelSearchHelper.GetEntity(element);
                myProject = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "Project" });
                setShowReferencedDll(true);
            }

            protected override bool IsReferencedProject(Entity referencedProject) {
                bool result = false;
                // If neither project is a design project the base decision stands; otherwise a
                // referenced project counts only when its profile equals that of the project
                // enclosing the source.
                if (!ProjectUtils.IsDesignProject(referencedProject) && !ProjectUtils.IsDesignProject(myProject)) {
                    result = base.IsReferencedProject(referencedProject);
                } else {
                    result = ProjectUtils.GetProfile(referencedProject) == ProjectUtils.GetProfile(myProject);
                }

                return result;
            }

            /// <summary>
            /// Nearest "Project" ancestor of the source entity, found once in the constructor.
            /// </summary>
            private Entity myProject;
        }

        private Entity mySource;
    }
}
