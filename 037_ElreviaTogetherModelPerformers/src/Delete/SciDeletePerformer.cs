/*
 * Base delete performer for entities backed by code elements. CanDelete requires that the entity
 * resolve to a code element that is not in a library project and that the element itself allows
 * deletion. Delete removes the element and returns true on success. A missing element returns
 * false, and an element already marked deleted is traced as a logic error and also returns false.
 * An exception is logged twice, once as the exception and once as a failure message naming the
 * entity, and again returns false.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Delete
{
    public class SciDeletePerformer : BasicDeletePerformer
    {
        protected override bool CanDelete(Entity entity)
        {
            SciElement element = Basics.SciUtils.FindCodeElement(entity);
            return element != null && element.Project.Kind != SciProjectKind.LIBRARY && element.CanDelete();
        }

        protected override bool Delete(Entity entity)
        {
            bool isDeleted = false;

            SciElement element = Basics.SciUtils.FindCodeElement(entity);
            if (element != null) {
                if (element.Deleted) {
                    GlobalLog.Instance.Trace(70, "Logic error", "ModelPerformers", this, "Deleting deleted element", "Deleting element that is already deleted, {0}", entity.ToString());
                } else {
                    try {
                            element.Delete();
                            isDeleted = true;
                    }catch(System.Exception e) {
                        GlobalLog.Instance.TraceException("ModelPerformers", this, e);
                        GlobalLog.Instance.Trace(80, "Logic error", "ModelPerformers", this, "Failed to delete element", "Failed to delete element, {0}", entity.ToString());
                    }
                }
            }
            return isDeleted;
        }
    }
}
