/*
 * Deletes the selected model elements, optionally asking for confirmation, and then moves the
 * selection to a neighbouring element. Apply first groups the subjects so that the parts of one
 * association class are handled through a single subject. It then walks the remaining subjects,
 * showing DeleteConfirmationDlg where the General.DeleteConfirmation setting and the element type
 * call for it, and collects the entities to delete. Before deleting, it picks the next diagram
 * element to select from the visible siblings of the last selected one. That choice is kept in two
 * fields and applied by PostApply, so Apply must run first.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.ModelView;
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Basics.Actions {
    internal class DeleteAction : BaseDiagramAction {
        /// <summary>
        /// Element to select after deletion. Apply resets it to null, then sets it either to the
        /// parent of a deleted subject or to the element found by the diagram search.
        /// </summary>
        private Element myElementToSelect;
        /// <summary>
        /// Fallback used by PostApply when myElementToSelect is missing or was itself deleted; only
        /// the diagram search sets it, when it finds a sibling.
        /// </summary>
        private Element myParentElementToSelect;

        public DeleteAction(ActionInitializer initializer) : base(initializer, true) {}

        public override IActionUIDescriptor GetUIDescriptor(IActionContext context) {
            ActionUIDescriptor descriptor = base.GetUIDescriptor(context) as ActionUIDescriptor;
            if (descriptor != null) {
                // While link-point deletion applies and can run, this action's shortcut is set to
                // 0; otherwise it gets Keys.Delete.
                IAction action = ActionsAccess.ActionRegistry.GetAction("$delete_link_point");     
                int shortcut = (action.IsApplicable(context) && action.CanApply(context) ) ? 0 : (int)Keys.Delete;      
                descriptor.SetShortcutCode(shortcut);
            }
            return descriptor;
        }

        public override bool IsApplicable(IActionContext context) {
            Entity entity = context.Subject as Entity;
            if (entity != null && IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
                return false;
 
            bool isApplicable = false;

            if (base.IsApplicable(context)) {
                isApplicable = true;
                // Outside the tree, a subject that is the diagram itself cannot be deleted: that
                // is a ReferenceCollection whose registration class is in the diagram category.
                if (context.UseArea != ActionUseArea.TREE) {
                    MetaInfo metaInfo = ModelAccess.getInstance().getFirstMetaInfo(context.SubjectRegistrationClass);
                    if ((metaInfo.TheMetaCategory == "Category_Diagram") && (context.Subject is ReferenceCollection))
                        isApplicable = false;
                }
            }
            
            return isApplicable;
        }

        public override bool CanApply(IActionContext context) {
            bool canApply = false;
            if (context.SubjectCount > 0) {
                canApply = true;

                IElementEnumerator iterator = context.GetSubjects();
                // Every subject has to pass: a property reference ends the loop with false, and
                // otherwise the result follows canDelete on each subject's entity.
                while(iterator.MoveNext() && (canApply != false)) {
                    if (iterator.CurrentElement is Reference && ((Reference)iterator.CurrentElement).IsPropertyReference) {
                        canApply = false;
                        break;
                    }

                    Element element = GetEntity(iterator.CurrentElement);
                    if (element != null) {
                        try {
                            canApply = element.canDelete();
                        } catch (VetoException) {
                        }
                    }
                }
            }

            return canApply;
        }

        public override bool Apply(IActionContext context) {
            bool returnedValue = false;
            myElementToSelect = null;

            IDesignerConfig designerConfig = TogetherConfigManagerAccess.Instance.GetDefaultConfig();
            // The item may be null, in which case no confirmation dialog is shown.
            IDesignerConfigItem configItem = designerConfig.Items["General.DeleteConfirmation"];
            
            bool cancelled = false; bool deleteAll = false;
            // toDelete holds the entities to delete, toDependents the subjects to process, and
            // toDependentsEntity the association-class members already covered by an earlier
            // subject.
            Hashset toDelete = new Hashset();
            Hashset toDependentsEntity = new Hashset();
            Hashset toDependents = new Hashset();

            IElementEnumerator iterator = context.GetSubjects();
            while (iterator.MoveNext() && !cancelled) {
                Element subject = iterator.CurrentElement;
                Entity subjectEntity = GetEntity(subject);
                // we need to test if subject is still not in toDependentsEntity
                if (!toDependentsEntity.Contains(subjectEntity)) {
                    // For a link aspect, the association found through @associationAsClass and its
                    // connector aspect join the group, along with the link itself.
                    if (subjectEntity.getMetaInfo().TheMetaclass == "AssociationClassLinkAspect") {
                        // find precisely association class
                        Entity association = ModelAccess.getInstance().findElement(
                            subjectEntity.getPropertyValue("@associationAsClass")) as Entity;
                        if (association != null) {
                            toDependentsEntity.Add(association);
                            Entity connector = ModelSearchHelper.FindFirstChildEntityByMetaclass(
                                association, "AssociationClassConnectorAspect");
                            toDependentsEntity.Add(connector);
                        }
                        toDependentsEntity.Add(subjectEntity);
                    } else if (subjectEntity.getMetaInfo().TheMetaclass == "AssociationClass") {
                        toDependentsEntity.Add(subjectEntity);
                        Entity connector = ModelSearchHelper.FindFirstChildEntityByMetaclass(
                            subjectEntity, "AssociationClassConnectorAspect");
                        if (connector != null) {
                            // For an association class, its connector and the connector's
                            // destination join the group; a connector subject adds both of its
                            // ends.
                            toDependentsEntity.Add((connector as Link).Destination as Entity);
                            toDependentsEntity.Add(connector);
                        }
                    } else if (subjectEntity.getMetaInfo().TheMetaclass == "AssociationClassConnectorAspect") {
                        toDependentsEntity.Add(subjectEntity);
                        toDependentsEntity.Add((subjectEntity as Link).Source);
                        toDependentsEntity.Add((subjectEntity as Link).Destination);
                    }
                    toDependents.Add(subject);
                }
            }

            // Tells the dialog whether more than one subject is pending.
            bool severalSubjects = toDependents.Count > 1;
            IEnumerator dependents = toDependents.GetEnumerator();
            while(dependents.MoveNext() && !cancelled) {
                Element subject = (Element)dependents.Current;
                Element subjectEntity = GetEntity((Element)dependents.Current);
                // Subjects without an entity, or whose entity is already deleted, are skipped.
                if ((subjectEntity == null) || subjectEntity.isDeleted())
                    continue;

                // The dialog appears only while the setting is on, the entity type qualifies and
                // the user has not chosen to delete all. After DeleteAll, every later subject
                // takes the else branch and is added without asking.
                if (configItem != null && (bool)configItem.Value == true && IsSubjectApplicableForConfirmation(subjectEntity) && deleteAll == false) {
                    if (PrepareForDelete(subjectEntity)) {
                        DeleteConfirmationDlg dlg = new DeleteConfirmationDlg(subjectEntity, severalSubjects);

                        dlg.ShowDialog();

                        DialogResult res = dlg.DialogResult;
                        // Cancel stops the loop but keeps the entities already collected, and
                        // those are still deleted below. Any result other than Cancel or Yes
                        // leaves this subject out.
                        if (res == DialogResult.Cancel)
                            cancelled = true;
                        else if (res == DialogResult.Yes) {
                            deleteAll = dlg.DeleteAll;
                            toDelete.Add(subjectEntity);
                            // The dialog's flag is written back to the configuration and saved, so
                            // turning confirmation off here also affects later deletes.
                            configItem.Value = dlg.ConfirmDeletionFlag;
                            designerConfig.Save();
                        }
                    }
                } else {
                    if (PrepareForDelete(subjectEntity)) {
                        // Without a dialog, the selection target defaults to the subject's parent
                        // entity or parent reference; the diagram search below may replace it.
                        if (subject is Entity)
                            myElementToSelect = subject.getParent();
                        else
                            myElementToSelect = ((Reference)subject).getParentReference();
                        toDelete.Add(subjectEntity);
                    }
                }
            }

            if (toDelete.Count > 0) {
                ReferenceCollection rc = context.Diagram;
                if (rc != null) {
                    IDiagramDrawing iDrawing = DiagramDrawingManagerAccess.Manager.getDiagram(rc);
                    if (iDrawing != null) {
                        // store next element to select after deletion
                        IDiagramElement selectedDE = iDrawing.DiagramSelection.LastSelectedElement;
                        if (selectedDE != null) {
                            ArrayList arrayList = new ArrayList();
            
                            // use Parent's elements because link points on links are not actually children of it's container diagram node
                            bool topLevel = (selectedDE.Parent == iDrawing.RootDiagramNode);
                            // At the root of the diagram, the candidates are the selected element
                            // plus visible nodes that are not property references. Inside a nested
                            // container, every visible sibling counts.
                            foreach (IDiagramElement de in selectedDE.Parent.ElementContainer.getDiagramElements()) {
                                if (!iDrawing.DiagramVisibility.IsElementFiltered(de) && !iDrawing.DiagramVisibility.IsElementHidden(de)) {
                                    if (topLevel) {
                                        if ((de == selectedDE) || (de is IDiagramNode && (!de.ElementReference.IsPropertyReference)))
                                            arrayList.Add(de);
                                    } else
                                        arrayList.Add(de);
                                }
                            }

                            // sort the elements based on their positions on the diagram, from top to bottom and from left to right
                            SortUtil.StableSort(arrayList, ShapeXYPositionComparer.Instance);

                            // search next element to select
                            int selectedIdx = arrayList.IndexOf(selectedDE);
                            bool positiveToggle = true;
                            IDiagramElement nextSelectedDEElement = null;
                            // Searches forward from the selected index first, then restarts at it
                            // and searches backward, skipping elements whose entity is being
                            // deleted. With [A, B, C, D] sorted, B selected and C deleted, D is
                            // chosen. With C and D deleted, i reaches 4, resets to 1, and A at
                            // index 0 is chosen.
                            for (int i = selectedIdx; nextSelectedDEElement == null;) {
                                i = positiveToggle ? ++i : --i;
                                if (i > arrayList.Count-1) {
                                    i = selectedIdx;
                                    positiveToggle = false;
                                } else if (i < 0)
                                    break;
                                else {
                                    IDiagramElement testDE = (IDiagramElement)arrayList[i];
                                    if (!toDelete.Contains(testDE.ElementEntity))
                                        nextSelectedDEElement = testDE;
                                }
                            }
                            // When every candidate is being deleted, i drops below 0 and the
                            // selection target becomes the container's own reference.
                            if (nextSelectedDEElement == null)
                                myElementToSelect = selectedDE.Parent.ElementReference;
                            else {
                                myElementToSelect = nextSelectedDEElement.ElementReference;
                                myParentElementToSelect = nextSelectedDEElement.Parent.ElementReference;
                            }
                        }
                        iDrawing.DiagramSelection.clearSelection();
                    }
                }

                Delete(toDelete);
            }

            return returnedValue;
        }

        public override void PostApply(IActionContext context) {
            ReferenceCollection rc = (ReferenceCollection)context.Diagram;

            // Falls back to myParentElementToSelect when the chosen element is null or was removed
            // by the deletion. The selection is then set by unique-name ID, in the diagram or in
            // the model tree according to the use area.
            if ((myElementToSelect == null) || myElementToSelect.isDeleted())
                myElementToSelect = myParentElementToSelect;
            if (myElementToSelect != null && !myElementToSelect.isDeleted()) {
                if (context.UseArea == ActionUseArea.DIAGRAM) {
                    IDiagramDrawing iDrawing = DiagramDrawingManagerAccess.Manager.getDiagram(rc);
                    iDrawing.DiagramSelection.setSelection(myElementToSelect.getUniqueName().getID());
                } else if (context.UseArea == ActionUseArea.TREE)
                    ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(myElementToSelect.getUniqueName().getID());
            }
        }

        /// <summary>
        /// Deletes each collected entity; a VetoException on one entity is swallowed, so the rest
        /// are still deleted.
        /// </summary>
        private void Delete(Hashset toDelete) {
            IEnumerator iterator = toDelete.GetEnumerator();
            while(iterator.MoveNext()) {
                try {
                    Element element = iterator.Current as Element;
                    element.delete();
                } catch (VetoException) {
                }
            }
        }

        private bool PrepareForDelete(Elrevia.Together.OpenAPI3.Model.Elements.Element subject) {
            return true;
        }

        /// <summary>
        /// Diagrams and the listed class, interface, package and association-class metaclasses are
        /// the only subjects that trigger the confirmation dialog.
        /// </summary>
        private bool IsSubjectApplicableForConfirmation(Element subject) {
            bool returnedValue = false;

            if (subject is ReferenceCollection)
                returnedValue = true;
            else {
                string type = subject.getUniqueName().getMetaclass();

                switch (type){
                case "Class":
                case "Interface":
                case "Package":
                case "Class20":
                case "Interface20":
                case "AssociationClass":
                case "AssociationClassLinkAspect":
                case "AssociationClassConnectorAspect":
                    returnedValue = true;
                    break;
                }
            }

            return returnedValue;
        }
    }
}
